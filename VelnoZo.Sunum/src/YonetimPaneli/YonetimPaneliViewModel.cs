/*
 * Builds the admin panel menu. The constructor creates one section view model per area, tags each
 * with a group and adds it to Bolumler in group order, unless its licensed module is explicitly
 * off. BaslatAsync optionally reorders the menu by per-staff usage counts, stored as JSON in an
 * Ayar row. It then opens either the product section with a pending search from SonrakiAcilis or
 * the first section in the menu. Each BolumSecAsync marks the choice, increments and saves that
 * section's count in _kullanim, then loads the section. Group headers mark the start of each run
 * of same-group sections and are cleared once usage ordering applies.
 */
using System.Collections.ObjectModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Sunum.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Yönetim Paneli: sol listede bölümler, sağda seçilen bölümün içeriği.
/// </summary>
public sealed partial class YonetimPaneliViewModel : ObservableObject
{
    private readonly IGezinmeServisi _gezinme;
    private readonly YonetimBaglami _baglam;
    /// <summary>
    /// Maps section titles (Baslik) to selection counts. Sections that share a title share a count,
    /// and titles missing from the map count as 0.
    /// </summary>
    private Dictionary<string, int> _kullanim;

    // Gruplama: sol menü bölümleri 5 grupta toplanır; her grubun ilk öğesi
    // YonetimBolumu.GrupBasligi ile başlığı taşır. Menü kullanım sayısıyla
    // sıralandığında başlıklar gizlenir.
    public const string GrupUrunStok = "Ürün & Stok";
    public const string GrupRaporKasa = "Raporlar & Kasa";
    public const string GrupMusteri = "Müşteri & Kanallar";
    public const string GrupSalonCihaz = "Salon & Cihaz";
    public const string GrupSistem = "Sistem & Gelişmiş";

    /// <summary>
    /// A header is set only where Grup differs from the previous item's. For example, groups A, A,
    /// B give headers A, null, B. Passing kullanimaGore clears every header, because usage ordering
    /// can mix groups.
    /// </summary>
    private void GrupBasliklariniYenile(bool kullanimaGore = false)
    {
        string onceki = null;
        foreach (var bolum in Bolumler)
        {
            bolum.GrupBasligi = !kullanimaGore && bolum.Grup != onceki ? bolum.Grup : null;
            onceki = bolum.Grup;
        }
    }

    [ObservableProperty] private YonetimBolumu _seciliBolum;

    public ObservableCollection<YonetimBolumu> Bolumler { get; }

    public GostergePaneliViewModel Gosterge { get; }
    public SatisOzetiViewModel SatisOzeti { get; }
    public KarZararViewModel KarZarar { get; }
    public ReceteMaliyetViewModel ReceteMaliyet { get; }
    public UrunYonetimiViewModel Urunler { get; }
    public OzellikYonetimiViewModel Ozellikler { get; }
    public FavoriEkraniViewModel FavoriEkrani { get; }
    public KampanyalarViewModel Kampanyalar { get; }
    public KuponlarViewModel Kuponlar { get; }
    public KdvSorgulaViewModel KdvSorgula { get; }
    public EFaturaViewModel EFatura { get; }
    public QrMenuViewModel QrMenu { get; }

    public StokYonetimiViewModel Stok { get; }
    public VardiyaRaporViewModel Vardiyalar { get; }
    public CariHesaplarViewModel Cariler { get; }
    public KasaDevriViewModel KasaDevri { get; }
    public MasalarViewModel Masalar { get; }
    public FinansViewModel Finans { get; }
    public YardimViewModel Yardim { get; }

    public PlatformSiparisleriViewModel PlatformSiparisleri { get; }

    public PersonelYetkiViewModel PersonelYetki { get; }

    public TumYapilanlarViewModel TumYapilanlar { get; }
    public AyarlarMerkeziViewModel Ayarlar { get; }

    public string KullaniciMetni { get; }
    public string Mesaj { get; }


