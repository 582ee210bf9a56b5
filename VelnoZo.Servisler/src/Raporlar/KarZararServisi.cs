/*
 * Builds a management profit/loss and cash-flow report for a UTC date range, then exports it as an
 * Excel workbook. HesaplaAsync runs read-only queries for completed sales, operating expenses,
 * till movements and credit collections. It buckets net sales, cost and expenses into local-time
 * periods keyed by DonemBasi and labelled by Etiket, and sums those periods into a total row.
 * Separately, it groups payments, collections, till movements and expenses into cash-flow lines.
 * ExcelUret takes the finished report and writes one sheet for the period rows and one for cash
 * flow, dividing the stored long amounts by 100.
 */
using System.Globalization;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Raporlar;

/// <summary>
/// Dönemsel kâr / zarar ve nakit akışı. Bu bir temel-defter (muhasebe) raporu değil:
/// stok maliyeti girilerek yönetmenin önüne konan bir tablodur ve buna göre okunur.
///
/// • *Brüt satış*/*brüt kâr* değil, İNDİRİMLER SONRASI NET satış üzerinden hesaplanır — aksi
///   halde kampanyalı ürünlerde brüt kâr şişer.
/// • *Satılan malın maliyeti* = (satırın alındığı andaki `BirimMaliyet`, yoksa
///   `Urun.OrtalamaMaliyet`, o da yoksa `Urun.AlisFiyati`) × miktar.
/// • *Nakit akışı*: veresiye dışındaki satış ödemeleri + veresiye tahsilatı + tüm kasa
///   hareketleri + işletme giderleri (nakit ve banka ayrı).
/// </summary>
public sealed class KarZararServisi
{
    /// <summary>
    /// Turkish culture, used by Etiket so month and weekday names in the labels come out in
    /// Turkish.
    /// </summary>
    private static readonly CultureInfo Tr = new("tr-TR");
    private readonly PosDbContext _db;

    public KarZararServisi(PosDbContext db) => _db = db ?? throw new ArgumentNullException(nameof(db));

