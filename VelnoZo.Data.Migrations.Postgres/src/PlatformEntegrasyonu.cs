/*
 * Brings the PostgreSQL schema for PosDbContext up to this migration. It first widens the existing
 * PlatformSiparisleri table with new columns, then creates the PlatformBaglantilari and
 * PlatformUrunEslemeleri tables, and finally adds their indexes. The steps run in the order
 * written, so every table exists before any index or foreign key refers to it. The Migration
 * attribute's id is the key EF Core records in its history table, and EF Core sorts migrations by
 * that id to decide which ones are still pending.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using VelnoZo.Data.Migrations.Postgres;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20261201102003_PlatformEntegrasyonu")]
    public partial class PlatformEntegrasyonu : Migration
    {
        /// <summary>
        /// Each nullable column added here gets NULL on rows that already exist. Each NOT NULL
        /// column carries a defaultValue, because PostgreSQL rejects adding a NOT NULL column
        /// without a default to a table that already has rows.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<string>(
                name: "AdresTarifi",
                table: "PlatformSiparisleri",
                type: "character varying(300)",
                maxLength: 300,
                nullable: true);

            // Rows that exist before the migration get false. New inserts also get false when they
            // leave the column out, because the default stays on the column.
            migrationBuilder.AddColumn<bool>(
                name: "BaskaKasada",
                table: "PlatformSiparisleri",
                type: "boolean",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<string>(
                name: "BildirilecekDurum",
                table: "PlatformSiparisleri",
                type: "character varying(32)",
                maxLength: 32,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "BildirimHatasi",
                table: "PlatformSiparisleri",
                type: "character varying(300)",
                maxLength: 300,
                nullable: true);

            // This column is nullable and its index further down is not unique, so any number of
            // rows may share one value or leave it NULL.
            migrationBuilder.AddColumn<Guid>(
                name: "BulutId",
                table: "PlatformSiparisleri",
                type: "uuid",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "DurumZamani",
                table: "PlatformSiparisleri",
                type: "timestamp with time zone",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "HazirlikDakika",
                table: "PlatformSiparisleri",
                type: "integer",
                nullable: true);

            // Existing rows get 0 here, and the same holds for TeslimatUcreti. Komisyon is
            // nullable instead, so existing rows get NULL there rather than 0.
            migrationBuilder.AddColumn<long>(
                name: "Indirim",
                table: "PlatformSiparisleri",
                type: "bigint",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<string>(
                name: "KabulEdenKasa",
                table: "PlatformSiparisleri",
                type: "character varying(100)",
                maxLength: 100,
                nullable: true);

            // Existing rows get the literal "Yoklama". The value must fit in 20 characters, or
            // PostgreSQL rejects the insert or update.
            migrationBuilder.AddColumn<string>(
                name: "Kaynak",
                table: "PlatformSiparisleri",
                type: "character varying(20)",
                maxLength: 20,
                nullable: false,
                defaultValue: "Yoklama");

            migrationBuilder.AddColumn<string>(
                name: "KisaKod",
                table: "PlatformSiparisleri",
                type: "character varying(40)",
                maxLength: 40,
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "Komisyon",
                table: "PlatformSiparisleri",
                type: "bigint",
                nullable: true);

            // Existing rows get "Online" as a fixed string default. The value is limited to 32
            // characters.
            migrationBuilder.AddColumn<string>(
                name: "OdemeTuru",
                table: "PlatformSiparisleri",
                type: "character varying(32)",
                maxLength: 32,
                nullable: false,
                defaultValue: "Online");

            migrationBuilder.AddColumn<string>(
                name: "Telefon",
                table: "PlatformSiparisleri",
                type: "character varying(40)",
                maxLength: 40,
                nullable: true);

            // Existing rows get "PlatformKuryesi", which at 15 characters fits within the
            // 32-character limit.
            migrationBuilder.AddColumn<string>(
                name: "Teslimat",
                table: "PlatformSiparisleri",
                type: "character varying(32)",
                maxLength: 32,
                nullable: false,
                defaultValue: "PlatformKuryesi");

            migrationBuilder.AddColumn<long>(
                name: "TeslimatUcreti",
                table: "PlatformSiparisleri",
                type: "bigint",
                nullable: false,
                defaultValue: 0L);

            // The uuid key has no database-side default, so every insert must supply Id itself.
            // The boolean and integer columns are NOT NULL with no default, so inserts must also
            // give them explicit values. That is no problem for existing data because the table
            // starts empty.
            migrationBuilder.CreateTable(
                name: "PlatformBaglantilari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Platform = table.Column<string>(type: "character varying(60)", maxLength: 60, nullable: false),
                    Aktif = table.Column<bool>(type: "boolean", nullable: false),
                    BulutaGonderilecek = table.Column<bool>(type: "boolean", nullable: false),
                    OtomatikKabul = table.Column<bool>(type: "boolean", nullable: false),
                    HazirlikDakika = table.Column<int>(type: "integer", nullable: false),
                    AcikAlanlarJson = table.Column<string>(type: "character varying(4000)", maxLength: 4000, nullable: false),
                    GizliAlanlarSifreli = table.Column<string>(type: "character varying(16000)", maxLength: 16000, nullable: true),
                    SonTestSonucu = table.Column<string>(type: "character varying(300)", maxLength: 300, nullable: true),
                    GizliSurum = table.Column<Guid>(type: "uuid", nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    TabanAdres = table.Column<string>(type: "character varying(300)", maxLength: 300, nullable: true),
                    SonTemasZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: true),
                    WebhookAdresi = table.Column<string>(type: "character varying(300)", maxLength: 300, nullable: true),
                    TestModu = table.Column<bool>(type: "boolean", nullable: false),
                    SonTestZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: true),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    // The primary key on Id makes each Id unique and non-null within
                    // PlatformBaglantilari.
                    table.PrimaryKey("PK_PlatformBaglantilari", x => x.Id);
                });

            // Each row links a product code seen on a platform, DisUrunKodu under a given
            // Platform, to an Urunler row through UrunId. SecenekEslemeleriJson is NOT NULL, so
            // inserts must store at least some string in it, even an empty one.
            migrationBuilder.CreateTable(
                name: "PlatformUrunEslemeleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Platform = table.Column<string>(type: "character varying(60)", maxLength: 60, nullable: false),
                    DisUrunKodu = table.Column<string>(type: "character varying(120)", maxLength: 120, nullable: false),
                    DisUrunAdi = table.Column<string>(type: "character varying(200)", maxLength: 200, nullable: false),
                    UrunId = table.Column<Guid>(type: "uuid", nullable: false),
                    SecenekEslemeleriJson = table.Column<string>(type: "character varying(8000)", maxLength: 8000, nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PlatformUrunEslemeleri", x => x.Id);
                    // With Restrict, PostgreSQL refuses to delete an Urunler row while any
                    // PlatformUrunEslemeleri row still points to it. It also rejects an insert or
                    // update whose UrunId has no matching Urunler.Id.
                    table.ForeignKey(
                        name: "FK_PlatformUrunEslemeleri_Urunler_UrunId",
                        column: x => x.UrunId,
                        principalTable: "Urunler",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // AdisyonId is not added in this method, so the column must already exist on
            // PlatformSiparisleri, or this step fails.
            migrationBuilder.CreateIndex(
                name: "IX_PlatformSiparisleri_AdisyonId",
                table: "PlatformSiparisleri",
                column: "AdisyonId");

            migrationBuilder.CreateIndex(
                name: "IX_PlatformSiparisleri_BulutId",
                table: "PlatformSiparisleri",
                column: "BulutId");

            // This is a plain, non-unique index on GuncellemeZamani; PlatformUrunEslemeleri gets
            // the same kind of index further down.
            migrationBuilder.CreateIndex(
                name: "IX_PlatformBaglantilari_GuncellemeZamani",
                table: "PlatformBaglantilari",
                column: "GuncellemeZamani");

            // The index is unique and has no filter. That means two rows can never share a
            // Platform value, even when one of them has Silindi set to true.
            migrationBuilder.CreateIndex(
                name: "IX_PlatformBaglantilari_Platform",
                table: "PlatformBaglantilari",
                column: "Platform",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_PlatformUrunEslemeleri_GuncellemeZamani",
                table: "PlatformUrunEslemeleri",
                column: "GuncellemeZamani");

            // Uniqueness applies to the pair, not to each column. For example, the same
            // DisUrunKodu may appear under two different Platform values, but a second row with
            // the same Platform and the same DisUrunKodu is rejected.
            migrationBuilder.CreateIndex(
                name: "IX_PlatformUrunEslemeleri_Platform_DisUrunKodu",
                table: "PlatformUrunEslemeleri",
                columns: new[] { "Platform", "DisUrunKodu" },
                unique: true);

            // PostgreSQL does not index foreign-key columns on its own. This index serves lookups
            // by UrunId and the Restrict check that runs when an Urunler row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_PlatformUrunEslemeleri_UrunId",
                table: "PlatformUrunEslemeleri",
                column: "UrunId");
        }
    }
}
