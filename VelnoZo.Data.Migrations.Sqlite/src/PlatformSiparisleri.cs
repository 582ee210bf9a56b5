/*
 * Creates the SQLite table PlatformSiparisleri and its indexes when this EF Core migration is
 * applied. Up builds the table first and then adds three indexes on it, since each index names
 * columns the table must already have.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20261120150132_PlatformSiparisleri")]
    /// <inheritdoc />
    public partial class PlatformSiparisleri : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Guid and DateTime columns are stored as TEXT, while bool and long columns are stored
            // as INTEGER. SQLite does not enforce the maxLength values on TEXT columns.
            // KalemlerJson is required and has no length limit.
            migrationBuilder.CreateTable(
                name: "PlatformSiparisleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Platform = table.Column<string>(type: "TEXT", maxLength: 60, nullable: false),
                    DisSiparisNo = table.Column<string>(type: "TEXT", maxLength: 80, nullable: false),
                    Durum = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    Adres = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    MusteriAdi = table.Column<string>(type: "TEXT", maxLength: 120, nullable: true),
                    KalemlerJson = table.Column<string>(type: "TEXT", nullable: false),
                    Toplam = table.Column<long>(type: "INTEGER", nullable: false),
                    Not = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    GelisZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    KararZamani = table.Column<DateTime>(type: "TEXT", nullable: true),
                    RedSebebi = table.Column<string>(type: "TEXT", maxLength: 200, nullable: true),
                    AdisyonId = table.Column<Guid>(type: "TEXT", nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // The key covers Id alone, so nothing else in the row identifies it to the
                    // database.
                    table.PrimaryKey("PK_PlatformSiparisleri", x => x.Id);
                });

            // Durum is the leading column, so queries that filter on Durum and then filter or sort
            // by GelisZamani can use this index. A query on GelisZamani alone cannot seek through
            // it.
            migrationBuilder.CreateIndex(
                name: "IX_PlatformSiparisleri_Durum_GelisZamani",
                table: "PlatformSiparisleri",
                columns: new[] { "Durum", "GelisZamani" });

            // A single-column index on GuncellemeZamani serves lookups and range scans on update
            // time.
            migrationBuilder.CreateIndex(
                name: "IX_PlatformSiparisleri_GuncellemeZamani",
                table: "PlatformSiparisleri",
                column: "GuncellemeZamani");

            // Each DisSiparisNo must be unique per Platform, but the same number may appear under
            // two different platforms. The index has no filter, so rows with Silindi set still
            // block a duplicate pair.
            migrationBuilder.CreateIndex(
                name: "IX_PlatformSiparisleri_Platform_DisSiparisNo",
                table: "PlatformSiparisleri",
                columns: new[] { "Platform", "DisSiparisNo" },
                unique: true);
        }
    }
}
