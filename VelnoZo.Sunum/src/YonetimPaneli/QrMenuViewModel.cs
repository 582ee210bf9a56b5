/*
 * Edits and saves the QR menu settings, lists the menu categories, and prints a QR table label.
 * YukleAsync reads the stored settings, the pending-sync flag and the category list, then Goster
 * copies them into the bindable properties and builds the menu address and QR image. Edits to the
 * form fields set Degisti. KaydetAsync validates the fields, checks permission, writes a copy of
 * the last loaded record, and shows the stored result again. The category commands each run a
 * service call under a permission check and rebuild the list from the rows it returns.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QRCoder;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>QR Menü Ayarları bölümü: QR menünün başlığı, renkleri, duyurusu, kategori
/// görünürlükleri ve menü adresinin kendisi. Menü /menu/{slug} adresinde yayınlanır.</summary>
public sealed partial class QrMenuViewModel : YonetimBolumu
{
    /// <summary>
    /// True only while Goster is assigning loaded values, so OnPropertyChanged does not count those
    /// assignments as user edits.
    /// </summary>
    private bool _yukleniyor;
    /// <summary>
    /// The last record loaded or saved. KaydetAsync copies it with `with`, so fields this form does
    /// not edit, such as MenuSlug, are kept on save.
    /// </summary>
    private VelnoZo.Ortak.Sozlesmeler.QrMenuAyarDto _yerel = new();

    /// <summary>Arka plan modları.</summary>
    public IReadOnlyList<QrTemaSecenegi> Temalar { get; } =
    [
        new("Koyu", "Koyu lüks"),
        new("Aydinlik", "Aydınlık minimal"),
        new("SicakKafe", "Sıcak kafe"),
    ];

    public IReadOnlyList<string> RenkPaleti { get; } =
        ["#D97706", "#E53935", "#D81B60", "#8E24AA", "#1D70D8", "#00897B", "#43A047", "#6D4C41"];

    public ObservableCollection<QrKategoriGorunumu> Kategoriler { get; } = [];

    [ObservableProperty] private bool _aktifMi = true;
    [ObservableProperty] private string _menuBaslik = string.Empty;
    [ObservableProperty] private string _slogan = string.Empty;
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(TemaRengiGorunen))]
    private string _temaRengi = "#D97706";
    [ObservableProperty] private QrTemaSecenegi? _tema;
    [ObservableProperty] private string _wifiAdi = string.Empty;
    [ObservableProperty] private string _wifiSifresi = string.Empty;
    [ObservableProperty] private string _duyuru = string.Empty;
    [ObservableProperty] private string _saatler = string.Empty;
    [ObservableProperty] private string _telefon = string.Empty;
    [ObservableProperty] private string _instagram = string.Empty;
    [ObservableProperty] private bool _fiyatlariGoster = true;
    [ObservableProperty] private bool _ozellikleriGoster = true;
    [ObservableProperty] private bool _stoktaYoksaTukendi;
    [ObservableProperty] private bool _masadanCagriAcik = true;
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(MenuAdresiVar))] private string _menuAdresi = string.Empty;
    [ObservableProperty] private byte[]? _qrGorseli;
    [ObservableProperty] private string _durumMetni = string.Empty;
    [ObservableProperty] private bool _degisti;

    /// <summary>
    /// Changing the selection re-evaluates CanExecute for the three category commands, which depend
    /// on KategoriSecili.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(KategoriGosterDegistirCommand), nameof(KategoriYukariCommand), nameof(KategoriAsagiCommand))]
    private QrKategoriGorunumu? _seciliKategori;

    public QrMenuViewModel(YonetimBaglami baglam) : base(baglam)
    {
    }

    public override string Baslik => "QR Menü";

    public bool MenuAdresiVar => MenuAdresi.Length > 0;

    /// <summary>Geçerli bir #RRGGBB ise kutunun göstermelik arka planı.</summary>
    public string? TemaRengiGorunen => FavoriEkraniKurallari.RenkGecerli(TemaRengi) ? TemaRengi : null;

    /// <summary>
    /// Only the listed form fields set Degisti. MenuAdresi, QrGorseli, DurumMetni, SeciliKategori
    /// and Degisti itself do not, so refreshing them never marks the form as changed.
    /// </summary>
    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);

        if (!_yukleniyor && e.PropertyName is
            nameof(AktifMi) or nameof(MenuBaslik) or nameof(Slogan) or nameof(TemaRengi)
            or nameof(Tema) or nameof(WifiAdi) or nameof(WifiSifresi) or nameof(Duyuru)
            or nameof(Saatler) or nameof(Telefon) or nameof(Instagram)
            or nameof(FiyatlariGoster) or nameof(OzellikleriGoster) or nameof(StoktaYoksaTukendi)
            or nameof(MasadanCagriAcik))
        {
            Degisti = true;
        }
    }

    /// <summary>
    /// Each access builds a new store over the same context factory, so the two reads in YukleAsync
    /// use separate instances.
    /// </summary>
    private VelnoZo.BulutIstemci.QrMenuYerelDeposu Depo => new(new VelnoZo.BulutIstemci.BulutAyarDeposu(Baglam.Fabrika));

    /// <summary>
    /// Any result that CalistirAsync does not fill stays at its default (null settings, not
    /// pending, no categories), and the screen is still populated afterwards.
    /// </summary>
    public override async Task YukleAsync()
    {
        VelnoZo.Ortak.Sozlesmeler.QrMenuAyarDto? ayar = null;
        var bekliyor = false;
        IReadOnlyList<QrKategoriSatiri> kategoriler = [];
        await CalistirAsync(async () =>
        {
            ayar = await Depo.OkuAsync();
            bekliyor = await Depo.BekliyorMuAsync();
            await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
            kategoriler = await new QrMenuUrunServisi(baglam).KategorileriListeleAsync();
        });

        // With no stored settings, the form starts from a fresh record titled "Menümüz", which has
        // no slug, so the status reports that no address exists yet.
        Goster(ayar ?? new VelnoZo.Ortak.Sozlesmeler.QrMenuAyarDto { MenuBaslik = "Menümüz" });
        KategorileriGoster(kategoriler);
        DurumMetni = string.IsNullOrWhiteSpace(_yerel.MenuSlug)
            ? "Menü adresi henüz yok: bulut eşitlemesi bir kez çalışınca otomatik atanır (lisanslı ve internete bağlı olmalı)."
            : bekliyor
                ? "Değişiklikler bir sonraki bulut eşitlemesinde menüye yansıyacak."
                : "Menü bulutla eşit.";
    }

    private void Goster(VelnoZo.Ortak.Sozlesmeler.QrMenuAyarDto a)
    {
        _yukleniyor = true;
        try
        {
            _yerel = a;
            AktifMi = a.AktifMi;
            MenuBaslik = a.MenuBaslik;
            Slogan = a.Slogan ?? string.Empty;
            TemaRengi = a.TemaRengi;
            // An unknown or empty background code falls back to the first entry, "Koyu".
            Tema = Temalar.FirstOrDefault(t => t.Kod == a.ArkaPlanModu) ?? Temalar[0];
            WifiAdi = a.WifiAdi ?? string.Empty;
            WifiSifresi = a.WifiSifresi ?? string.Empty;
            Duyuru = a.DuyuruBanneri ?? string.Empty;
            Saatler = a.AcilisKapanisSaati ?? string.Empty;
            Telefon = a.TelefonNumarasi ?? string.Empty;
            Instagram = a.InstagramAdresi ?? string.Empty;
            FiyatlariGoster = a.FiyatlariGoster;
            OzellikleriGoster = a.OzellikleriGoster;
            StoktaYoksaTukendi = a.StoktaYoksaTukendi;
            MasadanCagriAcik = a.MasadanCagriAcik;
            // A trailing slash on WebAdresi is trimmed, so a base ending in "/" and slug "kafe"
            // gives base + "/menu/kafe" with a single slash. A blank slug leaves the address
            // empty.
            MenuAdresi = string.IsNullOrWhiteSpace(a.MenuSlug) ? string.Empty : Baglam.WebAdresi.TrimEnd('/') + "/menu/" + a.MenuSlug;
            // MenuAdresiVar reads the MenuAdresi just assigned, so the QR image is only built when
            // a slug exists.
            QrGorseli = MenuAdresiVar ? QrPng(MenuAdresi) : null;
            Degisti = false;
        }
        finally { _yukleniyor = false; }
    }

    /// <summary>Menü adresi için QR'ın PNG baytları.</summary>
    public static byte[] QrPng(string metin)
    {
        // Uses error-correction level M and 12 pixels per module, with the quiet-zone border
        // drawn.
        using var uretici = new QRCodeGenerator();
        using var veri = uretici.CreateQrCode(metin, QRCodeGenerator.ECCLevel.M);
        return new PngByteQRCode(veri).GetGraphic(12, true);
    }

    /// <summary>
    /// A null argument is ignored. Setting TemaRengi also refreshes TemaRengiGorunen and marks the
    /// form as changed.
    /// </summary>
    [RelayCommand]
    public void RenkSec(string? renk)
    {
        if (renk is not null)
        {
            TemaRengi = renk;
        }
    }

    [RelayCommand]
    public async Task<bool> KaydetAsync()
    {
        // The colour is trimmed and upper-cased before validation, so " #d97706 " is checked and
        // stored as "#D97706".
        var renk = TemaRengi.Trim().ToUpperInvariant();
        if (string.IsNullOrWhiteSpace(MenuBaslik))
        {
            Bildir("Menü başlığı boş olamaz.", MesajTuru.Uyari);
            return false;
        }
        if (!FavoriEkraniKurallari.RenkGecerli(renk))
        {
            Bildir("Tema rengi #RRGGBB biçiminde olmalı (ör. #D97706).", MesajTuru.Uyari);
            return false;
        }

        // Approval is requested only when there is a signed-in user who lacks both product and
        // settings permission. With no user, this check is skipped.
        if (Baglam.Kullanici is { } kullanici
            && !kullanici.YetkisiVar(Yetki.UrunYonetimi) && !kullanici.YetkisiVar(Yetki.AyarYonetimi)
            && (await Baglam.Onay.OnayIsteAsync("QR menüyü düzenlemek için ürün ya da ayar yönetimi yetkisi gerekir.", Yetki.AyarYonetimi)) is null)
        {
            Bildir("Kaydedilmedi: yönetici onayı alınamadı.", MesajTuru.Uyari);
            return false;
        }

        // Blank optional texts become null through Bos, and the title is trimmed.
        var dto = _yerel with
        {
            AktifMi = AktifMi,
            MenuBaslik = MenuBaslik.Trim(),
            Slogan = Bos(Slogan),
            TemaRengi = renk,
            ArkaPlanModu = Tema?.Kod ?? "Koyu",
            WifiAdi = Bos(WifiAdi),
            WifiSifresi = Bos(WifiSifresi),
            DuyuruBanneri = Bos(Duyuru),
            AcilisKapanisSaati = Bos(Saatler),
            TelefonNumarasi = Bos(Telefon),
            InstagramAdresi = Bos(Instagram),
            FiyatlariGoster = FiyatlariGoster,
            OzellikleriGoster = OzellikleriGoster,
            StoktaYoksaTukendi = StoktaYoksaTukendi,
            MasadanCagriAcik = MasadanCagriAcik,
        };

        VelnoZo.Ortak.Sozlesmeler.QrMenuAyarDto? kayit = null;
        // The save time is taken from the context clock in UTC. A false result from CalistirAsync
        // ends the save with false and leaves the form unchanged.
        if (!await CalistirAsync(async () => kayit = await Depo.KaydetAsync(dto, Baglam.Zaman.GetUtcNow().UtcDateTime)))
        {
            return false;
        }

        // Redisplaying the stored record refreshes the address and QR image and resets Degisti.
        Goster(kayit!);
        DurumMetni = "Değişiklikler bir sonraki bulut eşitlemesinde menüye yansıyacak.";
        Bildir("QR menü ayarları kaydedildi; bulut eşitlemesiyle menüye ve web paneline gider.", MesajTuru.Basari);
        return true;
    }

    [RelayCommand]
    public async Task QrFisYazdirAsync()
    {
        if (!MenuAdresiVar)
        {
            Bildir("Menü adresi henüz yok; önce bulut eşitlemesi çalışmalı.", MesajTuru.Uyari);
            return;
        }

        // The Wi-Fi line is added only when a password is set; for example, name "Kafe" and
        // password "1234" give "Wi-Fi: Kafe · 1234". The address is always the last line.
        List<string> satirlar = ["Menü için kameranızla okutun"];
        if (!string.IsNullOrWhiteSpace(WifiSifresi))
        {
            satirlar.Add("Wi-Fi: " + WifiAdi + " · " + WifiSifresi);
        }
        satirlar.Add(MenuAdresi);

        await CalistirAsync(() => Baglam.Yazici.QrEtiketiYazdirAsync(MenuBaslik, MenuAdresi, satirlar));
        // MesajTuru is checked after the print call, so the success notice is skipped when it is
        // Hata.
        if (MesajTuru != MesajTuru.Hata)
        {
            Bildir("QR masa etiketi fiş yazıcısına gönderildi.", MesajTuru.Basari);
        }
    }

    private void KategorileriGoster(IReadOnlyList<QrKategoriSatiri> liste)
    {
        // Reselects by Id after rebuilding. If the category is gone, the selection becomes null
        // and the three category commands are disabled.
        var secili = SeciliKategori?.Id;
        Kategoriler.Clear();
        foreach (var k in liste)
        {
            Kategoriler.Add(new QrKategoriGorunumu(k));
        }
        SeciliKategori = Kategoriler.FirstOrDefault(k => k.Id == secili);
    }

    /// <summary>Üç komutun da ortak engeli: seçim yokken gösterim değiştirme, yukarı ve aşağı taşıma tıklanamaz.</summary>
    private bool KategoriSecili() => SeciliKategori is not null;

    [RelayCommand(CanExecute = nameof(KategoriSecili))]
    public Task KategoriGosterDegistirAsync() =>
        KategoriIslemAsync((s, k, p, o) => s.KategoriGosterAsync(k.Id, !k.Gorunur, p, o));

    [RelayCommand(CanExecute = nameof(KategoriSecili))]
    public Task KategoriYukariAsync() => KategoriIslemAsync((s, k, p, o) => s.KategoriTasiAsync(k.Id, -1, p, o));

    [RelayCommand(CanExecute = nameof(KategoriSecili))]
    public Task KategoriAsagiAsync() => KategoriIslemAsync((s, k, p, o) => s.KategoriTasiAsync(k.Id, +1, p, o));

    /// <summary>
    /// Runs the given service call under a product-management permission check. The approving
    /// user's id is passed to the service as the fourth argument, and each call gets its own
    /// DbContext. If CalistirAsync fails or the list comes back null, the displayed categories stay
    /// as they were.
    /// </summary>
    private async Task KategoriIslemAsync(Func<QrMenuUrunServisi, QrKategoriGorunumu, Guid, Guid?, Task<IReadOnlyList<QrKategoriSatiri>>> islem)
    {
        // The selection is captured once, so the operation acts on the category selected when the
        // command started.
        if (SeciliKategori is not { } k)
        {
            return;
        }

        var personel = Baglam.PersonelId;
        IReadOnlyList<QrKategoriSatiri>? liste = null;
        if (!await CalistirAsync(async () => liste = await YetkiyleCalistirAsync(async onaylayan =>
        {
            await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
            return await islem(new QrMenuUrunServisi(baglam), k, personel, onaylayan);
        }, Yetki.UrunYonetimi)) || liste is null)
        {
            return;
        }

        KategorileriGoster(liste);
    }


    /// <summary>
    /// Returns null for null, empty or whitespace-only text; otherwise returns the text trimmed, so
    /// "  abc " becomes "abc".
    /// </summary>
    private static string? Bos(string s) => string.IsNullOrWhiteSpace(s) ? null : s.Trim();
}
