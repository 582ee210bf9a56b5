/*
 * Keeps the product management screen's state: the full product summary list loaded from the
 * database, a filtered and sorted copy bound to the UI, and the product card's form fields, mostly
 * held as text. YukleAsync fills the combobox sources, the full product list and the attribute
 * templates through one database context. It then rebuilds the category filters, the visible list
 * and the material choices, and opens a blank card if none has been set up. Filtrele derives
 * Urunler from _tumUrunler without reloading or touching the form. The bulk commands ask for a
 * name or a confirmation before passing the selected products to shared bulk runners, and further
 * helpers apply new-product defaults, add VAT to prices and produce internal barcodes.
 */
namespace VelnoZo.Sunum.YonetimPaneli;

using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Ozellikler;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;

/// <summary>Ürün & Barkod bölümü: liste, arama, kart düzenleme, toplu işlemler, barkod.</summary>
public sealed partial class UrunYonetimiViewModel : YonetimBolumu
{
    // ---- Liste ve filtreler ----
    private List<UrunOzeti> _tumUrunler = [];

    /// <summary>Kaydet isteğinin kimliği.</summary>
    private Guid _kaydetIstekId = UuidV7.Yeni();

    /// <summary>Anlık fiyat isteğinin kimliği.</summary>
    private Guid _fiyatIstekId = UuidV7.Yeni();

    /// <summary>Ürün listesi (filtrelenmiş).</summary>
    public ObservableCollection<UrunListeSatiri> Urunler { get; } = new();

    /// <summary>Kartın barkod listesi.</summary>
    public ObservableCollection<BarkodSatiri> Barkodlar { get; } = new();

    /// <summary>Kart birim/KDV/kategori combobox kaynakları.</summary>
    public ObservableCollection<KatalogSecenegi> BirimSecenekleri { get; } = new();

    /// <summary>KDV oranları.</summary>
    public ObservableCollection<KatalogSecenegi> KdvSecenekleri { get; } = new();

    /// <summary>Kategori listesi.</summary>
    public ObservableCollection<KatalogSecenegi> KategoriSecenekleri { get; } = new();

    /// <summary>
    /// Filtrele matches this text two ways: against the words of a product's name, short name and
    /// category, or as a prefix of any of its barcodes.
    /// </summary>
    [ObservableProperty] private string _aramaMetni = string.Empty;
    /// <summary>
    /// Starts as true, so inactive products are listed until the user turns this off.
    /// </summary>
    [ObservableProperty] private bool _pasifleriGoster = true;
    /// <summary>Kart yeni bir ürün için mi açık?</summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(KartBasligi), nameof(MevcutUrunMu))] private bool _yeniMi = true;

    // ---- Form (ürün kartı) ----
    [ObservableProperty] private string _formAd = string.Empty;
    [ObservableProperty] private string _formBarkodMetni = string.Empty;
    [ObservableProperty] private string _formKisaAd = string.Empty;
    /// <summary>
    /// Defaults to "0" but is overwritten from the Urun.VarsayilanKritikStok setting when
    /// new-product defaults are applied.
    /// </summary>
    [ObservableProperty] private string _formKritikStokMetni = "0";
    [ObservableProperty] private bool _formAktif = true;
    [ObservableProperty] private string _formHizliTusMetni = string.Empty;
    [ObservableProperty] private string _formSatisFiyatiMetni = string.Empty;
    [ObservableProperty] private string _formAlisFiyatiMetni = string.Empty;
    [ObservableProperty] private string _formAcilisStoguMetni = string.Empty;
    [ObservableProperty] private string _formTeraziKodu = string.Empty;
    [ObservableProperty] private string _mevcutFiyatMetni = string.Empty;
    [ObservableProperty] private string _mevcutStokMetni = string.Empty;
    [ObservableProperty] private string _yeniFiyatMetni = string.Empty;
    [ObservableProperty] private string _yeniBarkodMetni = string.Empty;
    /// <summary>
    /// Starts at "1", and DahiliBarkodUretAsync resets it to "1" whenever it writes a generated
    /// code.
    /// </summary>
    [ObservableProperty] private string _yeniBarkodCarpanMetni = "1";
    [ObservableProperty] private string _yeniBarkodOzelFiyatMetni = string.Empty;

