/*
 * Creates a real, isolated database for each test: either a SQLite file in a new temp folder, or a
 * newly created PostgreSQL database on the server named by the environment variable. Each factory
 * method builds the options and calls the private constructor, then runs HazirlaAsync to prepare
 * the schema before returning. Ac and Fabrika share the same Secenekler, so every context they
 * create targets the same database. DisposeAsync drops the PostgreSQL database when one was
 * created, clears the connection pools and deletes the folder.
 */
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Npgsql;
using VelnoZo.Data;

namespace VelnoZo.Tests;

/// <summary>
/// Testler için gerçek bir veritabanı: geçici klasörde bir SQLite dosyası ya da VELNOZO_TEST_PG
/// sunucusunda o teste ait bir PostgreSQL veritabanı. Program gibi PosDbSecenekleri ile açılır ve
/// VeritabaniBaslatici.VeritabaniniHazirlaAsync ile hazırlanır; Dispose hepsini siler.
/// </summary>
public sealed class TestVeritabani : IAsyncDisposable
{
    public const string PgDegiskeni = "VELNOZO_TEST_PG";

    /// <summary>
    /// Set only for PostgreSQL instances. DisposeAsync uses it to decide whether to drop a
    /// database, and connects through the server's own connection string rather than the test
    /// database.
    /// </summary>
    private readonly string? _pgSunucu;
    private readonly string? _pgVeritabani;

    private TestVeritabani(string klasor, string dosyaYolu, DbContextOptions<PosDbContext> secenekler,
        string? pgSunucu = null, string? pgVeritabani = null)
    {
        Klasor = klasor;
        DosyaYolu = dosyaYolu;
        Secenekler = secenekler;
        Fabrika = new BaglamFabrikasi(secenekler);
        _pgSunucu = pgSunucu;
        _pgVeritabani = pgVeritabani;
    }

    /// <summary>Teste ait geçici klasör (PostgreSQL'de de oluşturulur).</summary>
    public string Klasor { get; }
    /// <summary>SQLite dosyası; PostgreSQL'de boş.</summary>
    public string DosyaYolu { get; }
    public DbContextOptions<PosDbContext> Secenekler { get; }
    public IDbContextFactory<PosDbContext> Fabrika { get; }

    /// <summary>Yeni bir bağlam; çağıran kapatır.</summary>
    public PosDbContext Ac() => new(Secenekler);

    public static async Task<TestVeritabani> SqliteAsync()
    {
        // CreateTempSubdirectory makes a unique folder on each call, so parallel tests never share
        // a pos.db file.
        var klasor = Directory.CreateTempSubdirectory("velnozo-test-").FullName;
        var yol = Path.Combine(klasor, "pos.db");
        var secenekler = (DbContextOptions<PosDbContext>)new DbContextOptionsBuilder<PosDbContext>()
            .SqliteKullan(yol).Options;
        var tv = new TestVeritabani(klasor, yol, secenekler);
        await tv.HazirlaAsync();
        return tv;
    }

    /// <summary>
    /// VELNOZO_TEST_PG sunucusunda bu çağrıya ait yeni bir veritabanı açar; Dispose onu düşürür.
    /// Değişken yoksa test başarısız olur (CI'da da, yerelde de).
    /// </summary>
    public static async Task<TestVeritabani> PostgreSqlAsync()
    {
        var sunucu = Environment.GetEnvironmentVariable(PgDegiskeni);
        if (string.IsNullOrWhiteSpace(sunucu))
        {
            var ci = string.Equals(Environment.GetEnvironmentVariable("CI"), "true", StringComparison.OrdinalIgnoreCase);
            throw new InvalidOperationException(ci
                ? $"CI altında {PgDegiskeni} tanımlı değil: PostgreSQL sunucusu yok (.ci/run onu başlatır)."
                : $"{PgDegiskeni} tanımlı değil. PostgreSQL testleri için bir sunucu başlatıp örn. " +
                  "Host=127.0.0.1;Port=5432;Database=velnozo_test;Username=velnozo;Password=velnozo verin.");
        }

        // The "N" format gives 32 hex digits with no hyphens, so the name is 42 characters of
        // letters, digits and underscores.
        var ad = "velnozo_t_" + Guid.NewGuid().ToString("N");
        // This connects with the variable's original connection string, because the new database
        // does not exist yet. The connection is closed before the test database is used.
        await using (var bag = new NpgsqlConnection(sunucu))
        {
            await bag.OpenAsync();
            await using var komut = new NpgsqlCommand($"CREATE DATABASE \"{ad}\"", bag);
            await komut.ExecuteNonQueryAsync();
        }

        // This keeps the server's host and credentials and swaps only Database for the new name.
        var hedef = new NpgsqlConnectionStringBuilder(sunucu) { Database = ad }.ConnectionString;
        var secenekler = (DbContextOptions<PosDbContext>)new DbContextOptionsBuilder<PosDbContext>()
            .PostgreSqlKullan(hedef).Options;
        // PostgreSQL also gets a temp folder, so Klasor is always a real directory and
        // DisposeAsync deletes it the same way for both providers.
        var tv = new TestVeritabani(Directory.CreateTempSubdirectory("velnozo-test-").FullName, string.Empty,
            secenekler, sunucu, ad);
        try
        {
            await tv.HazirlaAsync();
        }
        catch
        {
            // If preparation fails, the caller never receives tv. Disposing here drops the created
            // database and folder before the exception is rethrown.
            await tv.DisposeAsync();
            throw;
        }
        return tv;
    }

    private async Task HazirlaAsync()
    {
        await using var db = Ac();
        await db.VeritabaniniHazirlaAsync();
    }

    public async ValueTask DisposeAsync()
    {
        if (_pgSunucu is not null)
        {
            // This clears pooled idle connections to the test database before the drop. WITH
            // (FORCE) also ends any sessions that are still open.
            NpgsqlConnection.ClearAllPools();
            await using var bag = new NpgsqlConnection(_pgSunucu);
            await bag.OpenAsync();
            await using var komut = new NpgsqlCommand($"DROP DATABASE IF EXISTS \"{_pgVeritabani}\" WITH (FORCE)", bag);
            await komut.ExecuteNonQueryAsync();
        }
        // SQLite pooling can keep the file open. Clearing the pools first lets Directory.Delete
        // remove pos.db.
        SqliteConnection.ClearAllPools();
        // Only IOException is ignored, so a leftover file does not fail the test. Other exceptions
        // still propagate.
        try { Directory.Delete(Klasor, recursive: true); }
        catch (IOException) { }
    }

    /// <summary>
    /// A minimal factory for code that takes IDbContextFactory. Each CreateDbContext call returns a
    /// new context with the same options, and the caller must dispose it.
    /// </summary>
    private sealed class BaglamFabrikasi(DbContextOptions<PosDbContext> secenekler) : IDbContextFactory<PosDbContext>
    {
        public PosDbContext CreateDbContext() => new(secenekler);
    }
}
