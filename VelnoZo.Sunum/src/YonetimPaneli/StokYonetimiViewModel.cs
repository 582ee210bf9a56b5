/*
 * Drives the stock and goods-receipt admin screen: it holds the observable lists and bound fields
 * for receiving goods from suppliers, browsing stock movements, logging fire/loss, correcting
 * stock levels, listing critical stock and exporting a purchase report to Excel. YukleAsync must
 * run first: it fills the master product list `_tumUrunler` and the supplier, critical-stock and
 * update lists from one database context, then runs the filters. Those filters rebuild the visible
 * collections from that master list, so every search or category filter works on in-memory data
 * only. The generated property-change hooks at the end re-run the matching filter whenever a
 * search text, category or checkbox changes.
 */
using System.Collections.ObjectModel;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Stok;
using VelnoZo.Servisler.Cariler;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Stok ve mal kabulü: stok girişi/çıkışı, fire/zayiat (kayıp) ve stok düzeltme.</summary>
public sealed partial class StokYonetimiViewModel : YonetimBolumu
{
    // ---------- Mal kabulü ----------

    public override string Baslik => "Stok & Mal Kabul";

    public ObservableCollection<TedarikciOzeti> Tedarikciler { get; }
    public ObservableCollection<UrunOzeti> UrunAdaylari { get; }
    public ObservableCollection<UrunOzeti> TumUrunSecenekleri { get; }
    public ObservableCollection<MalKabulSatiriGorunumu> MalKabulSatirlari { get; }
    public ObservableCollection<StokHareketGorunumu> Hareketler { get; }
    public ObservableCollection<KritikStokGorunumu> KritikStoklar { get; }
    public ObservableCollection<SecimOgesi<StokHareketTuru>> HareketTurleri { get; }
    public ObservableCollection<SecimOgesi<StokHareketTuru>> DuzeltmeTurleri { get; }
    public ObservableCollection<UrunOzeti> DuzeltmeAdaylari { get; }
    public ObservableCollection<MalKabulAdayi> KabulAdaylari { get; }

    /// <summary>Alış raporu aralığı (varsayılan: geçen ayın başı).</summary>
    [ObservableProperty]
    private DateTime _alisRaporBaslangic;

    /// <summary>Alış raporu aralığı (varsayılan: bugün).</summary>
    [ObservableProperty]
    private DateTime _alisRaporBitis;

    /// <summary>
    /// Master product list, sorted alphabetically by YukleAsync using Turkish collation. The
    /// acceptance, correction and full-option lists are built from it, so it must be loaded before
    /// any filter gives results.
    /// </summary>
    private List<UrunOzeti> _tumUrunler;
    /// <summary>
    /// A new UUIDv7 is created for each of these at construction. Goods receipt, correction and
    /// new-supplier each get their own.
    /// </summary>
    private Guid _malKabulIstekId;
    private Guid _duzeltmeIstekId;

    [ObservableProperty]
    private TedarikciOzeti? _seciliTedarikci;

    [ObservableProperty]
    private string _belgeNo;

    [ObservableProperty]
    private DateTime _belgeTarihi;

    [ObservableProperty]
    private bool _alisFiyatlariniGuncelle;

    [ObservableProperty]
    private string _urunAramaMetni;

    [ObservableProperty]
    private UrunOzeti? _seciliAday;

    [ObservableProperty]
    private string _kabulMiktarMetni;

    [ObservableProperty]
    private string _kabulFiyatMetni;

    [ObservableProperty]
    private MalKabulSatiriGorunumu? _seciliKabulSatiri;

    [ObservableProperty]
    private string _kabulToplamMetni;

    // ---- Stok hareketleri ----

    [ObservableProperty]
    private UrunOzeti? _hareketUrunu;

    [ObservableProperty]
    private SecimOgesi<StokHareketTuru> _hareketTuru;

    [ObservableProperty]
    private DateTime _hareketBaslangic;

    [ObservableProperty]
    private DateTime _hareketBitis;