    /// <summary>Kafe ürünleri için seçilebilir renk paleti.</summary>
    public IReadOnlyList<string> KafeRenkPaleti { get; } =
    [
        "#E53935", "#D81B60", "#8E24AA", "#5E35B1", "#1D70D8",
        "#039BE5", "#00897B", "#43A047", "#7CB342", "#FDD835",
        "#FB8C00", "#6D4C41",
    ];

    /// <summary>Kafe ürününün rengi.</summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(FormKafeRengiGorunen))] private string _formKafeRengi = string.Empty;
    [ObservableProperty] private string _formKafeSiraMetni = string.Empty;
    /// <summary>Marka seçenekleri.</summary>
    public ObservableCollection<KatalogSecenegi> MarkaSecenekleri { get; } = new();
    [ObservableProperty] private string _formSku = string.Empty;
    [ObservableProperty] private string _formGrupKodu = string.Empty;
    [ObservableProperty] private string _formKargoSirketi = string.Empty;
    [ObservableProperty] private string _formPaketBirimi = string.Empty;
    [ObservableProperty] private string _formDesiMetni = string.Empty;
    [ObservableProperty] private string _formAgirlikMetni = string.Empty;
    [ObservableProperty] private string _formPaketMiktariMetni = string.Empty;
    [ObservableProperty] private string _formHazirlanmaBolumu = string.Empty;
    /// <summary>Hazırlanma bölümü önerileri.</summary>
    public ObservableCollection<string> HazirlanmaBolumuSecenekleri { get; } = new();
    [ObservableProperty] private string _formKurs = string.Empty;
    /// <summary>Kurs önerileri.</summary>
    public ObservableCollection<string> KursSecenekleri { get; } = new();
    [ObservableProperty] private string _karMetni = string.Empty;

    // ---- Kategori filtresi ve sıralama ----
    /// <summary>Kategori filtre listesi ("Tüm kategoriler" dâhil).</summary>
    public ObservableCollection<string> KategoriFiltreleri { get; } = new() { "Tüm kategoriler" };
    /// <summary>
    /// Must equal the first entry of KategoriFiltreleri so that the list starts unfiltered by
    /// category.
    /// </summary>
    [ObservableProperty] private string _seciliKategoriFiltresi = "Tüm kategoriler";

    /// <summary>Listenin sıralaması.</summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(KategoriyeGoreGruplu))] private SecimOgesi<UrunSiralamasi> _seciliSiralama = SiralamaSecenekleri[0];

    [ObservableProperty] private string _listeOzeti = string.Empty;
    [ObservableProperty] private string _kritikAciklamasi = string.Empty;
    /// <summary>Kartın stok açıklaması.</summary>
    [ObservableProperty] private string _kartStokAciklamasi = string.Empty;

    /// <summary>Ürün özellikleri (değer listesi) düzenleyicisi.</summary>
    public OzellikDuzenleyiciViewModel Ozellik { get; } = new();

    /// <summary>Etikette QR gösterimi ve QR bilgileri.</summary>
    [ObservableProperty] private bool _formQrGoster = true;
    [ObservableProperty] private string _formQrAciklama = string.Empty;
    [ObservableProperty] private string _formQrEtiketler = string.Empty;

    /// <summary>İçindekiler ve kalori bilgisi.</summary>
    [ObservableProperty] private string _formIcindekiler = string.Empty;
    [ObservableProperty] private string _formKaloriMetni = string.Empty;

