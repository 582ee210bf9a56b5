/*
 * Gives EF Core design-time tools a PosDbContext whose options PosDbSecenekleri.SqliteKullan
 * builds from a database path.
 */
using VelnoZo.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace VelnoZo.Data.Migrations.Sqlite;

public sealed class SqliteTasarimFabrikasi : IDesignTimeDbContextFactory<PosDbContext>
{
    public PosDbContext CreateDbContext(string[] args)
    {
        // Only an unset variable falls back to the default file name; an empty value is passed
        // through unchanged.
        var yol = Environment.GetEnvironmentVariable("VELNOZO_SQLITE_YOLU") ?? "velnozo-tasarim.db";
        var secenek = new DbContextOptionsBuilder<PosDbContext>();
        PosDbSecenekleri.SqliteKullan(secenek, yol);
        return new PosDbContext(secenek.Options);
    }
}