    // ---- Stok düzeltme ----

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(DuzeltmeUrunBilgisi))]
    private UrunOzeti? _duzeltmeUrunu;

    [ObservableProperty]
    private string _duzeltmeAramaMetni;

    [ObservableProperty]
    private string _duzeltmeKategoriFiltresi;

    [ObservableProperty]
    private SecimOgesi<StokHareketTuru> _duzeltmeTuru;

    [ObservableProperty]
    private string _duzeltmeMiktarMetni;

    [ObservableProperty]
    private string _duzeltmeAciklama;

    public string DuzeltmeUrunBilgisi
    {
        get
        {
            var u = DuzeltmeUrunu;
            // The critical-level part is added only when KritikStok is above zero. A product with
            // no critical threshold shows just its name and current stock.
            return u == null
                ? "Ürün seçilmedi: aşağıdan arayıp seçin."
                : $"{u.Ad} · Mevcut stok {Bicim.Miktar(u.MevcutStok, u.OndalikliMi)} {u.BirimKisaAd}" +
                  (u.KritikStok > 0 ? $" · Kritik {Bicim.Miktar(u.KritikStok, u.OndalikliMi)} {u.BirimKisaAd}" : "");
        }
    }

    /// <summary>Düzeltme aday listesini kategori ve arama metnine göre süzer (en fazla 200 kalem).</summary>
    public void DuzeltmeAdaylariniFiltrele()
    {
        // The selected id is captured before the list is cleared, so the selection can be restored
        // once the list is rebuilt.
        var seciliId = DuzeltmeUrunu?.UrunId;

        DuzeltmeAdaylari.Clear();
        // Only the first 200 matches are kept, in the master list's Turkish alphabetical order.
        // Both the category and the search text must match.
        foreach (var u in _tumUrunler.Where(u =>
            KategoriEslesir(u, DuzeltmeKategoriFiltresi) && StokAramasiEslesir(u, DuzeltmeAramaMetni)).Take(200))
        {
            DuzeltmeAdaylari.Add(u);
        }

        // Tek aday kesin barkod eşleşmesiyse onu otomatik seç.
        var aramaNorm = (DuzeltmeAramaMetni ?? string.Empty).Trim();
        // Auto-selection needs exactly one candidate and a non-blank trimmed search text that
        // equals one of its barcodes exactly. Returning early here keeps the earlier selection
        // from being restored over the barcode match.
        if (DuzeltmeAdaylari.Count == 1 && aramaNorm.Length > 0
            && DuzeltmeAdaylari[0].Barkodlar.Contains(aramaNorm))
        {
            DuzeltmeUrunu = DuzeltmeAdaylari[0];
            return;
        }
        if (seciliId is { } seciliValue)
        {
            // If the selected product is filtered out of the visible list, it is looked up in the
            // full list so the selection survives. If it no longer exists anywhere, the selection
            // becomes null.
            DuzeltmeUrunu = DuzeltmeAdaylari.FirstOrDefault(u => u.UrunId == seciliValue)
                            ?? _tumUrunler.FirstOrDefault(u => u.UrunId == seciliValue);
        }
    }

    public const string VarsayilanGerekce = "Elle stok güncelleme";

    // ---- Mal kabulü işaretleri ----

    private readonly HashSet<Guid> _kabulIsaretliler;

    [ObservableProperty]
    private string _kabulIsaretliMetni;

    // ---- Fire defteri ----

    private ObservableCollection<string> _fireSebepleri;

    [ObservableProperty]
    private string _fireSebebi;

    [ObservableProperty]
    private DateTime _fireRaporBaslangic;

    [ObservableProperty]
    private DateTime _fireRaporBitis;

    // ---- Stok güncelleme ----

    private List<UrunOzeti> _guncelleUrunleri;

    [ObservableProperty]
    private string _stokAramaMetni;

    [ObservableProperty]
    private string _stokKategoriFiltresi;

    [ObservableProperty]
    private bool _yalnizKritikler;

    [ObservableProperty]
    private StokGuncelleSatiri? _seciliStokSatiri;

    [ObservableProperty]
    private string _topluMiktarMetni;

    [ObservableProperty]
    private string _topluGerekce;

    [ObservableProperty]
    private string _seciliSayisiMetni;

    /// <summary>
    /// While true, category-filter change hooks skip refiltering. This avoids rebuilding the lists
    /// repeatedly while the category list itself is being filled.
    /// </summary>
    private bool _stokKategorileriDolduruluyor;

    [ObservableProperty]
    private string _hizliMiktarAyarMetni;

    private bool _hizliAyarMetniYuklendi;

    // ---- Yeni tedarikçi ----

    [ObservableProperty]
    private bool _yeniTedarikciAcik;

    [ObservableProperty]
    private string _yeniTedarikciAdi;

    [ObservableProperty]
    private string _yeniTedarikciTelefon;

    [ObservableProperty]
    private string _yeniTedarikciVergiNo;

    private Guid _yeniTedarikciIstekId;

    // ---- Belge görüntüleme ----

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(BelgeAcik))]
    private MalKabulBelgesiGorunumu? _acikBelge;

    // ---- Kritik stoklar ----

    private List<KritikStokGorunumu> _kritikTumu;

    [ObservableProperty]
    private string _kritikAramaMetni;

    [ObservableProperty]
    private string _kritikKategoriFiltresi;

    [ObservableProperty]
    private string _kritikOzetMetni;

    // ---- Paneller ----

    public const string PanelVarsayilanGerekce = "Elle stok ekleme / çıkarma";

    private StokPaneli _guncellePaneli;
    private StokPaneli _kabulPaneli;

    public StokYonetimiViewModel(YonetimBaglami baglam) : base(baglam)
    {
        // The purchase report defaults to starting at the first day of the previous month.
        // AddMonths(-1) on the first of January wraps to the first of December of the previous
        // year.
        _alisRaporBaslangic = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
        _alisRaporBitis = DateTime.Today;
        _tumUrunler = new List<UrunOzeti>();
        _malKabulIstekId = UuidV7.Yeni();
        _duzeltmeIstekId = UuidV7.Yeni();
        Tedarikciler = new ObservableCollection<TedarikciOzeti>();
        UrunAdaylari = new ObservableCollection<UrunOzeti>();
        TumUrunSecenekleri = new ObservableCollection<UrunOzeti>();
        MalKabulSatirlari = new ObservableCollection<MalKabulSatiriGorunumu>();
        Hareketler = new ObservableCollection<StokHareketGorunumu>();
        KritikStoklar = new ObservableCollection<KritikStokGorunumu>();
        HareketTurleri = new ObservableCollection<SecimOgesi<StokHareketTuru>>();
        DuzeltmeTurleri = new ObservableCollection<SecimOgesi<StokHareketTuru>>();
        _belgeNo = string.Empty;
        _alisFiyatlariniGuncelle = true;
        _urunAramaMetni = string.Empty;
        _kabulMiktarMetni = string.Empty;
        _kabulFiyatMetni = string.Empty;
        _kabulToplamMetni = Bicim.Para(0);
        _duzeltmeAramaMetni = string.Empty;
        _duzeltmeKategoriFiltresi = "Tüm kategoriler";
        DuzeltmeAdaylari = new ObservableCollection<UrunOzeti>();
        _duzeltmeMiktarMetni = string.Empty;
        _duzeltmeAciklama = string.Empty;
        KabulAdaylari = new ObservableCollection<MalKabulAdayi>();
        _kabulIsaretliler = new HashSet<Guid>();
        _kabulIsaretliMetni = "İşaretli ürün yok";
        // Unlike the report ranges, which use DateTime.Today, the document date and movement range
        // below are computed from the context clock's UTC time converted to local.
        _fireRaporBaslangic = DateTime.Today.AddDays(-30);
        _fireRaporBitis = DateTime.Today;
        _guncelleUrunleri = new List<UrunOzeti>();
        StokListesi = new ObservableCollection<StokGuncelleSatiri>();
        StokKategorileri = new ObservableCollection<string> { "Tüm kategoriler" };
        SonGuncellemeler = new ObservableCollection<StokHareketGorunumu>();
        _stokAramaMetni = string.Empty;
        _stokKategoriFiltresi = "Tüm kategoriler";
        _topluMiktarMetni = string.Empty;
        _topluGerekce = string.Empty;
        _seciliSayisiMetni = "Ürün seçilmedi";
        _hizliMiktarAyarMetni = string.Empty;
        _yeniTedarikciAdi = string.Empty;
        _yeniTedarikciTelefon = string.Empty;
        _yeniTedarikciVergiNo = string.Empty;
        _yeniTedarikciIstekId = UuidV7.Yeni();
        _kritikTumu = new List<KritikStokGorunumu>();
        _kritikAramaMetni = string.Empty;
        _kritikKategoriFiltresi = "Tüm kategoriler";
        _kritikOzetMetni = string.Empty;
        var bugun = TimeZoneInfo.ConvertTime(baglam.Zaman.GetUtcNow(), TimeZoneInfo.Local).Date;
        _belgeTarihi = bugun;
        _hareketBaslangic = bugun.AddDays(-30);
        _hareketBitis = bugun;

        // The "Tümü" entry carries a null value, meaning no filter on movement type. It is placed
        // first so it is the default selection.
        HareketTurleri.Add(new SecimOgesi<StokHareketTuru>("Tümü", null));
        foreach (var t in Enum.GetValues<StokHareketTuru>())
        {
            HareketTurleri.Add(new SecimOgesi<StokHareketTuru>(YonetimBicim.StokHareketTuruAdi(t), t));
        }
        _hareketTuru = HareketTurleri[0];

        // Only two types are offered for correction, Fire and Duzeltme. Fire is listed first and
        // becomes the default.
        DuzeltmeTurleri.Add(new SecimOgesi<StokHareketTuru>("Fire (kayıp, stoktan düşer)", StokHareketTuru.Fire));
        DuzeltmeTurleri.Add(new SecimOgesi<StokHareketTuru>("Düzeltme (+ giriş / − çıkış)", StokHareketTuru.Duzeltme));
        _duzeltmeTuru = DuzeltmeTurleri[0];

        // Quick-amount buttons start from the currently cached settings. YukleAsync later
        // reapplies them from the database copy.
        var hizli = baglam.Ayarlar.Guncel.StokHizliMiktarlar;
        GuncellePaneli.HizliMiktarlariAyarla(hizli);
        KabulPaneli.HizliMiktarlariAyarla(hizli);
    }

    /// <summary>Alış raporunu çeker, Excel dosyası üretir ve kullanıcının seçtiği yere kaydeder.
    /// Seçilen aralığın bitiş günü dahildir.</summary>
    [RelayCommand]
    public async Task AlisExcelAktarAsync()
    {
        // Only the date parts are compared, so an equal start and end (a single day) is accepted.
        if (AlisRaporBitis.Date < AlisRaporBaslangic.Date)
        {
            Bildir("Bitiş tarihi başlangıçtan önce olamaz.", MesajTuru.Uyari);
            return;
        }

        // Local midnights are converted to UTC. The end bound is midnight after the chosen end
        // day, so the whole end day is covered. For example, choosing days 1 to 3 queries from
        // local 00:00 on day 1 up to local 00:00 on day 4.
        var bas = TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(AlisRaporBaslangic.Date, DateTimeKind.Unspecified), TimeZoneInfo.Local);
        var bit = TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(AlisRaporBitis.Date.AddDays(1), DateTimeKind.Unspecified), TimeZoneInfo.Local);

        IReadOnlyList<AlisRaporSatiri> satirlar;
        await using (var db = await Baglam.Fabrika.CreateDbContextAsync())
        {
            var servis = new AlisRaporuServisi(db);
            satirlar = await servis.SatirlarAsync(bas, bit);
        }

        // An empty result produces a warning and no file. The file service is checked only after
        // the query, so an environment without file saving still runs the query.
        if (satirlar.Count == 0)
        {
            Bildir("Seçilen aralıkta alış belgesi yok.", MesajTuru.Uyari);
            return;
        }

        if (Baglam.Dosya == null)
        {
            Bildir("Dosya kaydetme bu ortamda kullanılamıyor.", MesajTuru.Uyari);
            return;
        }
        // The file name takes both range ends in yyyyMMdd form; the Excel content is built with
        // the date-only values.
        var dosyaAdi = $"alislar-{AlisRaporBaslangic:yyyyMMdd}-{AlisRaporBitis:yyyyMMdd}.xlsx";
        var yol = await Baglam.Dosya.KaydetAsync(dosyaAdi,
            "Excel dosyası (*.xlsx)|*.xlsx",
            AlisRaporuServisi.ExcelUret(satirlar, AlisRaporBaslangic.Date, AlisRaporBitis.Date));
        // When the save call returns no path, no success message is shown.
        if (yol != null)
        {
            Bildir($"{satirlar.Count} alış satırı Excel'e aktarıldı: {yol}", MesajTuru.Basari);
        }
    }

    public override async Task YukleAsync()
    {
        // All loading shares one database context inside CalistirAsync, in this order: products,
        // suppliers, settings, product options, critical stocks, stock-update list.
        await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var urunServisi = new UrunServisi(db, Baglam.Zaman);
            var urunler = await urunServisi.UrunleriListeleAsync(false);
            // Türkçe alfabetik sıralama istemci tarafında yapılır.
            _tumUrunler = urunler.OrderBy(u => u.Ad, TurkceArama.Siralayici).ToList();

            await TedarikcileriDoldurAsync(db, null);

            // Hızlı miktar düğmeleri veritabanındaki ortak ayardan okunur.
            var ayar = await Baglam.Ayarlar.Servis(db).GetirAsync();
            // metniYaz: false applies the stored quick amounts to the panels without writing them
            // into the editable settings text.
            HizliMiktarlariUygula(ayar.StokHizliMiktarlar, metniYaz: false);
            // The full option list is cleared and refilled from the freshly sorted master list, so
            // it mirrors `_tumUrunler` exactly.
            TumUrunSecenekleri.Clear();
            foreach (var u in _tumUrunler)
            {
                TumUrunSecenekleri.Add(u);
            }
            await KritikStoklariYukleAsync(db);
            await StokGuncelleYukleAsync(db);
        });
        // The filters run after the load block finishes, so they rebuild their views from the
        // newly loaded master lists.
        AdaylariFiltrele();
        StokListesiniFiltrele();
        DuzeltmeAdaylariniFiltrele();
    }

    // Search, filter and selection hooks (from StokYonetimiViewModel.5.cs).
    partial void OnUrunAramaMetniChanged(string value) => AdaylariFiltrele();
    /// <summary>
    /// A null selection leaves the receipt panel's product unchanged.
    /// </summary>
    partial void OnSeciliAdayChanged(UrunOzeti? value)
    {
        if (value is not null)
        {
            KabulPaneli.Urun = value;
        }

        // A suggested unit price is filled in only when the price box is blank and the product has
        // a purchase price. Text the user has typed is never overwritten.
        if (value is not null && string.IsNullOrWhiteSpace(KabulFiyatMetni) && value.AlisFiyati > 0)
        {
            // Removes VAT with the rate scaled so that 10000 means 100%. For example, AlisFiyati
            // 12000 with KdvOrani 2000 gives 12000*10000/12000 = 10000, which is then divided by
            // 100 and shown as "100,00" in Turkish format.
            var satisKalemi = value.AlisFiyati * 10000 / (10000 + value.KdvOrani);
            KabulFiyatMetni = (satisKalemi / 100m).ToString("0.00", Bicim.Tr);
        }
    }

    partial void OnDuzeltmeAramaMetniChanged(string value) => DuzeltmeAdaylariniFiltrele();
    partial void OnDuzeltmeKategoriFiltresiChanged(string value) => DuzeltmeAdaylariniFiltrele();

    partial void OnStokAramaMetniChanged(string value) => StokListesiniFiltrele();
    partial void OnStokKategoriFiltresiChanged(string value)
    {
        // Skipped while categories are being populated so each added category does not trigger a
        // rebuild.
        if (!_stokKategorileriDolduruluyor) StokListesiniFiltrele();
    }

    partial void OnYalnizKritiklerChanged(bool value) => StokListesiniFiltrele();

    /// <summary>
    /// The selection-count text is refreshed on every change, including deselection. The update
    /// panel's product is set only when a row is selected.
    /// </summary>
    partial void OnSeciliStokSatiriChanged(StokGuncelleSatiri? value)
    {
        SeciliSayisiniGuncelle();

        if (value is not null) GuncellePaneli.Urun = value.Urun;
    }

    partial void OnKritikAramaMetniChanged(string value) => KritikStoklariFiltrele();
    partial void OnKritikKategoriFiltresiChanged(string? value)
    {
        // Uses the same population flag as the stock list, so the critical-stock filter is also
        // suppressed while categories are being filled.
        if (!_stokKategorileriDolduruluyor) KritikStoklariFiltrele();
    }
}