    /// <summary>
    /// Bölümleri grup sırasıyla kurar; paketinde olmayan modülün bölümü menüye eklenmez.
    /// </summary>
    public YonetimPaneliViewModel(YonetimBaglami baglam, IGezinmeServisi gezinme)
    {
        _baglam = baglam ?? throw new ArgumentNullException(nameof(baglam));
        _gezinme = gezinme ?? throw new ArgumentNullException(nameof(gezinme));
        _kullanim = new Dictionary<string, int>(StringComparer.Ordinal);
        Bolumler = new ObservableCollection<YonetimBolumu>();

        // The order of the Ekle calls sets the default menu order and the group runs. Properties
        // are assigned even when a section is left out of Bolumler, so they are never null.
        Urunler = Ekle(new UrunYonetimiViewModel(baglam), GrupUrunStok);
        Ozellikler = Ekle(new OzellikYonetimiViewModel(baglam), GrupUrunStok);
        FavoriEkrani = Ekle(new FavoriEkraniViewModel(baglam), GrupUrunStok);
        Stok = Ekle(new StokYonetimiViewModel(baglam), GrupUrunStok, VelnoZo.Ortak.Moduller.Stok);
        ReceteMaliyet = Ekle(new ReceteMaliyetViewModel(baglam), GrupUrunStok);
        Kampanyalar = Ekle(new KampanyalarViewModel(baglam), GrupUrunStok);
        Kuponlar = Ekle(new KuponlarViewModel(baglam), GrupUrunStok);
        KdvSorgula = Ekle(new KdvSorgulaViewModel(baglam), GrupUrunStok, VelnoZo.Ortak.Moduller.KdvSorgu);

        Gosterge = Ekle(new GostergePaneliViewModel(baglam), GrupRaporKasa);
        SatisOzeti = Ekle(new SatisOzetiViewModel(baglam), GrupRaporKasa);
        KarZarar = Ekle(new KarZararViewModel(baglam), GrupRaporKasa);
        Vardiyalar = Ekle(new VardiyaRaporViewModel(baglam), GrupRaporKasa);
        KasaDevri = Ekle(new KasaDevriViewModel(baglam), GrupRaporKasa);
        Finans = Ekle(new FinansViewModel(baglam), GrupRaporKasa, VelnoZo.Ortak.Moduller.Finans);

        Cariler = Ekle(new CariHesaplarViewModel(baglam), GrupMusteri);
        EFatura = Ekle(new EFaturaViewModel(baglam), GrupMusteri, VelnoZo.Ortak.Moduller.EFatura);
        QrMenu = Ekle(new QrMenuViewModel(baglam), GrupMusteri, VelnoZo.Ortak.Moduller.QrMenu);
        PlatformSiparisleri = Ekle(new PlatformSiparisleriViewModel(baglam), GrupMusteri, VelnoZo.Ortak.Moduller.OnlineSiparis);

        Masalar = Ekle(new MasalarViewModel(baglam), GrupSalonCihaz);

        PersonelYetki = Ekle(new PersonelYetkiViewModel(baglam), GrupSistem);
        TumYapilanlar = Ekle(new TumYapilanlarViewModel(baglam), GrupSistem);
        Ayarlar = Ekle(new AyarlarMerkeziViewModel(baglam), GrupSistem);
        Yardim = Ekle(new YardimViewModel(baglam), GrupSistem);

        // Headers are computed once, after every section has been added.
        GrupBasliklariniYenile();
        var aktif = baglam.Oturum.Aktif;
        // KullaniciMetni is fixed at construction and does not follow later session changes.
        KullaniciMetni = aktif is null ? "Oturum yok" : $"{aktif.AdSoyad} · {aktif.RolAdi}";
        Mesaj = string.Empty;
    }

    private T Ekle<T>(T bolum, string grup, string? modul = null) where T : YonetimBolumu
    {
        bolum.Grup = grup;
        // A section is skipped only when AcikMi returns false. No module argument, a null Moduller
        // or a true result all add it.
        if (modul is null || _baglam.Moduller?.AcikMi(modul) != false)
            Bolumler.Add(bolum);
        return bolum;
    }

    public async Task BaslatAsync()
    {
        // Niyeti ilk okumada tüket: sonraki açılışlar varsayılan bölümle başlar.
        YonetimAcilisHedefi hedef = SonrakiAcilis;
        SonrakiAcilis = null;
        // Ordering runs before any selection, so Bolumler[0] below is the most-used section when
        // usage ordering applied.
        await KullanimaGoreSiralaAsync();
        string arama = hedef?.UrunArama;
        if (arama != null && Urunler != null)
        {
            // Derin bağlantı: önce ürün bölümü seçilir, ardından arama metni uygulanır.
            await BolumSecAsync(Urunler);
            Urunler.AramaMetni = arama;
            return;
        }
        if (Bolumler.Count > 0)
        {
            await BolumSecAsync(Bolumler[0]);
        }
    }

    /// <summary>
    /// Menülerin kullanım sıklığı: bölüm seçimleri bu personel için yerel
    /// <c>Ayar</c> anahtarına sayılarak yazılır; Ayar "Gorunum.MenuKullanimSirasi"
    /// açıksa bölümler en çok kullanılandan başlayacak şekilde dizilir.
    /// </summary>
    internal static string KullanimAnahtari(Guid personelId)
        => "Menu.Kullanim." + personelId.ToString("N");

