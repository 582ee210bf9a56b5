/*
 * Builds a PosDbContext for EF Core design-time tools, configuring it for PostgreSQL through
 * PosDbSecenekleri with a connection string read from the environment or a local default.
 */
using VelnoZo.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace VelnoZo.Data.Migrations.Postgres;

/// <summary>
/// design-time için PosDbContext üretir; migration'lar yalnızca PostgreSQL hedefinde üretilir.
/// </summary>
public sealed class PostgresTasarimFabrikasi : IDesignTimeDbContextFactory<PosDbContext>
{
    private const string VarsayilanBaglanti =
        "Host=localhost;Port=5432;Database=velnozo;Username=postgres;Password=postgres";

    public PosDbContext CreateDbContext(string[] args)
    {
        // The default applies only when the variable is unset, because ?? tests for null; a
        // variable set to an empty string is passed on as is.
        var baglanti = System.Environment.GetEnvironmentVariable("VELNOZO_PG_BAGLANTI") ?? VarsayilanBaglanti;
        var secenek = new DbContextOptionsBuilder<PosDbContext>();
        PosDbSecenekleri.PostgreSqlKullan(secenek, baglanti);
        return new PosDbContext(secenek.Options, null);
    }
}