    // ---- Malzeme-üretim reçetesi ----
    /// <summary>Reçetenin malzeme satırları.</summary>
    public ObservableCollection<ReceteSatirGorunumu> ReceteSatirlari { get; } = new();
    /// <summary>Reçeteye eklenebilecek malzemeler.</summary>
    public ObservableCollection<UrunOzeti> MalzemeSecenekleri { get; } = new();
    public IReadOnlyList<SecimOgesi<ReceteStokModu>> ReceteModlari { get; } =
    [
        new("Satışta yalnızca malzemelerin stoğu düşsün", ReceteStokModu.YalnizMalzemeler),
        new("Ürünün kendi stoğu da düşsün", ReceteStokModu.UrunVeMalzemeler),
    ];
    [ObservableProperty] private string _malzemeAramaMetni = string.Empty;
    [ObservableProperty] private string _receteMiktarMetni = string.Empty;
    [ObservableProperty] private string _receteOzetMetni = string.Empty;

    /// <summary>
    /// Only hands the context to the base class; the collections stay empty until YukleAsync runs.
    /// </summary>
    public UrunYonetimiViewModel(YonetimBaglami baglam) : base(baglam)
    {
    }

    /// <inheritdoc />
    public override string Baslik => "Ürün & Barkod";

    /// <summary>Kart üstündeki başlık.</summary>
    public string KartBasligi => YeniMi ? "Yeni ürün" : "Ürün kartı";

    /// <summary>Kart kayıtlı bir ürünü mü gösteriyor?</summary>
    public bool MevcutUrunMu => !YeniMi;

    /// <summary>Seçili birim ondalıklı miktara izin veriyor mu?</summary>
    private bool Ondalikli => FormBirim?.OndalikliMi ?? false;

    /// <summary>Fiyatlar KDV hariç mi giriliyor?</summary>
    public bool FiyatKdvHaric => Baglam.Ayarlar.Guncel.Metin("Vergi.FiyatModu") == "KdvHaric";

    /// <summary>Satış fiyatı alanının etiketi.</summary>
    public string SatisFiyatiEtiketi => FiyatKdvHaric
        ? "Satış fiyatı (KDV HARİÇ — kayıtta KDV eklenir)"
        : "Satış fiyatı (KDV dahil)";

    /// <inheritdoc />
    public override async Task YukleAsync()
    {
        await CalistirAsync(async () =>
        {
            // One context serves all three queries and is disposed when the lambda ends.
            await using PosDbContext db = await Baglam.Fabrika.CreateDbContextAsync();
            UrunServisi servis = new(db, Baglam.Zaman);

            KatalogSecenekleri secenekler = await servis.KatalogSecenekleriGetirAsync();
            // The three combobox sources are refilled from the single catalog result fetched just
            // above.
            Doldur(BirimSecenekleri, secenekler.Birimler);
            Doldur(KdvSecenekleri, secenekler.KdvOranlari);
            Doldur(KategoriSecenekleri, secenekler.Kategoriler);

            // The full result is kept in _tumUrunler, so later searching, filtering and sorting
            // work in memory without another database query.
            IReadOnlyList<UrunOzeti> liste = await servis.UrunleriListeleAsync(true);
            _tumUrunler = liste.ToList();

            // Özellik şablonları.
            IReadOnlyList<OzellikSablonKarti> sablonlar = await new OzellikServisi(db).SablonlariListeleAsync();
            Ozellik.SablonlariAyarla(sablonlar);
        });

        // Category filters are rebuilt before Filtrele because Filtrele checks the selected
        // category filter.
        KategoriFiltreleriniDoldur();
        Filtrele();
        MalzemeleriFiltrele();
        // YeniMi still true with no unit chosen means no card has been prepared yet. Later reloads
        // therefore leave an open card as it is.
        if (YeniMi && FormBirim is null)
        {
            YeniUrun(); // ilk açılışta boş kart
        }
    }

