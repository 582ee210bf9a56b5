/*
 * Backs the recipe and cost page. YukleAsync fetches the whole cost report into _tum, and Filtrele
 * rebuilds the visible Satirlar from it after each load and whenever the recipe-only switch or the
 * search text changes. The summary line mixes counts taken from the full list with the low-margin
 * count of the visible rows. Export writes only the visible rows to an xlsx file through the
 * context's file service, and ExcelUret can also build the same workbook bytes on its own.
 */
using System.Collections.ObjectModel;
using VelnoZo.Servisler.Stok;
using VelnoZo.Sunum.Ortak;
using ClosedXML.Excel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Reçete &amp; Maliyet - satış fiyatı hesaplanan maliyet karşısında ne durumda?
/// Reçeteli ürünlerde maliyet bileşenlerden hesaplanır; reçetesizlerde
/// sistemin kendi maliyet zinciri gösterilir.
/// </summary>
public sealed partial class ReceteMaliyetViewModel : YonetimBolumu
{
    /// <summary>Bu marjın altı "düşük" sayılır (%30).</summary>
    public const int DusukMarjEsigi = 3000;

    /// <summary>
    /// Holds the last loaded report unfiltered, so a filter change needs no new database query.
    /// </summary>
    private IReadOnlyList<MaliyetRaporSatiri> _tum = [];

    public ObservableCollection<MaliyetRaporGorunumu> Satirlar { get; } = [];

    [ObservableProperty] private bool _yalnizReceteliler = true;
    [ObservableProperty] private string _aramaMetni = string.Empty;
    [ObservableProperty] private string _ozetMetni = string.Empty;

    public ReceteMaliyetViewModel(YonetimBaglami baglam) : base(baglam) { }

    public override string Baslik => "Reçete & Maliyet";

    [RelayCommand]
    private Task Yukle() => YukleAsync();

    /// <summary>
    /// The generated change hooks re-run the filter on every toggle and every keystroke.
    /// </summary>
    partial void OnYalnizRecetelilerChanged(bool value) => Filtrele();
    partial void OnAramaMetniChanged(string value) => Filtrele();

    public override async Task YukleAsync()
    {
        await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new ReceteServisi(db);
            _tum = await servis.MaliyetRaporuAsync(false);
        });
        // Runs after CalistirAsync returns, so the list is rebuilt from whatever _tum holds at
        // that point.
        Filtrele();
    }

    private void Filtrele()
    {
        Satirlar.Clear();
        // The search text is trimmed, so whitespace-only input matches every row. The recipe-only
        // switch keeps only rows whose source is Recete.
        foreach (var satir in _tum.Where(s =>
                     (!YalnizReceteliler || s.Kaynak == MaliyetKaynagi.Recete)
                     && (AramaMetni.Trim().Length == 0
                         || TurkceArama.Icerir(s.UrunAdi, AramaMetni.Trim()))))
        {
            Satirlar.Add(new MaliyetRaporGorunumu(satir));
        }

        var receteli = _tum.Count(s => s.Kaynak == MaliyetKaynagi.Recete);
        var dusuk = Satirlar.Count(s => s.Dusuk);
        var maliyetsiz = _tum.Count(s => s.Kaynak == MaliyetKaynagi.Yok);

        // DusukMarjEsigi / 100 is integer division, so 3000 prints as %30.
        OzetMetni = $"{receteli} reçeteli ürün · listede {Satirlar.Count} · " +
                    $"marjı %{DusukMarjEsigi / 100:0} altında {dusuk}" +
                    (maliyetsiz > 0 ? $" · maliyeti tanımsız {maliyetsiz} ürün" : string.Empty);
    }

    [RelayCommand]
    public async Task ExcelAktarAsync()
    {
        // Export uses the filtered rows rather than _tum, so an empty visible list stops here even
        // when the report has data.
        if (Satirlar.Count == 0)
        {
            Bildir("Aktarılacak satır yok.", MesajTuru.Uyari);
            return;
        }
        if (Baglam.Dosya is null)
        {
            Bildir("Dosya kaydetme bu ortamda kullanılamıyor.", MesajTuru.Uyari);
            return;
        }

        var yol = await Baglam.Dosya.KaydetAsync(
            $"recete-maliyet-{DateTime.Today:yyyyMMdd}.xlsx",
            "Excel dosyası (*.xlsx)|*.xlsx",
            ExcelUret(Satirlar.Select(s => s.Satir).ToList()));

        // A null path shows no message.
        if (yol is not null)
            Bildir("Excel kaydedildi: " + yol, MesajTuru.Basari);
    }

    /// <summary>Reçete &amp; maliyet sayfasının Excel'i - motorun sayıları, birebir.</summary>
    public static byte[] ExcelUret(IReadOnlyList<MaliyetRaporSatiri> satirlar)
    {
        using var kitap = new XLWorkbook();
        var sayfa = kitap.Worksheets.Add("Reçete & Maliyet");

        string[] baslik =
            ["Ürün", "Kategori", "Satış fiyatı", "Birim maliyet", "Kâr", "Marj %", "Maliyet kaynağı", "Not"];
        for (var i = 0; i < baslik.Length; i++)
        {
            sayfa.Cell(1, i + 1).Value = baslik[i];
            sayfa.Cell(1, i + 1).Style.Font.Bold = true;
        }

        var satir = 2;
        // Source and note text come from MaliyetRaporGorunumu. The money columns take raw values
        // divided by 100, so cost, profit and margin are written as numbers even when the source
        // is Yok, and an empty category stays blank rather than a dash.
        foreach (var s in satirlar.Select(x => new MaliyetRaporGorunumu(x)))
        {
            sayfa.Cell(satir, 1).Value = s.UrunAdi;
            sayfa.Cell(satir, 2).Value = s.Satir.KategoriAdi ?? string.Empty;
            sayfa.Cell(satir, 3).Value = s.Satir.SatisFiyati / 100m;
            sayfa.Cell(satir, 4).Value = s.Satir.Maliyet / 100m;
            sayfa.Cell(satir, 5).Value = s.Satir.Kar / 100m;
            sayfa.Cell(satir, 6).Value = s.Satir.MarjYuzde / 100m;
            sayfa.Cell(satir, 7).Value = s.KaynakMetni;
            sayfa.Cell(satir, 8).Value = s.UyariMetni;
            satir++;
        }

        // After the loop, satir is one past the last data row, so the C2 to F range has at least
        // one row even for an empty list. A margin of 3250 shows as 32.50.
        sayfa.Range(2, 3, Math.Max(2, satir), 6).Style.NumberFormat.Format = "#,##0.00";
        sayfa.Columns().AdjustToContents();

        using var ms = new MemoryStream();
        kitap.SaveAs(ms);
        return ms.ToArray();
    }
}
