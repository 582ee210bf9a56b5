/*
 * An Entity Framework Core migration for SQLite that adds two non-null integer columns to
 * UrunOzellikleri and creates a UrunOzellikGruplari table tied to Urunler. Down undoes Up by
 * dropping the new table and then the two columns.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261130131337_OzellikGrubuVePorsiyon")]
    public partial class OzellikGrubuVePorsiyon : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // SQLite stores bool as INTEGER, so rows that already exist get 0 (false) in this
            // non-null column.
            migrationBuilder.AddColumn<bool>(
                name: "Malzemesiz",
                table: "UrunOzellikleri",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            // Rows that already exist get 0 here.
            migrationBuilder.AddColumn<int>(
                name: "PorsiyonKatsayisi",
                table: "UrunOzellikleri",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0);

            // Guid and DateTime values go into TEXT columns, and bool and long values go into
            // INTEGER columns, which matches the columns added above.
            migrationBuilder.CreateTable(
                name: "UrunOzellikGruplari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    UrunId = table.Column<Guid>(type: "TEXT", nullable: false),
                    GrupAdi = table.Column<string>(type: "TEXT", maxLength: 60, nullable: false),
                    EnAz = table.Column<int>(type: "INTEGER", nullable: false),
                    EnCok = table.Column<int>(type: "INTEGER", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UrunOzellikGruplari", x => x.Id);
                    // Because of the cascade, deleting a row in Urunler also deletes every group
                    // row whose UrunId points to it.
                    table.ForeignKey(
                        name: "FK_UrunOzellikGruplari_Urunler_UrunId",
                        column: x => x.UrunId,
                        principalTable: "Urunler",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // This single-column index lets lookups and ordering on GuncellemeZamani use an index
            // instead of a table scan.
            migrationBuilder.CreateIndex(
                name: "IX_UrunOzellikGruplari_GuncellemeZamani",
                table: "UrunOzellikGruplari",
                column: "GuncellemeZamani");

            // The filter limits uniqueness to rows whose Silindi is false. Two rows with the same
            // UrunId and GrupAdi may exist when one has Silindi = 1, but a second row with Silindi
            // = 0 is rejected.
            migrationBuilder.CreateIndex(
                name: "IX_UrunOzellikGruplari_UrunId_GrupAdi",
                table: "UrunOzellikGruplari",
                columns: new[] { "UrunId", "GrupAdi" },
                unique: true,
                filter: "NOT \"Silindi\"");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its indexes and its foreign key.
            migrationBuilder.DropTable(
                name: "UrunOzellikGruplari");

            migrationBuilder.DropColumn(
                name: "Malzemesiz",
                table: "UrunOzellikleri");

            migrationBuilder.DropColumn(
                name: "PorsiyonKatsayisi",
                table: "UrunOzellikleri");
        }
    }
}