    /// <summary>Listeyi arama ve tikli filtrelere göre yeniden kurar; formu bozmaz.</summary>
    public void Filtrele()
    {
        // A null search text is treated as empty, and surrounding spaces are dropped before
        // matching.
        string metin = (AramaMetni ?? string.Empty).Trim();

        // Inactive products are removed only when PasifleriGoster is off. The barcode test is an
        // ordinal prefix match, so a search for "869" hits a barcode "8690001" but not "1869".
        List<UrunListeSatiri> siralanmis = Sirala(_tumUrunler
            .Where(u => PasifleriGoster || u.Aktif)
            .Where(KategoriFiltresineUyar)
            .Where(u => metin.Length == 0
                        || TurkceArama.TumKelimelerIcinde($"{u.Ad} {u.KisaAd} {u.KategoriAdi}", metin)
                        || u.Barkodlar.Any(b => b.StartsWith(metin, StringComparison.Ordinal))))
            .Select(u => new UrunListeSatiri(u))
            .ToList();

        // The bound collection is cleared and refilled in place rather than replaced, so the same
        // instance stays attached to the UI.
        Urunler.Clear();
        foreach (UrunListeSatiri u in siralanmis)
        {
            Urunler.Add(u);
        }

        ListeOzetiniGuncelle();
    }

    // ---- Toplu işlemler ----

    /// <summary>Seçili ürünlere tek seferde kategori atar (boş ad = kategorisiz).</summary>
    [RelayCommand]
    public async Task TopluKategoriAsync(IList secililer)
    {
        string? girilen = await Baglam.Diyalog.MetinIsteAsync("Toplu kategori", "Kategori adı (boş = kategorisiz):", null);
        string? ad = girilen?.Trim();
        // A null result means the dialog was cancelled. An empty string is a valid answer meaning
        // "remove the category".
        if (ad is null)
        {
            return;
        }

        // The name lookup ignores case under the current culture.
        KatalogSecenegi? kategori = KategoriSecenekleri.FirstOrDefault(x => string.Equals(x.Ad, ad, StringComparison.CurrentCultureIgnoreCase));
        // With an empty name, kategori stays null and the check is skipped, so a null id is sent
        // and the selected products lose their category.
        if (ad.Length > 0 && kategori is null)
        {
            Bildir($"'{ad}' kategorisi yok.", MesajTuru.Uyari);
            return;
        }

        // The fourth lambda argument is not used here.
        await TopluAsync(secililer, "Toplu kategori", (s, idler, p, _) => s.TopluKategoriAsync(idler, kategori?.Id, p));
    }

    /// <summary>Seçili ürünlere tek seferde marka atar (boş ad = markasız).</summary>
    [RelayCommand]
    public async Task TopluMarkaAsync(IList secililer)
    {
        string? girilen = await Baglam.Diyalog.MetinIsteAsync("Toplu marka", "Marka adı (boş = markasız):", null);
        string? ad = girilen?.Trim();
        if (ad is null)
        {
            return;
        }

        KatalogSecenegi? marka = MarkaSecenekleri.FirstOrDefault(x => string.Equals(x.Ad, ad, StringComparison.CurrentCultureIgnoreCase));
        // Works like the category case: an empty name clears the brand, and an unknown name stops
        // before any change.
        if (ad.Length > 0 && marka is null)
        {
            Bildir($"'{ad}' markası yok (Ayarlar → Kategoriler & Ürün → Markalar).", MesajTuru.Uyari);
            return;
        }

        await TopluAsync(secililer, "Toplu marka", (s, idler, p, _) => s.TopluMarkaAsync(idler, marka?.Id, p));
    }

    /// <summary>Seçili ürünleri pasife alır.</summary>
    [RelayCommand]
    public Task TopluPasifAsync(IList secililer)
        => TopluAsync(secililer, "Pasife alma", (s, idler, p, _) => s.TopluPasifAsync(idler, p));

