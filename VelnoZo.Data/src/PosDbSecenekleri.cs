using VelnoZo.Data.Varliklar;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Data;

/// <summary>
/// Bağlamı SQLite ya da PostgreSQL sağlayıcısıyla, sağlayıcıya özel migration
/// derlemesini seçerek yapılandırır.
/// </summary>
public static class PosDbSecenekleri
{
    public const string SqliteMigrationDerlemesi = "VelnoZo.Data.Migrations.Sqlite";
    public const string PostgresMigrationDerlemesi = "VelnoZo.Data.Migrations.Postgres";

    /// <summary>
    /// Verilen dosya yolundaki SQLite veritabanını kullanır; saltOkunur ise dosya
    /// yalnızca okuma için açılır, değilse yoksa oluşturulur.
    /// </summary>
    public static DbContextOptionsBuilder SqliteKullan(
        this DbContextOptionsBuilder secenekler,
        string dosyaYolu,
        bool saltOkunur = false)
    {
        // ForeignKeys turns on SQLite foreign-key enforcement for each connection. This matters
        // because cascade delete is removed and deletes are soft.
        var bag = new SqliteConnectionStringBuilder
        {
            DataSource = dosyaYolu,
            ForeignKeys = true,
            Pooling = true,
            Mode = saltOkunur ? SqliteOpenMode.ReadOnly : SqliteOpenMode.ReadWriteCreate,
        };

        return secenekler
            .UseSqlite(bag.ToString(), sqlite =>
            {
                // Migrations are kept in a separate assembly per provider, so the SQLite and
                // PostgreSQL schemas can differ.
                sqlite.MigrationsAssembly(SqliteMigrationDerlemesi);
            })
            .AddInterceptors(new SqlitePragmaInterceptor());
    }

    /// <summary>Bağlantı cümlesi olduğu gibi kullanılır.</summary>
    public static DbContextOptionsBuilder PostgreSqlKullan(
        this DbContextOptionsBuilder secenekler,
        string baglantiCumlesi)
    {
        return secenekler.UseNpgsql(baglantiCumlesi, npgsql =>
        {
            npgsql.MigrationsAssembly(PostgresMigrationDerlemesi);
        });
    }
}
