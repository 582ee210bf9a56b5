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
                     && s.Durum == VelnoZo.Ortak.Sozlesmeler.SatisDurumu.Odendi)
            .Select(s => new { s.VardiyaId, s.Tur, s.GenelToplam })
            .ToListAsync(ct);

        // Shifts with no paid sales get no entry, so callers must handle a missing key. The count
        // includes paid sales of every type, so it can exceed the cash and card sales combined.
        return satislar
            .GroupBy(s => s.VardiyaId)
            .ToDictionary(
                g => g.Key,
                g => new VardiyaOzeti(
                    NakitToplam: g.Where(s => s.Tur == SatisTuru.Nakit).Sum(s => s.GenelToplam),
                    KrediKartiToplam: g.Where(s => s.Tur == SatisTuru.KrediKarti).Sum(s => s.GenelToplam),
                    SatisSayisi: g.Count()));
    }
}
