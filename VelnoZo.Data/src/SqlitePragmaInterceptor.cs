using System.Data.Common;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace VelnoZo.Data;

/// <summary>
/// Her SQLite bağlantısı açıldığında pragma'ları uygular:
///  • busy_timeout 5 sn — aynı .db dosyasını paylaşan süreçlerde SQLITE_BUSY'ı yumuşatır,
///  • synchronous=NORMAL — WAL ile daha hızlı fsync ritmi,
///  • WAL günlük kipi — önce kip sorgulanır, zaten wal ise yeniden yazılmaz.
/// Salt-okunur bağlantıda WAL komutu yazma hatası verir; bu yüzden o durumda atlanır.
/// </summary>
internal sealed class SqlitePragmaInterceptor : DbConnectionInterceptor
{
    private const string BaglantiAyarlari = "PRAGMA busy_timeout=5000; PRAGMA synchronous=NORMAL;";
    private const string GunlukKipiSorgusu = "PRAGMA journal_mode;";
    private const string WalKomutu = "PRAGMA journal_mode=WAL;";

    public override void ConnectionOpened(DbConnection connection, ConnectionEndEventData eventData)
    {
        // Runs on every open, including read-only ones, because busy_timeout and synchronous are
        // per-connection settings and neither needs write access.
        Calistir(connection, BaglantiAyarlari);
        // Stop here for Mode=ReadOnly connections, since switching the journal mode is a write and
        // would fail there.
        if (SaltOkunurMu(connection)) return;
        using var komut = connection.CreateCommand();
        komut.CommandText = GunlukKipiSorgusu;
        // Asks for the current mode first so WAL is only set when the file is not already in WAL;
        // journal_mode is a property of the database file, so one switch covers every later
        // connection.
        if (!WalMi(komut.ExecuteScalar())) Calistir(connection, WalKomutu);
    }

    public override async Task ConnectionOpenedAsync(
        DbConnection connection, ConnectionEndEventData eventData,
        CancellationToken cancellationToken = default)
    {
        await CalistirAsync(connection, BaglantiAyarlari, cancellationToken);
        if (SaltOkunurMu(connection)) return;
        await using var sorgu = connection.CreateCommand();
        sorgu.CommandText = GunlukKipiSorgusu;
        if (!WalMi(await sorgu.ExecuteScalarAsync(cancellationToken)))
            await CalistirAsync(connection, WalKomutu, cancellationToken);
    }

    /// <summary>Bağlantı dizesi Mode=ReadOnly mi? (Salt-okunur bağlantıya yazma pragması çöker.)</summary>
    internal static bool SaltOkunurMu(DbConnection connection)
    {
        try
        {
            // Only the connection string is read, so a file opened read-only by other means is not
            // detected here.
            return new SqliteConnectionStringBuilder(connection.ConnectionString).Mode
                   == SqliteOpenMode.ReadOnly;
        }
        catch (ArgumentException)
        {
            return false; // dize ayrıştırılamadıysa sürücü hatayı kendisi verir
        }
    }

    private static bool WalMi(object? kip) =>
        string.Equals(kip as string, "wal", StringComparison.OrdinalIgnoreCase);

    private static void Calistir(DbConnection connection, string sql)
    {
        using var komut = connection.CreateCommand();
        komut.CommandText = sql;
        komut.ExecuteNonQuery();
    }

    private static async Task CalistirAsync(
        DbConnection connection, string sql, CancellationToken ct)
    {
        await using var komut = connection.CreateCommand();
        komut.CommandText = sql;
        await komut.ExecuteNonQueryAsync(ct);
    }
}
