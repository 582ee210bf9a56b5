/*
 * Adds per-category menu settings and a category-to-product menu table for SQLite, and removes
 * them again on rollback. Up adds two required columns to Kategoriler, giving existing rows
 * default values, then creates KategoriMenuUrunleri with its keys and indexes. Down drops the new
 * table before removing the columns.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class HizliSatisKategoriMenusu : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing category rows receive true, stored as INTEGER because SQLite has no boolean
            // type.
            migrationBuilder.AddColumn<bool>(
                name: "HizliSatistaGoster",
                table: "Kategoriler",
                type: "INTEGER",
                nullable: false,
                defaultValue: true);

            // Existing rows receive "TumUrunler". Values are limited to 32 characters in the
            // model.
            migrationBuilder.AddColumn<string>(
                name: "MenuModu",
                table: "Kategoriler",
                type: "TEXT",
                maxLength: 32,
                nullable: false,
                defaultValue: "TumUrunler");

            // Each row places one product in one category's menu at position SiraNo. The
            // timestamp, Silindi flag and Surum columns travel with the row.
            migrationBuilder.CreateTable(
                name: "KategoriMenuUrunleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    KategoriId = table.Column<Guid>(type: "TEXT", nullable: false),
                    UrunId = table.Column<Guid>(type: "TEXT", nullable: false),
                    SiraNo = table.Column<int>(type: "INTEGER", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_KategoriMenuUrunleri", x => x.Id);
                    // Deleting a category also deletes its menu rows.
                    table.ForeignKey(
                        name: "FK_KategoriMenuUrunleri_Kategoriler_KategoriId",
                        column: x => x.KategoriId,
                        principalTable: "Kategoriler",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting a product also deletes the menu rows that refer to it.
                    table.ForeignKey(
                        name: "FK_KategoriMenuUrunleri_Urunler_UrunId",
                        column: x => x.UrunId,
                        principalTable: "Urunler",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateIndex(
                name: "IX_KategoriMenuUrunleri_GuncellemeZamani",
                table: "KategoriMenuUrunleri",
                column: "GuncellemeZamani");

            // Uniqueness applies only to rows where Silindi is false. A pair may have one live row
            // plus any number of soft-deleted rows, but a second live row for the same pair is
            // rejected.
            migrationBuilder.CreateIndex(
                name: "IX_KategoriMenuUrunleri_KategoriId_UrunId",
                table: "KategoriMenuUrunleri",
                columns: new[] { "KategoriId", "UrunId" },
                unique: true,
                filter: "NOT \"Silindi\"");

            migrationBuilder.CreateIndex(
                name: "IX_KategoriMenuUrunleri_UrunId",
                table: "KategoriMenuUrunleri",
                column: "UrunId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The table that references Kategoriler goes first, reversing Up's order.
            migrationBuilder.DropTable(
                name: "KategoriMenuUrunleri");

            migrationBuilder.DropColumn(
                name: "HizliSatistaGoster",
                table: "Kategoriler");

            migrationBuilder.DropColumn(
                name: "MenuModu",
                table: "Kategoriler");
        }
    }
}
