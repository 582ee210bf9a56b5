/*
 * Adds the supplier movement table to the SQLite schema through an EF Core migration. Up creates
 * the table with its primary key and five foreign keys (supplier, purchase document, cash
 * movement, staff, shift), then builds its indexes, which must come after the table because
 * CreateIndex names it. Down reverses this with a single drop. Amounts are stored as INTEGER
 * longs, GUIDs and timestamps as TEXT, and flags as INTEGER.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class YonetimPaneliTedarikciHareketleri : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only TedarikciId, Tur and Tutar carry movement data as required columns; the other
            // links and OdemeTuru are nullable, so a row may reference any subset of document,
            // cash movement, staff and shift. Silindi is a soft-delete flag that the unique index
            // filter below depends on.
            migrationBuilder.CreateTable(
                name: "TedarikciHareketleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    TedarikciId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Tur = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    Tutar = table.Column<long>(type: "INTEGER", nullable: false),
                    AlisBelgesiId = table.Column<Guid>(type: "TEXT", nullable: true),
                    OdemeTuru = table.Column<string>(type: "TEXT", maxLength: 32, nullable: true),
                    KasaHareketiId = table.Column<Guid>(type: "TEXT", nullable: true),
                    PersonelId = table.Column<Guid>(type: "TEXT", nullable: true),
                    VardiyaId = table.Column<Guid>(type: "TEXT", nullable: true),
                    Aciklama = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TedarikciHareketleri", x => x.Id);
                    // None of these foreign keys passes onDelete, so the builder's default action
                    // applies and no movement row is removed when its referenced row is deleted.
                    table.ForeignKey(
                        name: "FK_TedarikciHareketleri_AlisBelgeleri_AlisBelgesiId",
                        column: x => x.AlisBelgesiId,
                        principalTable: "AlisBelgeleri",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_TedarikciHareketleri_KasaHareketleri_KasaHareketiId",
                        column: x => x.KasaHareketiId,
                        principalTable: "KasaHareketleri",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_TedarikciHareketleri_Personeller_PersonelId",
                        column: x => x.PersonelId,
                        principalTable: "Personeller",
                        principalColumn: "Id");
                    // This is the only link whose column is non-nullable, so every movement must
                    // point at an existing supplier row.
                    table.ForeignKey(
                        name: "FK_TedarikciHareketleri_Tedarikciler_TedarikciId",
                        column: x => x.TedarikciId,
                        principalTable: "Tedarikciler",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_TedarikciHareketleri_Vardiyalar_VardiyaId",
                        column: x => x.VardiyaId,
                        principalTable: "Vardiyalar",
                        principalColumn: "Id");
                });

            // Allows at most one live movement per purchase document. Null document ids and
            // soft-deleted rows fall outside the filter. Two payments with no document, or a
            // deleted row and a live row for the same document, can therefore coexist. A second
            // live row for the same document fails the insert.
            migrationBuilder.CreateIndex(
                name: "IX_TedarikciHareketleri_AlisBelgesiId",
                table: "TedarikciHareketleri",
                column: "AlisBelgesiId",
                unique: true,
                filter: "\"AlisBelgesiId\" IS NOT NULL AND NOT \"Silindi\"");

            migrationBuilder.CreateIndex(
                name: "IX_TedarikciHareketleri_GuncellemeZamani",
                table: "TedarikciHareketleri",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_TedarikciHareketleri_KasaHareketiId",
                table: "TedarikciHareketleri",
                column: "KasaHareketiId");

            migrationBuilder.CreateIndex(
                name: "IX_TedarikciHareketleri_PersonelId",
                table: "TedarikciHareketleri",
                column: "PersonelId");

            // TedarikciId is the leading column, so this index also serves lookups by supplier
            // alone, which is why no single-column TedarikciId index is created.
            migrationBuilder.CreateIndex(
                name: "IX_TedarikciHareketleri_TedarikciId_OlusturmaZamani",
                table: "TedarikciHareketleri",
                columns: new[] { "TedarikciId", "OlusturmaZamani" });

            migrationBuilder.CreateIndex(
                name: "IX_TedarikciHareketleri_VardiyaId",
                table: "TedarikciHareketleri",
                column: "VardiyaId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its indexes and foreign keys. The referenced tables
            // are left untouched.
            migrationBuilder.DropTable(
                name: "TedarikciHareketleri");
        }
    }
}
