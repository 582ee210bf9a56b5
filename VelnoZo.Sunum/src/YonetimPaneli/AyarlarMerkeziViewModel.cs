/*
 * Backs the settings hub, where one shared draft (Taslak) holds key/value settings that the tabs
 * edit, alongside lists for categories, brands, cafe categories, invoices and section output
 * modes. The constructor builds the tab list, drops the online platform tab when that module is
 * off, and adds the reset tab only for authorised users. It then routes draft changes to
 * TaslakDegisti and creates the child view models. YukleAsync fills the draft and option lists
 * through one database context inside CalistirAsync, then loads printers, ports and the child view
 * models. The licence properties are computed from Lisans and the clock and are re-announced
 * together through LisansOzelikleriniBildir.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VelnoZo.Sunum.Ayarlar;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Ayarlar merkezi: tüm ayarlar sekmelerde, tek taslak üzerinden düzenlenir.
/// </summary>
public sealed partial class AyarlarMerkeziViewModel : YonetimBolumu
{
    /// <summary>Bölüm çıktı modu boşsa genel ayar kullanılır.</summary>
    public const string BolumGenelMod = "";

    private bool _bolumCiktiYaziliyor;

    [ObservableProperty] private AyarSekmesi? _seciliSekme;
    [ObservableProperty] private Dictionary<string, IReadOnlyList<SecenekOgesi>>? _secenekler;
    [ObservableProperty] private LisansKarti? _lisans;
    [ObservableProperty] private bool _aktivasyonKoduAcik;
    /// <summary>
    /// Stays empty unless YukleAsync finds Baglam.Sistem.
    /// </summary>
    [ObservableProperty] private IReadOnlyList<string> _yazicilar = [];

    /// <summary>Seri port açılır listesinin adayları.</summary>
    [ObservableProperty] private IReadOnlyList<string> _seriPortlar = [];
    [ObservableProperty] private string _fisOnizleme = "";

    /// <summary>Fiş önizlemesinin karakter sütun sayısı.</summary>
    [ObservableProperty] private int _fisOnizlemeSutun = 48;
    public ObservableCollection<KategoriSatiri> Kategoriler { get; } = [];
    [ObservableProperty] private KategoriSatiri? _seciliKategori;
    [ObservableProperty] private string _kategoriAd = "";
    [ObservableProperty] private string _kategoriRenk = "";
    [ObservableProperty] private string _kategoriIkon = "";
    private Guid _kategoriIstekId = VelnoZo.Data.Ortak.UuidV7.Yeni();
    [ObservableProperty] private string _sonrakiDahiliBarkod = "";
    /// <summary>
    /// Sixteen fixed hex colours offered for category colouring.
    /// </summary>
    public IReadOnlyList<string> RenkPaleti { get; } =
    [
        "#E53935", "#D81B60", "#8E24AA", "#5E35B1", "#3949AB", "#1E88E5", "#039BE5", "#00ACC1",
        "#00897B", "#43A047", "#7CB342", "#C0CA33", "#FDD835", "#FFB300", "#FB8C00", "#6D4C41",
    ];

    [ObservableProperty] private string _senkronMetni = "—";
    [ObservableProperty]
    private string _bulutYedekMetni =
        "Bulut güvenlik yedeği: lisans gereği her gün ve her gün sonunda (Z raporu) veritabanınızın " +
        "şifreli bir kopyası VelnoZo sunucularına gönderilir.";
    [ObservableProperty] private string _sistemMesaji = "";

    public PersonelYetkiViewModel? Personel { get; }
    public SifirlamaViewModel? Sifirlama { get; }
    public PlatformBaglantilariViewModel Platformlar { get; }
    [ObservableProperty] private string _sunucuAdresi = "";

    [ObservableProperty] private string _webAdresi = "";
    public ObservableCollection<AyarlarMerkeziViewModel.FaturaSatiri> Faturalar { get; } = [];
    [ObservableProperty] private string _faturaDurumu = "Faturalarınızı görmek için \"Faturalarımı Getir\"e dokunun.";
    public ObservableCollection<KafeKategoriSatiri> KafeKategorileri { get; } = [];
    [ObservableProperty] private bool _kafeKategoriGoster = true;
    /// <summary>
    /// Changing the colour also re-announces OnizlemeRengi so the preview swatch follows.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(OnizlemeRengi))]
    private string _kafeKategoriRenk = "";
    [ObservableProperty] private string _kafeKategoriIkon = "";
    /// <summary>
    /// A new selection re-announces KafeKategoriSecili and OnizlemeRengi, which depend on it.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(KafeKategoriSecili), nameof(OnizlemeRengi))]
    private KafeKategoriSatiri? _seciliKafeKategori;
    public ObservableCollection<MarkaOzeti> Markalar { get; } = [];
    [ObservableProperty] private MarkaOzeti? _seciliMarka;
    [ObservableProperty] private string _markaAdi = "";
    [ObservableProperty] private bool _markaAktif = true;
    /// <summary>Ayarlar merkezindeki ortak taslak; sekme içerikleri bu taslağa bağlanır.</summary>
    public AyarTaslagi Taslak { get; } = new();
    public ObservableCollection<BolumCiktiSatiri> BolumCiktilari { get; } = [];

    /// <summary>Masa bölgeleri: genel · yazıcı · ekran · ikisi.</summary>
    public IReadOnlyList<SecenekOgesi> BolumModSecenekleri { get; } =
    [
        new(BolumGenelMod, "Genel ayarı kullan"), new("Yazıcı", "Sadece Mutfak Yazıcısı"),
        new("Ekran", "Sadece Mutfak Ekranı"), new("İkisi", "Her İkisi")
    ];

    public AyarlarMerkeziViewModel(YonetimBaglami baglam) : base(baglam)
    {
        // The first argument is the tab number, and list order is display order, so tab 4 comes
        // first. A null group marks tabs that are backed by their own view models instead of draft
        // keys.
        Sekmeler =
        [
            new(4, "Hızlı Satış & Favoriler", "★", "Favori ızgarası, eksi stok, fiş ve banknot düğmeleri.", AyarGrubu.HizliSatis),
            new(9, "Kafe Modu Ayarları", "☕", "Kafe kart ölçüleri, kafe menüsü, çağrı no ve hazırlık fişi.", AyarGrubu.Kafe),
            new(5, "Kategoriler & Ürün", "▦", "Kategoriler, yeni ürün varsayılanları, dahili barkod.", AyarGrubu.UrunVarsayilan),
            new(6, "Cari, Veresiye & Ödeme", "₺", "Ödeme türleri ve veresiye kuralları.", AyarGrubu.Odeme),
            new(3, "Yazıcı, Fiş & Donanım", "⎙", "Fiş yazıcısı, fiş tasarımı, barkod okuyucu, terazi.", AyarGrubu.YaziciFis),
            new(2, "Dükkan & İşletme", "⌂", "Ticari kimlik, vergi, fiyat girişi ve gün sonu.", AyarGrubu.Isletme),
            new(1, "Genel & Görünüm", "◐", "Tema, yazı ölçeği, sesler ve açılış davranışı.", AyarGrubu.Genel),
            new(7, "Personel & Yetkilendirme", "☺", "Personel, PIN ve rol yetki matrisi.", null),
            new(8, "Hesap, Lisans & Sistem", "⚙", "Lisans, bulut eşitleme, yedek ve güncelleme.", null),
            new(11, "Online Sipariş Platformları", "🛵", "Yemeksepeti, GetirYemek, Trendyol Yemek, Migros Yemek, TıklaGelsin, Fuudy, VelnoZo Kurye: bağlantı, test, otomatik kabul.", null),
            new(12, "Bildirim Yönlendirme", "🔔", "Hangi terminal hangi kaynağın bildirimini alır; platform başına sipariş sahibi kasa.", null),
        ];
        // Modül KAPALIYKEN platform bağlantı sekmesi gösterilmez.
        if (baglam.Moduller?.AcikMi("OnlineSiparis") == false)
            Sekmeler.Remove(Sekmeler.First(s => s.No == 11));
        // The first tab left in the list becomes the initial selection, and its own Secili flag is
        // set so the tab item shows as selected.
        SeciliSekme = Sekmeler[0];
        SeciliSekme.Secili = true;
        // From here on, every change on the draft reaches TaslakDegisti with the key that changed.
        Taslak.DegerDegisti += (_, anahtar) => TaslakDegisti(anahtar);
        Platformlar = new(baglam);
        Yonlendirme = new(baglam, baglam.PlatformKanali);
        // A missing user counts as no permission, so Personel stays null and PersonelYetkisiVar is
        // false.
        if (baglam.Oturum.Aktif?.YetkisiVar(Yetki.UrunYonetimi) ?? false)
            Personel = new PersonelYetkiViewModel(baglam);
        // The reset tab (No 10) is appended after tab 12, so tab order does not follow tab
        // numbers.
        if (SifirlamaViewModel.Yetkili(baglam.Oturum.Aktif))
        {
            Sifirlama = new SifirlamaViewModel(baglam);
            // Sıfırlama sekmesi yalnız yetkili kullanıcıya eklenir.
            Sekmeler.Add(new AyarSekmesi(
                10,
                "Sıfırlama",
                "⚠",
                "Parasal işlemler, satış geçmişi ya da stok / ürün verisini yedek alarak sıfırlama (yalnız yönetici).",
                null));
        }
        // This first set has no VAT or unit choices; YukleAsync replaces it once those are read
        // from the database.
        Secenekler = SecenekleriOlustur();
    }

    public override string Baslik => "Ayarlar";

    public ObservableCollection<AyarSekmesi> Sekmeler { get; }
    public string VarsayilanLimitTl
    {
        // A stored value that is missing or not a whole number shows as 0. The amount is formatted
        // by Bicim.Para with the lira sign removed, for use in a plain text box.
        get => Bicim.Para(long.TryParse(Taslak.Metin("Veresiye.VarsayilanLimit"), out var s) ? s : 0)
            .Replace(" ₺", string.Empty).Replace("₺", string.Empty).Trim();
        // Input that TutarCoz cannot read leaves the draft unchanged, but the change notice still
        // fires so the box shows the previous value again.
        set { if (Bicim.TutarCoz(value) is { } k) Taslak["Veresiye.VarsayilanLimit"] = k.ToString(CultureInfo.InvariantCulture); OnPropertyChanged(); }
    }
    public bool PersonelYetkisiVar => Personel != null;
    public BildirimYonlendirmeViewModel Yonlendirme { get; }
    public bool SistemVar => Baglam.Sistem != null;
    public string Surum => Baglam.Sistem?.Surum ?? "—";
    public string DestekBilgisi => Baglam.Sistem?.DestekBilgisi ?? "";
    /// <summary>
    /// Shows only the last four characters, for example "ABCD1234" becomes "••••1234". Codes of
    /// four characters or fewer, or any code once AktivasyonKoduAcik is set, are shown in full.
    /// </summary>
    public string AktivasyonKoduMetni => Lisans is { } l ? (AktivasyonKoduAcik || l.AktivasyonKodu.Length <= 4 ? l.AktivasyonKodu : new string('•', l.AktivasyonKodu.Length - 4) + l.AktivasyonKodu[^4..]) : "—";
    /// <summary>
    /// Days are rounded up, so 2.1 days left gives 3. An expired licence, or one with no end date,
    /// gives 0.
    /// </summary>
    public int KalanGun => Lisans?.BitisUtc is { } b ? Math.Max(0, (int)Math.Ceiling((b - Baglam.Zaman.GetUtcNow().UtcDateTime).TotalDays)) : 0;
    public double KalanYuzde
    {
        get
        {
            // Without both a start and an end date there is no span, so the gauge shows 0.
            if (Lisans?.BaslangicUtc is not { } basla || Lisans.BitisUtc is not { } biter) return 0;
            var toplam = (biter - basla).TotalDays;
            // Example: a 365-day licence with 73 days left gives 73 / 365 * 100 = 20. A zero or
            // negative span gives 0 rather than dividing by it.
            return toplam <= 0 ? 0 : Math.Clamp(KalanGun / toplam * 100, 0, 100);
        }
    }
    /// <summary>
    /// Checks run in order: no licence, developer mode, invalid, 14 days or fewer, then active.
    /// Developer mode is reported before validity is checked.
    /// </summary>
    public string LisansDurumMetni => Lisans is null ? "Lisans bilgisi yok" : Lisans.GelistiriciModu ? "Geliştirici modu" : !Lisans.Gecerli ? "Geçersiz" : KalanGun <= 14 ? $"Bitiyor · {KalanGun} gün" : "Aktif";
    /// <summary>
    /// A missing or invalid licence is an error. A valid one is a warning in developer mode or
    /// within 14 days of expiry, and a success otherwise.
    /// </summary>
    public MesajTuru LisansDurumTuru => Lisans is { Gecerli: true } l ? l.GelistiriciModu || KalanGun <= 14 ? MesajTuru.Uyari : MesajTuru.Basari : MesajTuru.Hata;

    /// <summary>
    /// The computed licence properties raise no notices of their own, so this runs after Lisans
    /// changes.
    /// </summary>
    private void LisansOzelikleriniBildir()
    {
        OnPropertyChanged(nameof(AktivasyonKoduMetni));
        OnPropertyChanged(nameof(KalanGun));
        OnPropertyChanged(nameof(KalanYuzde));
        OnPropertyChanged(nameof(LisansDurumMetni));
        OnPropertyChanged(nameof(LisansDurumTuru));
    }

    /// <inheritdoc />
    public override async Task YukleAsync()
    {
        await CalistirAsync(async () =>
        {
            // The context lives only inside this lambda, so every query and refresh that needs it
            // runs here.
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            // The draft is filled before the options and the refreshes below.
            Taslak.Yukle(await Baglam.Ayarlar.Servis(db).GetirAsync());
            var kdvler = await db.KdvOranlari.AsNoTracking().Where(k => k.Aktif).OrderBy(k => k.Oran).ToListAsync();

            var birimler = await db.Birimler.AsNoTracking().OrderBy(a => a.Ad).Select(a => a.Ad).ToListAsync();
            var secenekler = SecenekleriOlustur();
            // Only active VAT rates, ordered by rate, are offered. The stored value is written
            // with invariant culture, so it does not depend on the locale's decimal separator.
            secenekler["Urun.VarsayilanKdv"] = [.. kdvler.Select(k => new SecenekOgesi(k.Oran.ToString(CultureInfo.InvariantCulture), k.Ad))];
            // Units use the name both as the stored value and as the label.
            secenekler["Urun.VarsayilanBirim"] = [.. birimler.Select(b => new SecenekOgesi(b, b))];
            // The finished dictionary is assigned in one step, so bound lists see one change.
            Secenekler = secenekler;
            await KategorileriYenileAsync(db);
            await MarkalariYenileAsync(db);
            await KafeKategorileriYenileAsync(db);
            SonrakiDahiliBarkod = await DahiliBarkod.SonrakiAsync(db);
        });
        // Printers, serial ports and system information are read only when a system service
        // exists, and after the database work has finished.
        if (Baglam.Sistem is { } sistem)
        {
            Yazicilar = sistem.YaziciAdlari();
            SeriPortlar = sistem.SeriPortlar();
            await SistemBilgileriniYenileAsync();
        }
        if (Personel is not null)
            await Personel.YukleAsync();
        await Platformlar.YukleAsync();
        await Yonlendirme.YukleAsync();
        // The limit property is not tied to the draft's events, so it is re-announced once the
        // draft is loaded.
        OnPropertyChanged(nameof(VarsayilanLimitTl));
        // The receipt preview is rebuilt last, from the loaded draft.
        OnizlemeyiGuncelle();
    }
}
