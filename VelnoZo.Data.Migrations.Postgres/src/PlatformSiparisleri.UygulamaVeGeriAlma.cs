/*
 * Adds the PlatformSiparisleri table for orders that arrive from outside platforms. Up creates the
 * table and three indexes, and Down drops the table again. The PlatformSiparisi entry in
 * BuildTargetModel in the same partial class describes the same columns and indexes. There, Surum
 * is marked as a concurrency token.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    public partial class PlatformSiparisleri : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // AdisyonId is a plain nullable uuid with no foreign key, so nothing in the database
            // checks it against Adisyonlar. KalemlerJson is unbounded text. Toplam is a bigint,
            // like the other money columns.
            migrationBuilder.CreateTable(
                name: "PlatformSiparisleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Platform = table.Column<string>(type: "character varying(60)", maxLength: 60, nullable: false),
                    DisSiparisNo = table.Column<string>(type: "character varying(80)", maxLength: 80, nullable: false),
                    Durum = table.Column<string>(type: "character varying(32)", maxLength: 32, nullable: false),
                    MusteriAdi = table.Column<string>(type: "character varying(120)", maxLength: 120, nullable: true),
                    Adres = table.Column<string>(type: "character varying(500)", maxLength: 500, nullable: true),
                    Not = table.Column<string>(type: "character varying(500)", maxLength: 500, nullable: true),
                    KalemlerJson = table.Column<string>(type: "text", nullable: false),
                    Toplam = table.Column<long>(type: "bigint", nullable: false),
                    GelisZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    KararZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: true),
                    RedSebebi = table.Column<string>(type: "character varying(200)", maxLength: 200, nullable: true),
                    AdisyonId = table.Column<Guid>(type: "uuid", nullable: true),
                    Surum = table.Column<long>(type: "bigint", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false)
                },
                constraints: table =>
                {
                    // No default is declared for Id, so every insert must supply its own uuid.
                    table.PrimaryKey("PK_PlatformSiparisleri", x => x.Id);
                });

            // The column order (Durum, GelisZamani) lets one index serve queries that filter on
            // Durum and then range or sort on GelisZamani.
            migrationBuilder.CreateIndex(
                name: "IX_PlatformSiparisleri_Durum_GelisZamani",
                table: "PlatformSiparisleri",
                columns: new[] { "Durum", "GelisZamani" });

            migrationBuilder.CreateIndex(
                name: "IX_PlatformSiparisleri_GuncellemeZamani",
                table: "PlatformSiparisleri",
                column: "GuncellemeZamani");

            // Unlike most unique indexes in this model, this one has no NOT "Silindi" filter. A
            // soft-deleted row still blocks a new row with the same Platform and DisSiparisNo, and
            // inserting one fails with a unique violation.
            migrationBuilder.CreateIndex(
                name: "IX_PlatformSiparisleri_Platform_DisSiparisNo",
                table: "PlatformSiparisleri",
                columns: new[] { "Platform", "DisSiparisNo" },
                unique: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its indexes and every stored platform order.
            migrationBuilder.DropTable(
                name: "PlatformSiparisleri");
        }
    }
}
