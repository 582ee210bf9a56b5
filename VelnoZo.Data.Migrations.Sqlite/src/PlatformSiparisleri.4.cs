/*
 * Adds the PlatformSiparisleri table to the SQLite schema when the migration is applied, and
 * removes it when the migration is rolled back. Up first creates the table with its primary key
 * and two foreign keys. It then builds three indexes, which must come after the table exists. Down
 * drops the table, and its indexes and keys go with it. The attributes bind the migration to
 * PosDbContext and give the identifier EF Core uses to order and record applied migrations.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261120150132_PlatformSiparisleri")]
    public partial class PlatformSiparisleri : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The amount and rate columns are decimal in the model but stored as TEXT, because
            // SQLite has no decimal type. DateTime values are also kept as TEXT. SQLite does not
            // enforce the declared precision, scale or maxLength on these columns. Id carries the
            // SQLite AUTOINCREMENT annotation, so the database assigns increasing keys to new
            // rows.
            migrationBuilder.CreateTable(
                name: "PlatformSiparisleri",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SubeId = table.Column<int>(type: "INTEGER", nullable: false),
                    PlatformTuru = table.Column<int>(type: "INTEGER", nullable: false),
                    HarRefNo = table.Column<string>(type: "TEXT", maxLength: 32, nullable: true),
                    MusteriAdi = table.Column<string>(type: "TEXT", maxLength: 100, nullable: true),
                    MusteriTelefon = table.Column<string>(type: "TEXT", maxLength: 20, nullable: true),
                    TeslimatAdresi = table.Column<string>(type: "TEXT", maxLength: 250, nullable: true),
                    SubelerarasiFirmaId = table.Column<int>(type: "INTEGER", nullable: false),
                    ToplamTutar = table.Column<decimal>(type: "TEXT", precision: 18, scale: 2, nullable: false),
                    IndirimTutari = table.Column<decimal>(type: "TEXT", precision: 18, scale: 2, nullable: false),
                    NetTutar = table.Column<decimal>(type: "TEXT", precision: 18, scale: 2, nullable: false),
                    KomisyonYuzde = table.Column<decimal>(type: "TEXT", precision: 5, scale: 2, nullable: false),
                    KomisyonTutar = table.Column<decimal>(type: "TEXT", precision: 18, scale: 2, nullable: false),
                    Durum = table.Column<int>(type: "INTEGER", nullable: false),
                    OlusturmaTarihi = table.Column<DateTime>(type: "TEXT", nullable: false),
                    GuncellemeTarihi = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PlatformSiparisleri", x => x.Id);
                    // SubeId is non-nullable, so every row must reference an existing M_Sube row.
                    // Restrict makes deleting an M_Sube row fail while rows here still point to
                    // it.
                    table.ForeignKey(
                        name: "FK_PlatformSiparisleri_M_Sube_SubeId",
                        column: x => x.SubeId,
                        principalTable: "M_Sube",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // This key works like the one above. SubelerarasiFirmaId is also required, and
                    // a referenced T_Sube_OzelHesaplar row cannot be deleted while rows here still
                    // point to it.
                    table.ForeignKey(
                        name: "FK_PlatformSiparisleri_T_Sube_OzelHesaplar_SubelerarasiFirmaId",
                        column: x => x.SubelerarasiFirmaId,
                        principalTable: "T_Sube_OzelHesaplar",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Indexing the foreign key columns speeds up joins, as well as the reference checks
            // that run when a principal row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_PlatformSiparisleri_SubeId",
                table: "PlatformSiparisleri",
                column: "SubeId");

            migrationBuilder.CreateIndex(
                name: "IX_PlatformSiparisleri_SubelerarasiFirmaId",
                table: "PlatformSiparisleri",
                column: "SubelerarasiFirmaId");

            // This index is non-unique, so a given SubeId, PlatformTuru and HarRefNo combination
            // may appear in several rows. Queries that filter on SubeId, or on SubeId and
            // PlatformTuru, can use its leading columns.
            migrationBuilder.CreateIndex(
                name: "IX_PlatformSiparisleri_SubeId_PlatformTuru_HarRefNo",
                table: "PlatformSiparisleri",
                columns: new[] { "SubeId", "PlatformTuru", "HarRefNo" });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also deletes every row stored in it, and those rows are not
            // restored by applying Up again.
            migrationBuilder.DropTable(
                name: "PlatformSiparisleri");
        }
    }
}
