/*
 * Creates two PostgreSQL tables through EF Core: MutfakFisleri, and MutfakFisiKalemleri, whose
 * rows each point at one MutfakFisleri row through MutfakFisiId. Both tables end with the same
 * columns: OlusturmaZamani, GuncellemeZamani, Silindi and Surum. Up builds the parent table first,
 * then the child with its foreign key, then the indexes, because the key and the indexes need
 * their tables to exist. The attributes bind the migration to PosDbContext and give the id that EF
 * Core records once it has been applied.
 */
using System;
using VelnoZo.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261130132019_MutfakEkrani")]
    public partial class MutfakEkrani : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A ticket has no foreign key to a bill or till here; AdisyonId and KasaId are plain
            // columns, so they can hold ids with no matching row.
            migrationBuilder.CreateTable(
                name: "MutfakFisleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Baslik = table.Column<string>(type: "character varying(120)", maxLength: 120, nullable: false),
                    Bolum = table.Column<string>(type: "character varying(40)", maxLength: 40, nullable: true),
                    Kanal = table.Column<string>(type: "character varying(32)", maxLength: 32, nullable: false),
                    AdisyonId = table.Column<Guid>(type: "uuid", nullable: true),
                    Durum = table.Column<string>(type: "character varying(32)", maxLength: 32, nullable: false),
                    PersonelAdi = table.Column<string>(type: "character varying(100)", maxLength: 100, nullable: true),
                    SiparisNotu = table.Column<string>(type: "character varying(300)", maxLength: 300, nullable: true),
                    GelisZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    HazirZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: true),
                    KasaId = table.Column<Guid>(type: "uuid", nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    // Id has no default value in its definition, so every insert must supply its
                    // own Guid.
                    table.PrimaryKey("PK_MutfakFisleri", x => x.Id);
                });

            // This must run after MutfakFisleri is created, because its foreign key refers to that
            // table's primary key, which would not yet exist in the reverse order.
            migrationBuilder.CreateTable(
                name: "MutfakFisiKalemleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    MutfakFisiId = table.Column<Guid>(type: "uuid", nullable: false),
                    Kurs = table.Column<string>(type: "character varying(40)", maxLength: 40, nullable: true),
                    Miktar = table.Column<long>(type: "bigint", nullable: false),
                    Hazir = table.Column<bool>(type: "boolean", nullable: false),
                    Not = table.Column<string>(type: "character varying(200)", maxLength: 200, nullable: true),
                    Ozellikler = table.Column<string>(type: "character varying(1000)", maxLength: 1000, nullable: true),
                    UrunAdi = table.Column<string>(type: "character varying(200)", maxLength: 200, nullable: false),
                    SiraNo = table.Column<int>(type: "integer", nullable: false),
                    OndalikliMi = table.Column<bool>(type: "boolean", nullable: false),
                    HazirZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MutfakFisiKalemleri", x => x.Id);
                    // MutfakFisiId is not nullable, so every item row must refer to an existing
                    // MutfakFisleri row. With Cascade, a hard delete of a ticket removes its items
                    // too. Setting Silindi is only an update, so it leaves the items in place.
                    table.ForeignKey(
                        name: "FK_MutfakFisiKalemleri_MutfakFisleri_MutfakFisiId",
                        column: x => x.MutfakFisiId,
                        principalTable: "MutfakFisleri",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // A plain, non-unique B-tree index lets filters or ordering on GuncellemeZamani avoid
            // a full table scan.
            migrationBuilder.CreateIndex(
                name: "IX_MutfakFisiKalemleri_GuncellemeZamani",
                table: "MutfakFisiKalemleri",
                column: "GuncellemeZamani");

            // PostgreSQL does not index the referencing side of a foreign key by itself. This
            // index serves item lookups by ticket and the row search that the cascade does when a
            // ticket is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_MutfakFisiKalemleri_MutfakFisiId",
                table: "MutfakFisiKalemleri",
                column: "MutfakFisiId");

            // The index is not unique, so many tickets may share one AdisyonId. PostgreSQL B-trees
            // also hold null values, so rows without an AdisyonId are indexed as well.
            migrationBuilder.CreateIndex(
                name: "IX_MutfakFisleri_AdisyonId",
                table: "MutfakFisleri",
                column: "AdisyonId");

            // Column order matters here. A query such as Durum equal to one value, ordered or
            // ranged by GelisZamani, can read this index directly. A query on GelisZamani alone
            // cannot use it that way, because GelisZamani is not the leading column.
            migrationBuilder.CreateIndex(
                name: "IX_MutfakFisleri_Durum_GelisZamani",
                table: "MutfakFisleri",
                columns: new[] { "Durum", "GelisZamani" });

            // This matches the GuncellemeZamani index on the item table, so both tables can be
            // scanned by update time in the same way.
            migrationBuilder.CreateIndex(
                name: "IX_MutfakFisleri_GuncellemeZamani",
                table: "MutfakFisleri",
                column: "GuncellemeZamani");
        }
    }
}
