/*
 * Backs the product management panel: it exports chosen products to Excel or PDF, saves an import
 * template, imports products from files, and applies bulk price and VAT changes. Work that can
 * fail runs inside CalistirAsync, and a false result or a missing value ends the command without a
 * message from here. After successful imports and bulk edits the list is reloaded with
 * ListeyiYenileAsync and the outcome is reported through Bildir. Rows selected in the view arrive
 * as an untyped IList and become product ids through Idler. Commands that use files need
 * Baglam.Dosya and return silently without it.
 */
using System.Collections;
using System.IO;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Ortak.Aktarim;
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed partial class UrunYonetimiViewModel : YonetimBolumu
{
    /// <summary>
    /// File dialog filters in the "description|pattern" form, with patterns for more than one
    /// extension separated by semicolons.
    /// </summary>
    private const string ExcelFiltresi = "Excel dosyası (*.xlsx)|*.xlsx";
    private const string AktarimFiltresi = "Excel ya da CSV (*.xlsx;*.csv)|*.xlsx;*.csv";

    private bool _formYukleniyor;

    /// <summary>
    /// Used by the bulk commands as the fallback product when no list rows are selected.
    /// </summary>
    [ObservableProperty] private UrunListeSatiri? _seciliUrun;
    [ObservableProperty] private Guid? _duzenlenenUrunId;
    [ObservableProperty] private long _surum;
    [ObservableProperty] private KatalogSecenegi? _formKategori;
    [ObservableProperty] private KatalogSecenegi? _formKdv;
    /// <summary>
    /// Changing this also raises a change notification for OzellikKullanilabilir, so bindings to it
    /// re-evaluate.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(OzellikKullanilabilir))]
    private KatalogSecenegi? _formBirim;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(OzellikKullanilabilir))]
    private bool _formTeraziliMi;
    [ObservableProperty] private BarkodSatiri? _seciliBarkod;

    /// <summary>
    /// Each error message also notifies FormHatasiVar, so setting or clearing any one of these
    /// refreshes that combined flag.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(FormHatasiVar))] private string? _barkodHatasi;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(FormHatasiVar))] private string? _adHatasi;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(FormHatasiVar))] private string? _satisFiyatiHatasi;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(FormHatasiVar))] private string? _alisFiyatiHatasi;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(FormHatasiVar))] private string? _acilisStoguHatasi;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(FormHatasiVar))] private string? _kritikStokHatasi;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(FormHatasiVar))] private string? _hizliTusHatasi;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(FormHatasiVar))] private string? _formHatasi;
    private bool _hataTakibiBagli;
    #region Kafe menüsü özellikleri

    private bool _kafeYukleniyor;

    [ObservableProperty] private bool _formKafeGoster;
    [ObservableProperty] private KatalogSecenegi? _formKafeKategori;
    [ObservableProperty] private bool _kafeDegisti;

    #endregion
    [ObservableProperty] private KatalogSecenegi? _formMarka;

    [ObservableProperty] private bool _formSatisaKapali;

    [ObservableProperty] private bool _formVergiHaric;

    private int _enBuyukHizliTus;

    [ObservableProperty] private MesajTuru _karTuru;

    private UrunEkBilgileri? _kartEk;
    private KdvAsistaniViewModel? _kdvAsistani;
    public const string TumKategorilerAdi = "Tüm kategoriler";
    public const string KategorisizAdi = "Kategorisiz";
    private bool _kategoriFiltreleriDolduruluyor;
    private bool _qrYukleniyor;

    [ObservableProperty] private bool _formTukendi;
    [ObservableProperty] private bool _qrDegisti;

    private IReadOnlyList<BayrakSecenegi> _alerjenSecenekleri;
    private IReadOnlyList<BayrakSecenegi> _diyetSecenekleri;

    [ObservableProperty] private SecimOgesi<ReceteStokModu>? _seciliReceteModu;
    [ObservableProperty] private UrunOzeti? _seciliMalzeme;
    [ObservableProperty] private ReceteSatirGorunumu? _seciliReceteSatiri;

    [ObservableProperty] private bool _receteDegisti;
    private bool _receteYukleniyor;

    /// <summary>
    /// Setting the image also notifies FormResimVar and ResimBekliyor.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(FormResimVar), nameof(ResimBekliyor))]
    private byte[]? _formResim;

    /// <summary>
    /// A null list counts as empty, and items that are not UrunListeSatiri are dropped. Duplicates
    /// are kept, so three selected product rows give three ids.
    /// </summary>
    private static List<Guid> Idler(IList? secililer) =>
        (secililer ?? Array.Empty<object>()).OfType<UrunListeSatiri>().Select(u => u.UrunId).ToList();

    /// <summary>
    /// RelayCommand generates a command for this method, so the view binds to that command and
    /// passes its selection as the parameter.
    /// </summary>
    [RelayCommand]
    public async Task ExcelAktarAsync(IList? secililer)
        => await DisaAktarAsync(secililer, pdf: false);

    [RelayCommand]
    public async Task PdfAktarAsync(IList? secililer)
        => await DisaAktarAsync(secililer, pdf: true);

    /// <summary>
    /// Excel and PDF exports share this path, and the pdf flag picks the extension, the filter and
    /// the wording of the message.
    /// </summary>
    private async Task DisaAktarAsync(IList? secililer, bool pdf)
    {
        if (Baglam.Dosya is null)
        {
            return;
        }

        var idler = Idler(secililer);
        byte[]? icerik = null;
        var sayi = 0;

        // No file is offered for saving when the export fails or returns no content.
        if (!await CalistirAsync(async () =>
                                       {
                                           // The count comes from the returned rows, which may
                                           // differ from the number of selected rows.
                                           (icerik, sayi) = await CatalogExportAsync(idler, pdf);
                                       }) || icerik is null)
        {
            return;
        }

        // The stamp uses local time down to the minute, so two exports in the same minute propose
        // the same name.
        var ad = $"VelnoZo-urunler-{DateTime.Now:yyyyMMdd-HHmm}.{(pdf ? "pdf" : "xlsx")}";
        var dosya = await Baglam.Dosya.KaydetAsync(ad, pdf ? "PDF dosyası (*.pdf)|*.pdf" : ExcelFiltresi, icerik);
        // Success is reported only when KaydetAsync returns a path.
        if (dosya is not null)
        {
            Bildir($"{sayi} ürün {(pdf ? "PDF" : "Excel")} olarak kaydedildi: {dosya}", MesajTuru.Basari);
        }
    }

    [RelayCommand]
    public async Task SablonIndirAsync()
    {
        if (Baglam.Dosya is null)
        {
            return;
        }

        // The template bytes come from AkilliUrunAktarimi.ExcelSablonu and are saved without going
        // through CalistirAsync.
        var dosya = await Baglam.Dosya.KaydetAsync(
            "VelnoZo-urun-aktarim-sablonu.xlsx", ExcelFiltresi,
            AkilliUrunAktarimi.ExcelSablonu());
        if (dosya is not null)
        {
            Bildir("Şablon kaydedildi: " + dosya, MesajTuru.Basari);
        }
    }

    [RelayCommand]
    public async Task AkilliYukleAsync()
    {
        // The pattern both checks for a null result from the open dialog and binds the path.
        if (Baglam.Dosya is null || await Baglam.Dosya.AcAsync(AktarimFiltresi) is not { } yol)
        {
            return;
        }

        await AkilliYukleAsync(yol);
    }

    /// <summary>
    /// Dosyayı okur, önizleme açar; onay verilirse aktarır. Önizleme gösterici
    /// tanımlı değilse özet üzerinden onay istenir.
    /// </summary>
    public async Task AkilliYukleAsync(string yol)
    {
        AktarimOnizlemesi? onizleme = null;
        if (!await CalistirAsync(async () =>
                                     {
                                         await using var akis = File.OpenRead(yol);
                                         // Only the extension decides the format: a
                                         // case-insensitive ".csv" ending is read as CSV, and
                                         // anything else as Excel.
                                         var (girdiler, hatalar) = AkilliUrunAktarimi.Oku(akis, yol.EndsWith(".csv", StringComparison.OrdinalIgnoreCase));
                                         await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                                         onizleme = await new AkilliUrunAktarimi(db, Baglam.Zaman).OnizleAsync(girdiler, hatalar);
                                     }) || onizleme is null)
        {
            return;
        }

        // When no rows can be imported, the file-level errors are shown joined by spaces in the
        // warning.
        if (onizleme.Satirlar.Count == 0)
        {
            Bildir("Dosyada aktarılacak satır yok. " + string.Join(" ", onizleme.DosyaHatalari), MesajTuru.Uyari);
            return;
        }

        var vm = new UrunAktarimOnizlemeViewModel(onizleme, Path.GetFileName(yol));
        // With a preview presenter the user decides in that view. Otherwise a yes/no dialog shows
        // the summary and runs UygulaCommand on yes. Either way, only vm.Onaylandi is checked
        // afterwards.
        if (Baglam.AktarimOnizlemeGoster is { } goster)
        {
            await goster(vm);
        }
        else if (await Baglam.Diyalog.OnaylaAsync("İçe aktarım", vm.Ozet + "\nUygulansın mı?"))
        {
            vm.UygulaCommand.Execute(null);
        }

        if (!vm.Onaylandi)
        {
            Bildir("İçe aktarım uygulanmadı.", MesajTuru.Bilgi);
            return;
        }

        // The staff id is read once, before the background work, and passed to the service with
        // the preview.
        var personel = Baglam.PersonelId;
        AktarimUygulamaSonucu? sonuc = null;
        if (!await CalistirAsync(async () =>
            {
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                sonuc = await new AkilliUrunAktarimi(db, Baglam.Zaman).UygulaAsync(onizleme, personel);
            }) || sonuc is null)
        {
            return;
        }

        await ListeyiYenileAsync();
        // The message is a warning if any row failed, for example "3 ürün eklendi, 1 güncellendi,
        // 2 satır işlenemedi.", and the failed rows are then listed in a report.
        Bildir($"{sonuc.Eklenen} ürün eklendi, {sonuc.Guncellenen} güncellendi" + (sonuc.Hatalar.Count > 0 ? $", {sonuc.Hatalar.Count} satır işlenemedi." : "."), sonuc.Hatalar.Count > 0 ? MesajTuru.Uyari : MesajTuru.Basari);
        if (sonuc.Hatalar.Count > 0)
        {
            await Baglam.Diyalog.RaporGosterAsync("İşlenemeyen satırlar", sonuc.Hatalar);
        }
    }

    [RelayCommand]
    public async Task ExcelYukleAsync()
    {
        if (Baglam.Dosya is null || await Baglam.Dosya.AcAsync(ExcelFiltresi) is not { } yol)
        {
            return;
        }

        IReadOnlyList<UrunAktarimSatiri> satirlar = Array.Empty<UrunAktarimSatiri>();
        IReadOnlyList<string> hatalar = Array.Empty<string>();
        // No null check is needed here because both results start as empty arrays.
        if (!await CalistirAsync(async () =>
                                       {
                                           await using var akis = File.OpenRead(yol);
                                           (satirlar, hatalar) = UrunAktarimServisi.ExcelOku(akis);
                                           // Reading is synchronous, so this only gives the lambda
                                           // an await to satisfy its async signature.
                                           await Task.CompletedTask;
                                       }))
        {
            return;
        }

        if (satirlar.Count == 0)
        {
            Bildir("Excel'de yüklenecek ürün yok. " + string.Join(" ", hatalar), MesajTuru.Uyari);
            return;
        }

        if (!await Baglam.Diyalog.OnaylaAsync("Excel ile ürün yükleme",
                                              $"{satirlar.Count} satır bulundu. Yeni ürünler eklensin mi? (Barkodu / SKU'su kayıtlı olanlar atlanır.)"))
        {
            return;
        }

        var personel = Baglam.PersonelId;
        IceAktarimSonucu? sonuc = null;
        if (!await CalistirAsync(async () =>
            {
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                sonuc = await new UrunAktarimServisi(db, Baglam.Zaman).IceAktarAsync(satirlar, personel);
            }) || sonuc is null)
        {
            return;
        }

        await ListeyiYenileAsync();
        // Read errors and import problems are merged, so 2 unreadable rows plus 3 rejected ones
        // are reported as "5 satır atlandı" and listed together.
        var toplamAtlanan = hatalar.Concat(sonuc.Sorunlar).ToList();
        Bildir($"{sonuc.BasariliSayisi} ürün eklendi" + (toplamAtlanan.Count > 0 ? $", {toplamAtlanan.Count} satır atlandı." : "."),
               toplamAtlanan.Count > 0 ? MesajTuru.Uyari : MesajTuru.Basari);
        if (toplamAtlanan.Count > 0)
        {
            await Baglam.Diyalog.RaporGosterAsync("Atlanan satırlar", toplamAtlanan);
        }
    }

    #region Toplu işlemler

    /// <summary>
    /// Listeden seçilen ürünlerin kimlikleri; listede seçim yoksa karttaki ürün
    /// kullanılır, o da yoksa uyarı verilip null döner.
    /// </summary>
    private async Task<List<Guid>?> SeciliIdlerAsync(IList? secililer)
    {
        var idler = Idler(secililer);
        if (idler.Count == 0 && SeciliUrun is not null)
        {
            idler.Add(SeciliUrun.UrunId);
        }

        if (idler.Count > 0)
        {
            return idler;
        }

        Bildir("Önce listeden ürün seçin (Ctrl / Shift ile birden fazla).", MesajTuru.Uyari);
        // This only keeps the async signature; nothing is awaited.
        await Task.CompletedTask;
        return null;
    }

    /// <summary>
    /// Resolves the ids first; when SeciliIdlerAsync has already warned about an empty selection,
    /// nothing else happens.
    /// </summary>
    private async Task TopluAsync(IList? secililer, string baslik, Func<UrunAktarimServisi, List<Guid>, Guid, Guid?, Task<int>> islem)
    {
        var idler = await SeciliIdlerAsync(secililer);
        if (idler is not null)
        {
            await TopluCalistirAsync(idler, baslik, islem);
        }
    }

    /// <summary>
    /// The service's return value is taken as the number of updated products and appears in the
    /// success message.
    /// </summary>
    private async Task TopluCalistirAsync(List<Guid> idler, string baslik, Func<UrunAktarimServisi, List<Guid>, Guid, Guid?, Task<int>> islem)
    {
        var personel = Baglam.PersonelId;
        int? sayi = null;
        // The cast to int? lets null mean the work did not finish, so a failed run shows no
        // success message.
        if (!await CalistirAsync(async () => sayi = (int?)await UrunAktarimiCalistirAsync(islem, idler, personel)) || sayi is null)
        {
            return;
        }

        await ListeyiYenileAsync();
        Bildir($"{baslik}: {sayi} ürün güncellendi.", MesajTuru.Basari);
    }

    [RelayCommand]
    public async Task TopluFiyatAsync(IList? secililer)
    {
        // A cancelled dialog gives null and whitespace trims to empty; both end the command
        // without a message.
        var giris = (await Baglam.Diyalog.MetinIsteAsync("Toplu fiyat",
            "+10 → %10 artır · -5 → %5 azalt · =24,90 → sabit fiyat:"))?.Trim();
        if (string.IsNullOrEmpty(giris))
        {
            return;
        }

        // The first character picks the method and the rest is parsed as an amount in kuruş by
        // Bicim.TutarCoz, then divided by 100, so "+10" gives 10 (percent) and "=24,90" gives
        // 24.90 (lira). An input with any other first character, or a rest that does not parse,
        // leaves the value null and is rejected below.
        var (yontem, sayi) = giris[0] switch
        {
            '+' => (TopluFiyatYontemi.Artir, Bicim.TutarCoz(giris[1..]) is { } p ? p / 100m : (decimal?)null),
            '-' => (TopluFiyatYontemi.Azalt, Bicim.TutarCoz(giris[1..]) is { } y ? y / 100m : (decimal?)null),
            '=' => (TopluFiyatYontemi.Sabitle, Bicim.TutarCoz(giris[1..]) is { } s ? s / 100m : (decimal?)null),
            _ => (TopluFiyatYontemi.Sabitle, (decimal?)null),
        };
        // For example "-5" gives Azalt with 5, while "x5" or "+" alone gives null and this
        // warning.
        if (sayi is not { } deger)
        {
            Bildir("Biçim: +10, -5 ya da =24,90", MesajTuru.Uyari);
            return;
        }

        // The last argument of the lambda is the approver's id: null on the first try, and the
        // approving manager's id when the call is repeated after approval.
        await TopluAsync(secililer, "Toplu fiyat", (s, idler, p, o) => s.TopluFiyatAsync(idler, yontem, deger, p, o));
    }

    [RelayCommand]
    public async Task TopluKdvAsync(IList? secililer)
    {
        // Unlike the price command, a cancelled or unparsable entry returns here without any
        // warning.
        if (Bicim.TutarCoz(await Baglam.Diyalog.MetinIsteAsync("Toplu KDV", "Yeni KDV oranı (%), ör. 10:")) is not { } yuzdeYuz)
        {
            return;
        }

        // The entered percentage must equal an existing option's rate exactly. Bicim.TutarCoz
        // returns hundredths, the unit the rates are stored in, so "10" gives 1000 and matches the
        // 10% rate.
        var kdv = KdvSecenekleri.FirstOrDefault(k => k.Oran == yuzdeYuz);
        if (kdv is null)
        {
            Bildir("Bu KDV oranı tanımlı değil.", MesajTuru.Uyari);
            return;
        }

        // The fourth lambda argument is ignored, so the VAT change gets only the ids, the chosen
        // option's id and the staff id.
        await TopluAsync(secililer, "Toplu KDV", (s, idler, p, _) => s.TopluKdvAsync(idler, kdv.Id, p));
    }

    #endregion
}
