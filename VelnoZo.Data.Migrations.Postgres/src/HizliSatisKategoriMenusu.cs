/*
 * Up adds two non-null settings columns to Kategoriler and creates the KategoriMenuUrunleri table,
 * which links Kategoriler rows to Urunler rows and orders them with SiraNo. The table carries the
 * same Silindi soft-delete flag and Surum concurrency token as the other entities in the model.
 * Down reverses all of Up.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261116020541_HizliSatisKategoriMenusu")]
    public partial class HizliSatisKategoriMenusu : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-null, so the default is what fills every existing Kategoriler row;
            // here each one becomes true.
            migrationBuilder.AddColumn<bool>(
                name: "HizliSatistaGoster",
                table: "Kategoriler",
                type: "boolean",
                nullable: false,
                defaultValue: true);

            // Existing rows receive "TumUrunler". The 32-character limit matches the model's
            // MenuModu property.
            migrationBuilder.AddColumn<string>(
                name: "MenuModu",
                table: "Kategoriler",
                type: "character varying(32)",
                maxLength: 32,
                nullable: false,
                defaultValue: "TumUrunler");

            migrationBuilder.CreateTable(
                name: "KategoriMenuUrunleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    KategoriId = table.Column<Guid>(type: "uuid", nullable: false),
                    UrunId = table.Column<Guid>(type: "uuid", nullable: false),
                    SiraNo = table.Column<int>(type: "integer", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_KategoriMenuUrunleri", x => x.Id);
                    // Cascade means deleting a Kategoriler row in the database also deletes its
                    // KategoriMenuUrunleri rows.
                    table.ForeignKey(
                        name: "FK_KategoriMenuUrunleri_Kategoriler_KategoriId",
                        column: x => x.KategoriId,
                        principalTable: "Kategoriler",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // This also cascades, so deleting a Urunler row removes every menu link to it,
                    // in any category.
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

            // Uniqueness applies only while Silindi is false. A second live row for the same
            // KategoriId and UrunId pair fails to insert, but a soft-deleted pair can be added
            // again.
            migrationBuilder.CreateIndex(
                name: "IX_KategoriMenuUrunleri_KategoriId_UrunId",
                table: "KategoriMenuUrunleri",
                columns: new[] { "KategoriId", "UrunId" },
                unique: true,
                filter: "NOT \"Silindi\"");

            // The composite index leads with KategoriId, so lookups by UrunId alone get their own
            // index.
            migrationBuilder.CreateIndex(
                name: "IX_KategoriMenuUrunleri_UrunId",
                table: "KategoriMenuUrunleri",
                column: "UrunId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its indexes and foreign keys.
            migrationBuilder.DropTable(
                name: "KategoriMenuUrunleri");

            // The stored values are lost; running Up again restores the defaults, not the earlier
            // values.
            migrationBuilder.DropColumn(
                name: "HizliSatistaGoster",
                table: "Kategoriler");

            migrationBuilder.DropColumn(
                name: "MenuModu",
                table: "Kategoriler");
        }
    }
}