    /// <summary>
    /// Every query uses the same half-open range, basUtc inclusive and bitUtc exclusive, so
    /// adjacent ranges never count a record twice. The bounds are compared with stored values
    /// unchanged, so they must be in the same UTC basis.
    /// </summary>
    public async Task<KarZararRaporu> HesaplaAsync(DateTime basUtc, DateTime bitUtc,
        KarZararDonemi donem, TimeZoneInfo? saatDilimi = null, CancellationToken ct = default)
    {
        // The time zone only decides which local period a record falls into. A null value falls
        // back to the server's local zone.
        var tz = saatDilimi ?? TimeZoneInfo.Local;

        // Satışlar, satır maliyetleri ve ödemeleriyle birlikte alınır.
        var satislar = _db.Satislar.AsNoTracking()
            .Where(s => s.Durum == SatisDurumu.Tamamlandi
                && s.Tarih >= basUtc && s.Tarih < bitUtc)
            .Select(s => new
            {
                s.Tarih,
                s.Tur,
                s.GenelToplam,
                // Miktar 3 ondalıklı → ×1000 ile kuruşa indirgenir.
                Maliyet = s.Satirlar.Sum(x => x.Miktar * (x.BirimMaliyet > 0 ? x.BirimMaliyet
                    : x.Urun.OrtalamaMaliyet > 0 ? x.Urun.OrtalamaMaliyet : x.Urun.AlisFiyati) / 1000L),
                Maliyetsiz = s.Satirlar
                    .Where(x => x.BirimMaliyet == 0 && x.Urun.OrtalamaMaliyet == 0 && x.Urun.AlisFiyati == 0)
                    .Select(x => x.UrunId).ToList(),
                Odemeler = s.Odemeler.Select(o => new { o.Tur, o.Tutar }).ToList(),
            })
            .AsSplitQuery();

        // Banka is true when the expense is tied to a bank account; the cash-flow section later
        // uses it to split cash and bank expenses.
        var giderler = _db.IsletmeGiderleri.AsNoTracking()
            .Where(g => g.Tarih >= basUtc && g.Tarih < bitUtc)
            .Select(g => new { g.Tarih, g.Tutar, Banka = g.BankaHesabiId != null });

        // Till movements of every type feed the cash-flow section, but only Masraf movements also
        // count as period expenses.
        var kasa = _db.KasaHareketleri.AsNoTracking()
            .Where(k => k.OlusturmaZamani >= basUtc && k.OlusturmaZamani < bitUtc)
            .Select(k => new { Tarih = k.OlusturmaZamani, k.Tur, k.Tutar });

        // The queries are awaited one after another because a single EF Core DbContext does not
        // support concurrent operations.
        var satis = await satislar.ToListAsync(ct);
        var gider = await giderler.ToListAsync(ct);
        var kasaH = await kasa.ToListAsync(ct);

        // Veresiye tahsilatı ayrı bir tabloda (CariHareket, Tur=Tahsilat, SatisId=null).
        var tahsilat = await _db.CariHareketler.AsNoTracking()
            .Where(h => h.Tur == CariHareketTuru.Tahsilat
                && h.SatisId == null
                && h.OlusturmaZamani >= basUtc && h.OlusturmaZamani < bitUtc)
            .SumAsync(h => h.Tutar, ct);

        // ---- Dönemsel kırılım -------------------------------------------------------------
        var gruplar = new SortedDictionary<DateTime, (long Satis, long Maliyet, long Gider)>();
        // Forces the kind to Utc before converting, so a value read back with an unspecified kind
        // is still treated as UTC.
        DateTime Yerel(DateTime utc) =>
            TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utc, DateTimeKind.Utc), tz);
        DateTime Anahtar(DateTime utc) => KarZararServisi.DonemBasi(Yerel(utc), donem);
        void Ekle(DateTime anahtar, long satis, long maliyet, long gider)
        {
            // When the key is missing, TryGetValue leaves g as the default (0, 0, 0), so the first
            // addition for a period starts from zero.
            gruplar.TryGetValue(anahtar, out var g);
            gruplar[anahtar] = (g.Satis + satis, g.Maliyet + maliyet, g.Gider + gider);
        }

        foreach (var s in satis)
        {
            // İade net satışı ve maliyeti düşürür.
            var isaret = s.Tur == SatisTuru.Iade ? -1 : 1;
            // A return reverses both figures. For example, a return with a total of 15000 and a
            // cost of 9000 adds -15000 to sales and -9000 to cost for its period.
            Ekle(Anahtar(s.Tarih), isaret * s.GenelToplam, isaret * s.Maliyet, 0);
        }
        foreach (var g in gider) Ekle(Anahtar(g.Tarih), 0, 0, g.Tutar);
        // Other till outflows, such as bank deposits, stay out of the expense column and appear
        // only in cash flow.
        foreach (var k in kasaH.Where(x => x.Tur == KasaHareketTuru.Masraf))
            Ekle(Anahtar(k.Tarih), 0, 0, k.Tutar);

        // SortedDictionary yields the periods in chronological order. A period with no records
        // gets no row at all, not a row of zeros.
        var donemler = gruplar
            .Select(g => new KarZararSatiri(g.Key, Etiket(g.Key, donem), g.Value.Satis,
                g.Value.Maliyet, g.Value.Gider))
            .ToList();

        // The total is the sum of the period rows, so it always matches them. With no data, every
        // amount in the total is zero.
        var toplam = new KarZararSatiri(Yerel(basUtc).Date, "Toplam",
            donemler.Sum(d => d.NetSatis), donemler.Sum(d => d.SatilanMalMaliyeti),
            donemler.Sum(d => d.Giderler));

        // ---- Nakit hareketleri: ödeme türüne göre ----------------------------------------
        var nakitAkisi = new List<NakitAkisKalemi>();
        // Flattens payments together with their parent sale type, then groups them by payment type
        // in enum order.
        foreach (var grup in satis.SelectMany(f =>
                         f.Odemeler.Select(o => (f.Tur, OdemeTur: o.Tur, o.Tutar)))
                     .GroupBy(o => o.OdemeTur).OrderBy(g => g.Key))
        {
            // Credit payments bring in no cash at the time of sale. The money is counted when it
            // is collected, in the tahsilat line added below.
            if (grup.Key == OdemeTuru.Veresiye) continue; // aşağıda ayrıca
            // Payments on sales go to inflow and payments on returns go to outflow. A sale type
            // that is neither is counted in neither column.
            nakitAkisi.Add(new($"Satış · {OdemeAdi(grup.Key)}",
                Giris: grup.Where(x => x.Tur == SatisTuru.Satis).Sum(x => x.Tutar),
                Cikis: grup.Where(x => x.Tur == SatisTuru.Iade).Sum(x => x.Tutar)));
        }
        if (tahsilat > 0) nakitAkisi.Add(new("Veresiye tahsilatı", tahsilat, 0));
        // ParaGirisi is the only inflow type. Every other movement type becomes an outflow line,
        // so Masraf appears both here and in the period expenses.
        foreach (var grup in kasaH.GroupBy(k => k.Tur).OrderBy(g => g.Key))
        {
            var tutar = grup.Sum(x => x.Tutar);
            nakitAkisi.Add(grup.Key == KasaHareketTuru.ParaGirisi
                ? new("Kasaya para girişi", tutar, 0)
                : new(KasaAdi(grup.Key), 0, tutar));
        }
        var giderNakit = gider.Where(g => !g.Banka).Sum(g => g.Tutar);
        var giderBanka = gider.Where(g => g.Banka).Sum(g => g.Tutar);
        if (giderNakit > 0) nakitAkisi.Add(new("İşletme giderleri (nakit)", 0, giderNakit));
        if (giderBanka > 0) nakitAkisi.Add(new("İşletme giderleri (banka)", 0, giderBanka));

        // Distinct product ids across all sales, so a product with no cost that appears in many
        // sales is counted once.
        var maliyetsizSayisi = satis.SelectMany(f => f.Maliyetsiz).Distinct().Count();

        return new KarZararRaporu(basUtc, bitUtc, donem, donemler, toplam, nakitAkisi, maliyetsizSayisi);
    }

    /// <summary>
    /// The weekly case rolls back to Monday. For Sunday (DayOfWeek 0), (0+6)%7 gives 6 days back;
    /// for Wednesday (3) it gives 2 days back.
    /// </summary>
    public static DateTime DonemBasi(DateTime yerel, KarZararDonemi donem) => donem switch
    {
        KarZararDonemi.Haftalik => yerel.Date.AddDays(-(((int)yerel.DayOfWeek + 6) % 7)),
        KarZararDonemi.Aylik => new DateTime(yerel.Year, yerel.Month, 1),
        _ => yerel.Date,
    };

    /// <summary>
    /// The weekly label spans from the start day to six days later, showing the year only on the
    /// end date.
    /// </summary>
    public static string Etiket(DateTime bas, KarZararDonemi donem) => donem switch
    {
        KarZararDonemi.Haftalik => $"{bas:dd.MM}–{bas.AddDays(6):dd.MM.yyyy}",
        KarZararDonemi.Aylik => bas.ToString("MMMM yyyy", Tr),
        _ => bas.ToString("dd.MM.yyyy ddd", Tr),
    };

    /// <summary>
    /// Any payment type not listed here falls back to its enum name.
    /// </summary>
    private static string OdemeAdi(OdemeTuru t) => t switch
    {
        OdemeTuru.Nakit => "Nakit",
        OdemeTuru.Kart => "Kart",
        OdemeTuru.YemekKarti => "Yemek kartı",
        OdemeTuru.Havale => "Havale / EFT",
        OdemeTuru.Diger => "Diğer",
        _ => t.ToString(),
    };

    /// <summary>
    /// ParaGirisi has no entry because HesaplaAsync labels it before calling this method.
    /// </summary>
    private static string KasaAdi(KasaHareketTuru t) => t switch
    {
        KasaHareketTuru.Masraf => "Kasadan masraf",
        KasaHareketTuru.BankayaYatirma => "Bankaya yatırma (kasadan çıkış)",
        KasaHareketTuru.Avans => "Avans",
        KasaHareketTuru.TedarikciOdemesi => "Tedarikçi ödemesi (kasadan)",
        KasaHareketTuru.DigerCikis => "Diğer çıkış",
        _ => t.ToString(),
    };

    // ---- Excel --------------------------------------------------------------------------
    public static byte[] ExcelUret(KarZararRaporu r, TimeZoneInfo? saatDilimi = null)
    {
        // Pass the same time zone that was used in HesaplaAsync so the title dates match the
        // period rows.
        var tz = saatDilimi ?? TimeZoneInfo.Local;
        using var wb = new ClosedXML.Excel.XLWorkbook();

        var ws = wb.Worksheets.Add("Kâr-Zarar");
        // The end date is shown minus one day because BitisUtc is exclusive; a range ending at the
        // next midnight is displayed as ending on the last included day.
        ws.Cell(1, 1).Value = $"Kâr / zarar · " +
            $"{TimeZoneInfo.ConvertTimeFromUtc(r.BaslangicUtc, tz):dd.MM.yyyy} – " +
            $"{TimeZoneInfo.ConvertTimeFromUtc(r.BitisUtc, tz).AddDays(-1):dd.MM.yyyy}";
        ws.Cell(1, 1).Style.Font.Bold = true;

        string[] basliklar = ["Dönem", "Net satış", "Satılan malın maliyeti", "Brüt kâr", "Giderler", "Net kâr"];
        for (var i = 0; i < basliklar.Length; i++)
        {
            ws.Cell(3, i + 1).Value = basliklar[i];
            ws.Cell(3, i + 1).Style.Font.Bold = true;
        }
        // Row 1 holds the title, row 2 is left blank and row 3 holds the headers, so the data
        // starts on row 4.
        var satirNo = 4;
        foreach (var s in r.Donemler.Append(r.Toplam))
        {
            ws.Cell(satirNo, 1).Value = s.Etiket;
            ws.Cell(satirNo, 2).Value = s.NetSatis / 100m;
            ws.Cell(satirNo, 3).Value = s.SatilanMalMaliyeti / 100m;
            ws.Cell(satirNo, 4).Value = s.BrutKar / 100m;
            ws.Cell(satirNo, 5).Value = s.Giderler / 100m;
            ws.Cell(satirNo, 6).Value = s.NetKar / 100m;
            // Uses identity rather than content comparison, so a period whose values happen to
            // equal the total is not bolded.
            if (ReferenceEquals(s, r.Toplam)) ws.Row(satirNo).Style.Font.Bold = true;
            satirNo++;
        }
        ws.Range(4, 2, satirNo, 6).Style.NumberFormat.Format = "#,##0.00";
        // The note goes one row below the blank row that follows the total.
        if (r.MaliyetsizUrunSayisi > 0)
            ws.Cell(satirNo + 1, 1).Value =
                $"Not: {r.MaliyetsizUrunSayisi} ürünün alış fiyatı tanımlı değil; maliyeti 0 sayıldı.";
        ws.Columns().AdjustToContents();

        var ws2 = wb.Worksheets.Add("Nakit Akışı");
        string[] basliklar2 = ["Kalem", "Giriş", "Çıkış", "Net"];
        for (var i = 0; i < basliklar2.Length; i++)
        {
            ws2.Cell(1, i + 1).Value = basliklar2[i];
            ws2.Cell(1, i + 1).Style.Font.Bold = true;
        }
        var n = 2;
        foreach (var k in r.NakitAkisi)
        {
            ws2.Cell(n, 1).Value = k.Kalem;
            ws2.Cell(n, 2).Value = k.Giris / 100m;
            ws2.Cell(n, 3).Value = k.Cikis / 100m;
            ws2.Cell(n, 4).Value = k.Net / 100m;
            n++;
        }
        // The closing row takes its net figure from the report's NakitAkisNet instead of summing
        // the cells.
        ws2.Cell(n, 1).Value = "Net nakit akışı";
        ws2.Cell(n, 4).Value = r.NakitAkisNet / 100m;
        ws2.Row(n).Style.Font.Bold = true;
        ws2.Range(2, 2, n, 4).Style.NumberFormat.Format = "#,##0.00";
        ws2.Columns().AdjustToContents();

        using var ms = new MemoryStream();
        wb.SaveAs(ms);
        return ms.ToArray();
    }
}
