/*
 * Returns the Id of the latest completed sale on a till, ordered by Tarih and read untracked, or
 * null when the till has none.
 */
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.HizliSatis;

public static class SonFisBulucu
{
    /// <summary>Kasadaki en son fişin Id'si.</summary>
    public static Task<Guid?> SonSatisIdAsync(Data.PosDbContext db, Guid kasaId, CancellationToken ct = default) =>
        db.Satislar.AsNoTracking().Where(s => s.KasaId == kasaId && s.Durum == Data.Varliklar.SatisDurumu.Tamamlandi)
            .OrderByDescending(s => s.Tarih).Select(s => (Guid?)s.Id).FirstOrDefaultAsync(ct);
}
