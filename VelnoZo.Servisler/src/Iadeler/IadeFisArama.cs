using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;


namespace VelnoZo.Servisler.Iadeler;

/// <summary>
/// Özgün satışı bulma: kod okut / fiş no / tarih / tutar ile iade edilecek satış aranır. Sonuç salt bir listedir.
/// </summary>
public static class IadeFisArama
{
    /// <summary>
    /// Satış arar (tarih aralığı + serbest metin). Metin barkoda benzerse (≥8 hane sayı) o barkodu içeren, değilse
    /// fiş no / ürün adı eşleşen satışlar döner.
    /// </summary>
    public static async Task<IReadOnlyList<IadeFisAramaSonucu>> AraAsync(
        PosDbContext db, DateTime? basUtc, DateTime? bitUtc, string? metin, int azami = 50, CancellationToken ct = default)
    {
        // Only completed sales are searched, so returns, voids and any other record types never
        // show up as a source for a new return.
        var q = db.Satislar.AsNoTracking().Where(s => s.Tur == SatisTuru.Satis && s.Durum == SatisDurumu.Tamamlandi);

        if (basUtc is { } b) q = q.Where(s => s.Tarih >= b);
        // The end bound is exclusive: passing midnight of the next day covers the whole previous
        // day.
        if (bitUtc is { } e) q = q.Where(s => s.Tarih < e);

        var t = (metin ?? string.Empty).Trim();
        if (t.Length > 0)
        {
            // Eight or more ASCII digits is treated as a barcode, matched either as scanned on the
            // line or as any barcode of the product. Shorter numbers fall through to the text
            // search.
            if (t.Length >= 8 && t.All(char.IsAsciiDigit))
                q = q.Where(s => s.Satirlar.Any(x => x.OkutulanBarkod == t || x.Urun.Barkodlar.Any(br => br.Barkod == t)));
            else
            {
                // Receipt numbers are compared upper-cased, so a lower-case typed number still
                // matches them.
                var buyuk = t.ToUpperInvariant();
                var desen = $"%{t}%";
                q = q.Where(s => s.FisNo.Contains(buyuk) || s.Satirlar.Any(x => EF.Functions.Like(x.UrunAdi, desen)));
            }
        }

        // Newest first, capped: an azami of 0 still returns one row and anything above 500 returns
        // 500.
        var satislar = await q.OrderByDescending(s => s.Tarih)
            .Take(Math.Clamp(azami, 1, 500))
            .Select(s => new
            {
                s.Id,
                s.FisNo,
                s.Tarih,
                s.GenelToplam,
                Odemeler = s.Odemeler.Select(o => o.Tur).ToList(),
            })
            .ToListAsync(ct);

        // Payment types are de-duplicated and sorted, so a sale paid with two cards shows "Kart",
        // and cash plus card shows "Nakit+Kart" in enum order.
        return satislar
            .Select(s => new IadeFisAramaSonucu(s.Id, s.FisNo, s.Tarih, s.GenelToplam,
                string.Join("+", s.Odemeler.Distinct().OrderBy(t => t).Select(OdemeAdi))))
            .ToList();
    }

    /// <summary>
    /// Any payment type not listed here is shown as "Diğer".
    /// </summary>
    private static string OdemeAdi(OdemeTuru t) => t switch
    {
        OdemeTuru.Nakit => "Nakit", OdemeTuru.Kart => "Kart", OdemeTuru.Veresiye => "Veresiye",
        OdemeTuru.YemekKarti => "Yemek kartı", OdemeTuru.Havale => "Havale", _ => "Diğer",
    };
}
