/*
 * Applies a schema change for SQLite through Entity Framework Core: Up creates the YazdirmaIsleri
 * table with a Guid key and two indexes, and Down drops that table to undo it.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261120104411_YazdirmaKuyrugu")]
    public partial class YazdirmaKuyrugu : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Guid and DateTime columns are stored as TEXT and bool columns as INTEGER. SQLite
            // does not enforce the maxLength values, so they only describe the model. Hedef,
            // SonHata, BasilmaZamani and SonDenemeZamani are the only columns allowed to be null.
            migrationBuilder.CreateTable(
                name: "YazdirmaIsleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Deneme = table.Column<int>(type: "INTEGER", nullable: false),
                    Baslik = table.Column<string>(type: "TEXT", maxLength: 120, nullable: false),
                    Hedef = table.Column<string>(type: "TEXT", maxLength: 40, nullable: true),
                    Tur = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    Durum = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    Yuk = table.Column<string>(type: "TEXT", nullable: false),
                    SonHata = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    BasilmaZamani = table.Column<DateTime>(type: "TEXT", nullable: true),
                    SonDenemeZamani = table.Column<DateTime>(type: "TEXT", nullable: true),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    YedekKullanildi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // Id is the only key column, so each row must carry a distinct Guid.
                    table.PrimaryKey("PK_YazdirmaIsleri", x => x.Id);
                });

            // Rows are ordered by Durum first and OlusturmaZamani second, so lookups on Durum
            // alone, or on Durum with a time range, can use this index, while a filter on
            // OlusturmaZamani alone does not match its leading column.
            migrationBuilder.CreateIndex(
                name: "IX_YazdirmaIsleri_Durum_OlusturmaZamani",
                table: "YazdirmaIsleri",
                columns: new[] { "Durum", "OlusturmaZamani" });

            // Both indexes must come after CreateTable, since they refer to its columns.
            migrationBuilder.CreateIndex(
                name: "IX_YazdirmaIsleri_GuncellemeZamani",
                table: "YazdirmaIsleri",
                column: "GuncellemeZamani");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its rows and both indexes, so no separate DropIndex
            // calls are needed.
            migrationBuilder.DropTable(
                name: "YazdirmaIsleri");
        }
    }
}
