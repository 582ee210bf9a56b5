/*
 * Builds a purchase report from approved goods-receipt documents: SatirlarAsync reads their lines
 * for a UTC date range, BelgeDetayiAsync loads one document with its lines, and ExcelUret turns
 * the rows from SatirlarAsync into a two-sheet workbook. Both queries project to anonymous types
 * first and build the result records in memory, adding a VAT amount through Hesaplama.Oransal.
 * Money values are whole integers that the Excel output divides by 100, and quantities are divided
 * by 1000.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Satislar;
using ClosedXML.Excel;
using Microsoft.EntityFrameworkCore;
using System.IO;

namespace VelnoZo.Servisler.Raporlar;

/// <summary>Alış Raporu — onaylanmış mal kabul belgelerinden satır / belge dökümü.</summary>
public sealed class AlisRaporuServisi
{
    private readonly PosDbContext _db;

    /// <summary>
    /// Fails at construction on a null context, so no query later runs against a missing database.
    /// </summary>
    public AlisRaporuServisi(PosDbContext db) => _db = db ?? throw new ArgumentNullException(nameof(db));

    /// <summary>Onaylanmış mal kabul belgelerinin satır listesi.</summary>
    public async Task<IReadOnlyList<AlisRaporSatiri>> SatirlarAsync(DateTime basUtc, DateTime bitUtc, CancellationToken ct = default)
    {
        // Only lines of approved documents dated from basUtc up to but not including bitUtc are
        // read. The order by date, document number and line number keeps each document's lines
        // together and in sequence.
        var rows = await _db.AlisBelgeSatirlari.AsNoTracking()
            .Where(s => s.AlisBelgesi.Durum == BelgeDurumu.Onaylandi && s.AlisBelgesi.BelgeTarihi >= basUtc && s.AlisBelgesi.BelgeTarihi < bitUtc)
            .OrderBy(s => s.AlisBelgesi.BelgeTarihi)
            .ThenBy(s => s.AlisBelgesi.BelgeNo)
            .ThenBy(s => s.SiraNo)
            .Select(s => new
            {
                s.AlisBelgesi.BelgeTarihi, Tedarikci = s.AlisBelgesi.Tedarikci.Ad, s.AlisBelgesi.Tedarikci.VergiNo, s.AlisBelgesi.Tedarikci.VergiDairesi, s.AlisBelgesi.BelgeNo,
                UrunAdi = s.Urun.Ad, Barkod = s.Urun.Barkodlar.Select(b => b.Barkod).FirstOrDefault(), s.Miktar, Birim = s.Urun.Birim.KisaAd,
                s.BirimFiyat, s.KdvOrani, s.SatirToplami,
            })
            .ToListAsync(ct);

        // The VAT amount is computed here, after the rows are loaded, so Hesaplama.Oransal runs in
        // memory on each line total and its rate rather than inside the database query.
        return rows.Select(x => new AlisRaporSatiri(x.BelgeTarihi, x.Tedarikci, x.VergiNo, x.VergiDairesi, x.BelgeNo, x.UrunAdi, x.Barkod,
                x.Miktar, x.Birim, x.BirimFiyat, x.KdvOrani, x.SatirToplami, Hesaplama.Oransal(x.SatirToplami, x.KdvOrani, 10000)))
            .ToList();
    }

    /// <summary>Tek bir kabul belgesinin tam içeriği.</summary>
    public async Task<MalKabulBelgeDetayi?> BelgeDetayiAsync(Guid alisBelgesiId, CancellationToken ct = default)
    {
        // IgnoreQueryFilters turns off every global filter, so the Silindi check is re-applied by
        // hand. The status is not filtered, so a document in any state can be loaded.
        var b = await _db.AlisBelgeleri.IgnoreQueryFilters().AsNoTracking()
            .Where(x => x.Id == alisBelgesiId && !x.Silindi)
            .Select(x => new
            {
                x.Id, x.BelgeNo, x.BelgeTarihi, x.OnayZamani, x.Durum,
                x.AraToplam, x.KdvToplam, x.GenelToplam, x.Aciklama,
                Tedarikci = x.Tedarikci.Ad, x.Tedarikci.VergiDairesi, x.Tedarikci.VergiNo, x.Tedarikci.Telefon, x.Tedarikci.Adres,
                Personel = x.Personel.AdSoyad,
            }).FirstOrDefaultAsync(ct);
        // An unknown or deleted id gives null, and the line query is skipped.
        if (b == null) return null;

        // Lines are read in a second query by the same id, again without global filters but
        // without deleted rows.
        var satirlar = await _db.AlisBelgeSatirlari.IgnoreQueryFilters().AsNoTracking()
            .Where(s => s.AlisBelgesiId == alisBelgesiId && !s.Silindi)
            .OrderBy(s => s.SiraNo)
            .Select(s => new { s.SiraNo, UrunAdi = s.Urun.Ad, Barkod = s.Urun.Barkodlar.Select(k => k.Barkod).FirstOrDefault(), s.Miktar, Birim = s.Urun.Birim.KisaAd, Ondalikli = s.Urun.Birim.OndalikliMi, s.BirimFiyat, s.KdvOrani, s.SatirToplami })
            .ToListAsync(ct);

        return new MalKabulBelgeDetayi(b.Id, b.BelgeNo, b.BelgeTarihi, b.OnayZamani, b.Durum, b.Tedarikci,
            b.VergiDairesi, b.VergiNo, b.Telefon, b.Adres, b.Personel,
            b.AraToplam, b.KdvToplam, b.GenelToplam, b.Aciklama,
            satirlar.Select(s => new MalKabulBelgeSatiri(s.SiraNo, s.UrunAdi, s.Barkod, s.Miktar, s.Birim, s.Ondalikli, s.BirimFiyat, s.KdvOrani, s.SatirToplami,
                Hesaplama.Oransal(s.SatirToplami, s.KdvOrani, 10000))).ToList());
    }

    /// <summary>İki sayfalı Excel: <c>Alış Satırları</c> ve <c>Belgeler</c>.</summary>
    public static byte[] ExcelUret(IReadOnlyList<AlisRaporSatiri> satirlar, DateTime basYerel, DateTime bitYerelDahil)
    {
        using var wb = new XLWorkbook();

        // — Sayfa 1: Alış Satırları (düz tablo) —
        var ws = wb.Worksheets.Add("Alış Satırları");
        // The two local dates only feed this title and do not filter the rows, which the caller
        // passes in already selected.
        ws.Cell(1, 1).Value = $"Alışlar · {basYerel:dd.MM.yyyy} – {bitYerelDahil:dd.MM.yyyy}";
        ws.Cell(1, 1).Style.Font.Bold = true;

        string[] basliklar = ["Tarih", "Tedarikçi", "VKN / TCKN", "Vergi dairesi", "Belge no", "Ürün", "Barkod", "Miktar", "Birim",
            "Birim fiyat (KDV hariç)", "KDV %", "Tutar (KDV hariç)", "KDV", "Toplam (KDV dahil)"];
        // Headers go in row 3, leaving row 2 empty under the title, and data starts in row 4.
        for (var k = 0; k < basliklar.Length; k++) { ws.Cell(3, k + 1).Value = basliklar[k]; ws.Cell(3, k + 1).Style.Font.Bold = true; }

        var satir = 4;
        foreach (var x in satirlar)
        {
            // The stored UTC time is turned into the server's local date, so a document near
            // midnight can show on the next or previous day.
            ws.Cell(satir, 1).Value = x.BelgeTarihi.ToLocalTime().Date; ws.Cell(satir, 1).Style.DateFormat.Format = "dd.MM.yyyy";
            ws.Cell(satir, 2).Value = x.Tedarikci; ws.Cell(satir, 3).Value = x.VergiNo ?? string.Empty; ws.Cell(satir, 4).Value = x.VergiDairesi ?? string.Empty;
            ws.Cell(satir, 5).Value = x.BelgeNo; ws.Cell(satir, 6).Value = x.UrunAdi; ws.Cell(satir, 7).Value = x.Barkod ?? string.Empty;
            // Quantity is stored in thousandths: 2500 is written as 2.5 and shown as "2.5" with up
            // to three decimals.
            ws.Cell(satir, 8).Value = x.Miktar / 1000m; ws.Cell(satir, 9).Value = x.BirimKisaAd;
            // Money is stored in hundredths: a BirimFiyat of 12345 is written as 123.45. The VAT
            // rate is divided by 100 the same way, so 2000 shows as 20.
            ws.Cell(satir, 10).Value = x.BirimFiyat / 100m; ws.Cell(satir, 11).Value = x.KdvOrani / 100m; ws.Cell(satir, 12).Value = x.SatirToplami / 100m; ws.Cell(satir, 13).Value = x.KdvTutari / 100m; ws.Cell(satir, 14).Value = x.KdvDahil / 100m;
            satir++;
        }
        // Genel toplam satırı.
        ws.Cell(satir, 1).Value = "Toplam";
        // The totals row comes straight after the last data row. With no rows it sits in row 4 and
        // shows zeros.
        ws.Cell(satir, 12).Value = satirlar.Sum(x => x.SatirToplami) / 100m;
        ws.Cell(satir, 13).Value = satirlar.Sum(x => x.KdvTutari) / 100m;
        ws.Cell(satir, 14).Value = satirlar.Sum(x => x.KdvDahil) / 100m;
        ws.Row(satir).Style.Font.Bold = true;
        // The formats run from row 4 through the totals row, so the totals get the same formats as
        // the data.
        ws.Range(4, 8, satir, 8).Style.NumberFormat.Format = "#,##0.###";
        ws.Range(4, 10, satir, 14).Style.NumberFormat.Format = "#,##0.00";
        ws.Columns().AdjustToContents();

        // — Sayfa 2: Belgeler (belge başına tek satır) —
        var bs = wb.Worksheets.Add("Belgeler");
        string[] belgeBasliklar = ["Tarih", "Tedarikçi", "VKN / TCKN", "Belge no", "Kalem", "KDV hariç", "KDV", "Toplam"];
        for (var k = 0; k < belgeBasliklar.Length; k++) { bs.Cell(1, k + 1).Value = belgeBasliklar[k]; bs.Cell(1, k + 1).Style.Font.Bold = true; }
        var br = 2;
        // Documents are grouped by date, supplier, tax number and document number, so two
        // documents that match on all four fall into one row.
        foreach (var belge in satirlar.GroupBy(x => (x.BelgeTarihi, x.Tedarikci, x.VergiNo, x.BelgeNo)))
        {
            bs.Cell(br, 1).Value = belge.Key.BelgeTarihi.ToLocalTime().Date; bs.Cell(br, 1).Style.DateFormat.Format = "dd.MM.yyyy";
            bs.Cell(br, 2).Value = belge.Key.Tedarikci; bs.Cell(br, 3).Value = belge.Key.VergiNo ?? string.Empty; bs.Cell(br, 4).Value = belge.Key.BelgeNo;
            // Kalem is the number of report lines in the document.
            bs.Cell(br, 5).Value = belge.Count();
            bs.Cell(br, 6).Value = belge.Sum(x => x.SatirToplami) / 100m; bs.Cell(br, 7).Value = belge.Sum(x => x.KdvTutari) / 100m; bs.Cell(br, 8).Value = belge.Sum(x => x.KdvDahil) / 100m;
            br++;
        }
        bs.Range(2, 6, Math.Max(2, br), 8).Style.NumberFormat.Format = "#,##0.00";
        bs.Columns().AdjustToContents();

        // The workbook is saved to memory and returned as bytes. Nothing is written to disk.
        using var ms = new MemoryStream();
        wb.SaveAs(ms);
        return ms.ToArray();
    }
}
