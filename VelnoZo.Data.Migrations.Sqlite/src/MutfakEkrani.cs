/*
 * An Entity Framework Core migration for SQLite whose Up step creates a ticket table and a
 * line-item table whose items each point to one ticket, then adds lookup indexes to both. The
 * SQLite provider stores Guid and DateTime columns as TEXT and bool columns as INTEGER, as the
 * column types here show. Both tables carry the same trailing set of timestamp, Silindi and Surum
 * columns.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20261130132014_MutfakEkrani")]
    /// <inheritdoc />
    public partial class MutfakEkrani : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // SQLite does not enforce the maxLength values given here, so a longer string is
            // stored as given. The limits are still recorded in the migration's column
            // definitions.
            migrationBuilder.CreateTable(
                name: "MutfakFisleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Baslik = table.Column<string>(type: "TEXT", maxLength: 120, nullable: false),
                    Bolum = table.Column<string>(type: "TEXT", maxLength: 40, nullable: true),
                    Kanal = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    AdisyonId = table.Column<Guid>(type: "TEXT", nullable: true),
                    PersonelAdi = table.Column<string>(type: "TEXT", maxLength: 100, nullable: true),
                    SiparisNotu = table.Column<string>(type: "TEXT", maxLength: 300, nullable: true),
                    Durum = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    GelisZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    HazirZamani = table.Column<DateTime>(type: "TEXT", nullable: true),
                    KasaId = table.Column<Guid>(type: "TEXT", nullable: true),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // Id is a Guid stored as TEXT, so key comparisons and uniqueness work on its
                    // text form.
                    table.PrimaryKey("PK_MutfakFisleri", x => x.Id);
                });

            // The line-item table is created after the ticket table because its foreign key names
            // MutfakFisleri as the principal table. MutfakFisiId is non-nullable, so every item
            // must reference a ticket.
            migrationBuilder.CreateTable(
                name: "MutfakFisiKalemleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    MutfakFisiId = table.Column<Guid>(type: "TEXT", nullable: false),
                    UrunAdi = table.Column<string>(type: "TEXT", maxLength: 200, nullable: false),
                    Miktar = table.Column<long>(type: "INTEGER", nullable: false),
                    Hazir = table.Column<bool>(type: "INTEGER", nullable: false),
                    Kurs = table.Column<string>(type: "TEXT", maxLength: 40, nullable: true),
                    Not = table.Column<string>(type: "TEXT", maxLength: 200, nullable: true),
                    Ozellikler = table.Column<string>(type: "TEXT", maxLength: 1000, nullable: true),
                    SiraNo = table.Column<int>(type: "INTEGER", nullable: false),
                    OndalikliMi = table.Column<bool>(type: "INTEGER", nullable: false),
                    HazirZamani = table.Column<DateTime>(type: "TEXT", nullable: true),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MutfakFisiKalemleri", x => x.Id);
                    // Physically deleting a ticket deletes its line items; setting Silindi only
                    // marks rows and cascades nothing.
                    table.ForeignKey(
                        name: "FK_MutfakFisiKalemleri_MutfakFisleri_MutfakFisiId",
                        column: x => x.MutfakFisiId,
                        principalTable: "MutfakFisleri",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Indexes the item table's GuncellemeZamani so queries that filter or sort items by
            // this timestamp avoid a full table scan.
            migrationBuilder.CreateIndex(
                name: "IX_MutfakFisiKalemleri_GuncellemeZamani",
                table: "MutfakFisiKalemleri",
                column: "GuncellemeZamani");

            // SQLite does not index foreign-key columns by itself. Without this index, reading a
            // ticket's items would scan the whole table, and so would the cascade delete when a
            // ticket row is removed.
            migrationBuilder.CreateIndex(
                name: "IX_MutfakFisiKalemleri_MutfakFisiId",
                table: "MutfakFisiKalemleri",
                column: "MutfakFisiId");

            // AdisyonId has no foreign key in this migration. The index speeds lookups by that
            // value, but nothing here checks that the value exists anywhere.
            migrationBuilder.CreateIndex(
                name: "IX_MutfakFisleri_AdisyonId",
                table: "MutfakFisleri",
                column: "AdisyonId");

            // The composite index serves queries that filter on Durum, or on Durum plus a range or
            // ordering of GelisZamani. It does not help queries on GelisZamani alone, because
            // Durum is the leading column.
            migrationBuilder.CreateIndex(
                name: "IX_MutfakFisleri_Durum_GelisZamani",
                table: "MutfakFisleri",
                columns: new[] { "Durum", "GelisZamani" });

            // Indexes the ticket table's GuncellemeZamani, matching the index created on the item
            // table's column of the same name.
            migrationBuilder.CreateIndex(
                name: "IX_MutfakFisleri_GuncellemeZamani",
                table: "MutfakFisleri",
                column: "GuncellemeZamani");
        }
    }
}
