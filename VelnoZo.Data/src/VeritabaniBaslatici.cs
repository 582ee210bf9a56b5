using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Data;

/// <summary>Uygulama açılışında şemanın hazır olduğundan emin olur (idempotent).</summary>
public static class VeritabaniBaslatici
{
    /// <summary>
    /// Bekleyen migration'ları uygular. Veritabanı henüz yoksa bu çağrı şemayı tam oluşturur.
    /// </summary>
    public static Task VeritabaniniHazirlaAsync(this PosDbContext db, CancellationToken ct = default)
        => db.Database.MigrateAsync(ct);
}
