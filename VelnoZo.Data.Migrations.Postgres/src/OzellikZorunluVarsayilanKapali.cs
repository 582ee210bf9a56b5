/*
 * Sets "OzellikZorunluMu" to false on every "Urunler" row where it is true, as a raw PostgreSQL
 * statement. Down is empty, so rolling back leaves those rows false.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261120200035_OzellikZorunluVarsayilanKapali")]
    public partial class OzellikZorunluVarsayilanKapali : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The WHERE clause leaves rows that are already false untouched, so their
            // "GuncellemeZamani" keeps its old value. PostgreSQL's now() gives every updated row
            // the same transaction start time.
            migrationBuilder.Sql(
                """
                UPDATE "Urunler" SET "OzellikZorunluMu" = FALSE, "GuncellemeZamani" = now() WHERE "OzellikZorunluMu";
                """);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