    /// <summary>
    /// Leaves _kullanim as it was (the empty map the constructor sets, as no path makes it null)
    /// when there is no active user, the setting is off or the stored counts cannot be read;
    /// KullanimKaydetAsync then counts on from that map.
    /// </summary>
    private async Task KullanimaGoreSiralaAsync()
    {
        AktifKullanici aktif = _baglam.Oturum.Aktif;
        if (aktif == null || !_baglam.Ayarlar.Guncel.Mantik("Gorunum.MenuKullanimSirasi"))
        {
            return;
        }
        try
        {
            await using PosDbContext db = await _baglam.Fabrika.CreateDbContextAsync();
            string anahtar = KullanimAnahtari(aktif.PersonelId);
            // Only the Deger of the first matching row is read. With no row, deger is null and an
            // empty map is used.
            string deger = await db.Ayarlar.Where(a => a.Anahtar == anahtar)
                .Select(a => a.Deger).FirstOrDefaultAsync();
            // A stored JSON "null" deserializes to null and is replaced by a new empty map.
            _kullanim = deger != null
                ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, int>>(deger)
                    ?? new Dictionary<string, int>(StringComparer.Ordinal)
                : new Dictionary<string, int>(StringComparer.Ordinal);
        }
        catch (Exception ex) when (ex is System.Text.Json.JsonException
                                      or InvalidOperationException)
        {
            // Yerel liste/JSON okunamadı: varsayılan sıra kalır, Yönetim Merkezi
            // açılışı sessizce çökertilmez.
            return;
        }
        // Each section is paired with its current index, and ThenBy on that index keeps ties in
        // their existing order. For example, counts Stok=5 and Kuponlar=2 with all others 0 give
        // Stok, Kuponlar, then the rest unchanged.
        var siraliEsle = Bolumler
            .Select((b, i) => (Bolum: b, Dizi: i))
            .OrderByDescending(x => _kullanim.GetValueOrDefault(x.Bolum.Baslik))
            .ThenBy(x => x.Dizi)
            .Select(x => x.Bolum)
            .ToList();
        // Sections are moved in place instead of rebuilding the collection, so the same instances
        // stay bound. Positions before i are already final, so each Move pulls an item from index
        // i or later.
        for (int i = 0; i < siraliEsle.Count; i++)
        {
            int mevcut = Bolumler.IndexOf(siraliEsle[i]);
            if (mevcut != i)
            {
                Bolumler.Move(mevcut, i);
            }
        }
        // Kullanım verisi varsa menü kullanım sayısıyla sıralanmıştır;
        // grup başlıkları gizlenir.
        if (_kullanim.Values.Any(v => v > 0))
        {
            GrupBasliklariniYenile(kullanimaGore: true);
        }
    }

    private async Task KullanimKaydetAsync(string baslik)
    {
        AktifKullanici aktif = _baglam.Oturum.Aktif;
        if (aktif == null)
        {
            return;
        }
        // The count is raised in memory before saving, so it survives a failed save and is written
        // by the next successful one.
        _kullanim[baslik] = _kullanim.GetValueOrDefault(baslik) + 1;
        try
        {
            await using PosDbContext db = await _baglam.Fabrika.CreateDbContextAsync();
            string anahtar = KullanimAnahtari(aktif.PersonelId);
            // The whole map is written, including counts for titles not currently in the menu.
            string deger = System.Text.Json.JsonSerializer.Serialize(_kullanim);
            // Updates the existing row or inserts a new one, keyed by the per-staff key.
            Ayar kayit = await db.Ayarlar.FirstOrDefaultAsync(a => a.Anahtar == anahtar);
            if (kayit == null)
            {
                db.Ayarlar.Add(new Ayar
                {
                    Anahtar = anahtar,
                    Deger = deger,
                    Aciklama = "Yönetim menüsü kullanım sayıları (otomatik)"
                });
            }
            else
            {
                kayit.Deger = deger;
            }
            await db.SaveChangesAsync();
        }
        catch (OperationCanceledException)
        {
            // Cancellation propagates to the caller; every other failure is swallowed by the catch
            // below.
            throw;
        }
        catch
        {
            // Yerel sayım kaydedilemezse sessiz geçilir — sadece sıralama
            // etkilenir, Yönetim Merkezi çökmez.
        }
    }

    [RelayCommand]
    public async Task BolumSecAsync(YonetimBolumu bolum)
    {
        // Calls with null or a section not in Bolumler, such as one whose module is off, do
        // nothing.
        if (bolum == null || !Bolumler.Contains(bolum))
        {
            return;
        }
        foreach (YonetimBolumu b in Bolumler)
        {
            // Reference equality ensures exactly one section, the chosen one, ends up with Secili
            // true.
            b.Secili = ReferenceEquals(b, bolum);
        }
        SeciliBolum = bolum;
        // The count is saved before the section loads, so any selection, including the one made by
        // BaslatAsync at startup, adds to the usage order.
        await KullanimKaydetAsync(bolum.Baslik);
        await bolum.YukleAsync();
    }

    [RelayCommand]
    public Task HizliSatisaDonAsync() => _gezinme.GitAsync(Ekran.HizliSatis);

    [RelayCommand]
    public Task CikisAsync() => _gezinme.CikisYapAsync();
}