    /// <summary>Seçili ürünleri onay alarak siler; satış geçmişi korunur.</summary>
    [RelayCommand]
    public async Task TopluSilAsync(IList secililer)
    {
        // A null result ends the command before the confirmation is shown.
        List<Guid>? idler = await SeciliIdlerAsync(secililer);
        if (idler is null)
        {
            return;
        }

        // The ids are gathered first so the prompt can show how many products will be deleted.
        if (!await Baglam.Diyalog.OnaylaAsync("Toplu silme", $"{idler.Count} ürün silinsin mi? (Satış geçmişi korunur, ürünler listelerden kalkar.)"))
        {
            return;
        }

        // Runs on the id list already collected for the prompt instead of reading the selection
        // again.
        await TopluCalistirAsync(idler, "Toplu silme", (s, x, p, _) => s.TopluSilAsync(x, p));
    }

    // ---- Yeni ürün varsayılanları ve fiyat ----

    /// <summary>Ayarlardaki varsayılan KDV, birim ve kritik stoğu yeni karta uygular.</summary>
    private void YeniUrunVarsayilanlariniUygula()
    {
        AyarDegerleri a = Baglam.Ayarlar.Guncel;
        int oran = (int)a.Sayi("Urun.VarsayilanKdv");
        // The setting is compared directly with KatalogSecenegi.Oran, so both must use the same
        // scale. If no option has that rate, the current FormKdv is kept.
        FormKdv = KdvSecenekleri.FirstOrDefault(k => k.Oran == oran) ?? FormKdv;
        string birim = a.Metin("Urun.VarsayilanBirim");
        // Unit names are compared ignoring case. If none matches, the current unit is kept.
        FormBirim = BirimSecenekleri.FirstOrDefault(b => string.Equals(b.Ad, birim, StringComparison.CurrentCultureIgnoreCase)) ?? FormBirim;
        long kritik = a.Sayi("Urun.VarsayilanKritikStok");
        FormKritikStokMetni = kritik.ToString(Bicim.Tr);
        // The label depends on the Vergi.FiyatModu setting, which can change between card
        // openings, so it is re-raised here.
        OnPropertyChanged(nameof(SatisFiyatiEtiketi));
    }

    /// <summary>KDV hariç girilen fiyata seçili KDV oranını ekler; KDV dahil modda fiyatı olduğu gibi bırakır.</summary>
    private long KdvDahilFiyat(long girilen)
    {
        // In VAT-inclusive mode, or when no rate is selected, the entered value is returned
        // unchanged.
        if (!FiyatKdvHaric || FormKdv is null)
        {
            return girilen;
        }

        // The factor is (10000 + Oran) / 10000. For example, girilen 1005 with Oran 1000 gives
        // 1005 × 11000 / 10000 = 1105.5, which is rounded away from zero to 1106.
        return (long)Math.Round(girilen * (10000m + FormKdv.Oran) / 10000m, MidpointRounding.AwayFromZero);
    }

    // ---- Barkod ----

    /// <summary>Kartta henüz olmayan bir dahili barkod üretir ve ekleme alanına yazar.</summary>
    [RelayCommand]
    public async Task<bool> DahiliBarkodUretAsync()
    {
        // The returned bool is whatever CalistirAsync reports for the wrapped work.
        return await CalistirAsync(async () =>
        {
            await using PosDbContext db = await Baglam.Fabrika.CreateDbContextAsync();
            // The next code comes from the database, but a code already added to this unsaved card
            // can still equal it, hence the loop below.
            string kod = await DahiliBarkod.SonrakiAsync(db);
            while (Barkodlar.Any(b => b.Barkod == kod))
            {
                // The nine characters starting at index 3 are parsed as a number, incremented, and
                // rebuilt with DahiliBarkod.Olustur. This repeats until the code is not on the
                // card.
                kod = DahiliBarkod.Olustur(long.Parse(kod.AsSpan(3, 9), NumberStyles.Integer) + 1);
            }

            // The code is only placed in the add field; it becomes part of the product when the
            // user adds it with "Barkod Ekle".
            YeniBarkodMetni = kod;
            YeniBarkodCarpanMetni = "1";
            Bildir($"Dahili barkod üretildi: {kod}. \"Barkod Ekle\" ile ürüne ekleyin.", MesajTuru.Bilgi);
        });
    }
}
