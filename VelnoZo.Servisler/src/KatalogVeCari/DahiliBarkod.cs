/*
 * Builds in-store barcodes made of the "200" prefix, a nine-digit serial and a check digit.
 * SonrakiAsync finds the largest serial already stored and passes the next one to Olustur.
 */
using System.Globalization;
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;

namespace VelnoZo.Servisler.KatalogVeCari;

public static class DahiliBarkod
{
    /// <summary>"200" + 9 haneli artan seri + kontrol hanesi.</summary>
    public const string OnEk = "200";

    public static async Task<string> SonrakiAsync(PosDbContext db, CancellationToken ct = default)
    {
        // Rows hidden by query filters are also read, so their serials are never handed out again.
        var seriler = await db.UrunBarkodlari.IgnoreQueryFilters()
            .Where(b => b.Barkod.StartsWith(OnEk) && b.Barkod.Length == 13)
            .Select(b => b.Barkod)
            .ToListAsync(ct);

        // Non-numeric serials count as 0, and an empty table gives 0, so the first serial is 1; a
        // stored maximum of 41 yields 42.
        long enBuyuk = seriler.Select(b => long.TryParse(b.AsSpan(3, 9), NumberStyles.None, CultureInfo.InvariantCulture, out var n) ? n : 0L).DefaultIfEmpty(0).Max();
        return Olustur(enBuyuk + 1);
    }

    public static string Olustur(long sira)
    {
        // Nine digits hold at most 999,999,999.
        if (sira is < 1 or > 999_999_999) throw new ArgumentOutOfRangeException(nameof(sira));
        var temel = OnEk + sira.ToString("D9", CultureInfo.InvariantCulture);
        return temel + TeraziBarkodu.KontrolHanesi(temel.AsSpan());
    }
}
