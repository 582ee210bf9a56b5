using System.Net.Http.Json;
using System.Text.Json;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Sozlesmeler;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.BulutIstemci;

public sealed partial class SenkronMotoru
{
    // Vardiya başına 2 sorgu yerine toplu tek sorgu + bellekte gruplama.
    private static async Task<Dictionary<Guid, VardiyaOzeti>> OzetleriOku(
        List<Guid> idler, PosDbContext db, CancellationToken ct)
    {
        // An empty list returns early without querying the database.
        if (idler.Count == 0) return [];

        // Only three columns are loaded, with no change tracking.
        var satislar = await db.Satislar.AsNoTracking()
            .Where(s => idler.Contains(s.VardiyaId)
                     && s.Durum == SatisDurumu.Tamamlandi)
            .Select(s => new { s.VardiyaId, s.Tur, s.GenelToplam })
            .ToListAsync(ct);

        // Shifts with no completed sales get no entry, so callers must handle a missing key. The
        // count includes sales and returns.
        return satislar
            .GroupBy(s => s.VardiyaId)
            .ToDictionary(
                g => g.Key,
                g => new VardiyaOzeti(
                    Satis: g.Where(s => s.Tur == SatisTuru.Satis).Sum(s => s.GenelToplam),
                    Iade: g.Where(s => s.Tur == SatisTuru.Iade).Sum(s => s.GenelToplam),
                    Fis: g.Count()));
    }
}
