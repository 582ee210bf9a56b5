/*
 * Entity Framework Core migration for the SQLite provider, bound to PosDbContext by its attributes
 * and run in timestamp order. Up extends the existing customer table and creates a point-movement
 * table linked to it by foreign key, then indexes that table. Down undoes the same changes in
 * reverse order.
 */
using System;
using VelnoZo.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <summary>
    /// Sadakat puanı ve müşteri notu. Musteriler'e <c>Puan</c> ve <c>Notlar</c> eklenir; <c>PuanHareketleri</c> yeni tablodur.
    /// </summary>
    [DbContext(typeof(PosDbContext))]
    [Migration("20261120095646_SadakatPuani")]
    public partial class SadakatPuani : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<string>(
                name: "Notlar",
                table: "Musteriler",
                type: "TEXT",
                maxLength: 500,
                nullable: true);

            // A NOT NULL column added to a table that already has rows needs a default, so every
            // existing customer starts at 0; SQLite rejects the column without one.
            migrationBuilder.AddColumn<long>(
                name: "Puan",
                table: "Musteriler",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            // The SQLite provider stores Guid and DateTime values as TEXT and bool and long as
            // INTEGER. Only MusteriId gets a foreign key, so the database does not check SatisId
            // or PersonelId against any table.
            migrationBuilder.CreateTable(
                name: "PuanHareketleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    MusteriId = table.Column<Guid>(type: "TEXT", nullable: false),
                    SatisId = table.Column<Guid>(type: "TEXT", nullable: true),
                    Tur = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    Puan = table.Column<long>(type: "INTEGER", nullable: false),
                    Zaman = table.Column<DateTime>(type: "TEXT", nullable: false),
                    PersonelId = table.Column<Guid>(type: "TEXT", nullable: true),
                    Aciklama = table.Column<string>(type: "TEXT", maxLength: 200, nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PuanHareketleri", x => x.Id);
                    // Restrict makes the database refuse to delete a customer who still has rows
                    // here, rather than deleting those rows too.
                    table.ForeignKey(
                        name: "FK_PuanHareketleri_Musteriler_MusteriId",
                        column: x => x.MusteriId,
                        principalTable: "Musteriler",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateIndex(
                name: "IX_PuanHareketleri_GuncellemeZamani",
                table: "PuanHareketleri",
                column: "GuncellemeZamani");

            // MusteriId comes first, so this index serves lookups of one customer's rows ordered
            // or ranged by Zaman, as well as lookups by MusteriId alone.
            migrationBuilder.CreateIndex(
                name: "IX_PuanHareketleri_MusteriId_Zaman",
                table: "PuanHareketleri",
                columns: new[] { "MusteriId", "Zaman" });

            migrationBuilder.CreateIndex(
                name: "IX_PuanHareketleri_SatisId",
                table: "PuanHareketleri",
                column: "SatisId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The table is dropped first, reversing the order in Up, so its foreign key to
            // Musteriler is gone before that table changes.
            migrationBuilder.DropTable(
                name: "PuanHareketleri");

            migrationBuilder.DropColumn(
                name: "Notlar",
                table: "Musteriler");

            migrationBuilder.DropColumn(
                name: "Puan",
                table: "Musteriler");
        }
    }
}
