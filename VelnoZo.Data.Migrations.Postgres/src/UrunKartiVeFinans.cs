#pragma warning disable CA1814

using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20261117014512_UrunKartiVeFinans"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Migration için son eki olarak kullanılmak zorunda")]
    /// <inheritdoc />
    public partial class UrunKartiVeFinans : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-null, so the default of 0 fills existing product rows. Without a
            // default, adding the column to a non-empty table would fail.
            migrationBuilder.AddColumn<long>(
                name: "AgirlikGram",
                table: "Urunler",
                type: "bigint",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<long>(
                name: "Desi",
                table: "Urunler",
                type: "bigint",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<string>(
                name: "GrupKodu",
                table: "Urunler",
                type: "character varying(64)",
                maxLength: 64,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "KargoSirketi",
                table: "Urunler",
                type: "character varying(100)",
                maxLength: 100,
                nullable: true);

            // This is nullable, so existing products need no brand. The foreign key is added at
            // the end of Up, once Markalar exists.
            migrationBuilder.AddColumn<Guid>(
                name: "MarkaId",
                table: "Urunler",
                type: "uuid",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "PaketBirimi",
                table: "Urunler",
                type: "character varying(30)",
                maxLength: 30,
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "PaketMiktari",
                table: "Urunler",
                type: "bigint",
                nullable: false,
                defaultValue: 0L);

            // Existing products get false, so they stay open for sale after the upgrade.
            migrationBuilder.AddColumn<bool>(
                name: "SatisaKapali",
                table: "Urunler",
                type: "boolean",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<string>(
                name: "Sku",
                table: "Urunler",
                type: "character varying(64)",
                maxLength: 64,
                nullable: true);

            // Existing products get false for this flag, so their stored prices keep being read
            // the way they were before the column existed.
            migrationBuilder.AddColumn<bool>(
                name: "VergiHaricFiyat",
                table: "Urunler",
                type: "boolean",
                nullable: false,
                defaultValue: false);

            // This is nullable, so existing payments keep a null value and need no backfill.
            migrationBuilder.AddColumn<Guid>(
                name: "OzelOdemeTuruId",
                table: "Odemeler",
                type: "uuid",
                nullable: true);

            // The Iban length of 34 is the maximum IBAN length. ParaBirimi holds a three-letter
            // currency code.
            migrationBuilder.CreateTable(
                name: "BankaHesaplari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    AcilisBakiyesi = table.Column<long>(type: "bigint", nullable: false),
                    Ad = table.Column<string>(type: "character varying(100)", maxLength: 100, nullable: false),
                    Aktif = table.Column<bool>(type: "boolean", nullable: false),
                    Banka = table.Column<string>(type: "character varying(100)", maxLength: 100, nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Iban = table.Column<string>(type: "character varying(34)", maxLength: 34, nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    ParaBirimi = table.Column<string>(type: "character varying(3)", maxLength: 3, nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_BankaHesaplari", x => x.Id);
                });

            // Kod has the same three-character width as ParaBirimi in BankaHesaplari.
            migrationBuilder.CreateTable(
                name: "DovizKurlari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    ElleSabit = table.Column<bool>(type: "boolean", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Kaynak = table.Column<string>(type: "character varying(40)", maxLength: 40, nullable: false),
                    Kod = table.Column<string>(type: "character varying(3)", maxLength: 3, nullable: false),
                    Kur = table.Column<long>(type: "bigint", nullable: false),
                    KurZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DovizKurlari", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "EFaturalar",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    AlisBelgesiId = table.Column<Guid>(type: "uuid", nullable: true),
                    Durum = table.Column<string>(type: "character varying(32)", maxLength: 32, nullable: false),
                    Ettn = table.Column<string>(type: "character varying(64)", maxLength: 64, nullable: false),
                    FaturaNo = table.Column<string>(type: "character varying(32)", maxLength: 32, nullable: false),
                    FaturaTarihi = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    GondericiUnvan = table.Column<string>(type: "character varying(250)", maxLength: 250, nullable: false),
                    GondericiVkn = table.Column<string>(type: "character varying(11)", maxLength: 11, nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    IslemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: true),
                    Kaynak = table.Column<string>(type: "character varying(16)", maxLength: 16, nullable: false),
                    KdvToplam = table.Column<long>(type: "bigint", nullable: false),
                    OdenecekTutar = table.Column<long>(type: "bigint", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EFaturalar", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "Markalar",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Ad = table.Column<string>(type: "character varying(100)", maxLength: 100, nullable: false),
                    Aktif = table.Column<bool>(type: "boolean", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Markalar", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "OzelOdemeTurleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Ad = table.Column<string>(type: "character varying(50)", maxLength: 50, nullable: false),
                    Aktif = table.Column<bool>(type: "boolean", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    SiraNo = table.Column<int>(type: "integer", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OzelOdemeTurleri", x => x.Id);
                });

            // This table is created after BankaHesaplari because its foreign key references that
            // table.
            migrationBuilder.CreateTable(
                name: "IsletmeGiderleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    BankaHesabiId = table.Column<Guid>(type: "uuid", nullable: true),
                    Aciklama = table.Column<string>(type: "character varying(500)", maxLength: 500, nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Kategori = table.Column<string>(type: "character varying(60)", maxLength: 60, nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    PersonelId = table.Column<Guid>(type: "uuid", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false),
                    Tarih = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Tutar = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_IsletmeGiderleri", x => x.Id);
                    // Restrict blocks a hard delete of a bank account that expenses still
                    // reference. BankaHesabiId is nullable, so an expense may have no account.
                    table.ForeignKey(
                        name: "FK_IsletmeGiderleri_BankaHesaplari_BankaHesabiId",
                        column: x => x.BankaHesabiId,
                        principalTable: "BankaHesaplari",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // This table is created after EFaturalar because its foreign key references that
            // table.
            migrationBuilder.CreateTable(
                name: "EFaturaKalemleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    EFaturaId = table.Column<Guid>(type: "uuid", nullable: false),
                    Barkod = table.Column<string>(type: "character varying(32)", maxLength: 32, nullable: true),
                    BirimFiyat = table.Column<long>(type: "bigint", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    KdvOrani = table.Column<int>(type: "integer", nullable: false),
                    Miktar = table.Column<long>(type: "bigint", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    SaticiKodu = table.Column<string>(type: "character varying(64)", maxLength: 64, nullable: true),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    SiraNo = table.Column<int>(type: "integer", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false),
                    Tutar = table.Column<long>(type: "bigint", nullable: false),
                    UrunAdi = table.Column<string>(type: "character varying(250)", maxLength: 250, nullable: false),
                    UrunId = table.Column<Guid>(type: "uuid", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EFaturaKalemleri", x => x.Id);
                    // Cascade removes an invoice's lines when the invoice row is hard-deleted.
                    // Setting Silindi on the invoice leaves its lines untouched.
                    table.ForeignKey(
                        name: "FK_EFaturaKalemleri_EFaturalar_EFaturaId",
                        column: x => x.EFaturaId,
                        principalTable: "EFaturalar",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // PostgreSQL does not create an index on a foreign key column by itself. This index
            // serves lookups by brand and the Restrict check when a brand is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Urunler_MarkaId",
                table: "Urunler",
                column: "MarkaId");

            // Unique only among rows that have a Sku and are not soft-deleted. Many products may
            // have no Sku, and a soft-deleted product frees its Sku for reuse. The column names in
            // the filter are double-quoted because PostgreSQL folds unquoted identifiers to lower
            // case, and these columns were created with mixed-case names. Unquoted, the filter
            // would name columns that do not exist.
            migrationBuilder.CreateIndex(
                name: "IX_Urunler_Sku",
                table: "Urunler",
                column: "Sku",
                unique: true,
                filter: "\"Sku\" IS NOT NULL AND NOT \"Silindi\"");

            // Indexes on GuncellemeZamani, one per new table, serve range queries and ordering by
            // last update time.
            migrationBuilder.CreateIndex(
                name: "IX_BankaHesaplari_GuncellemeZamani",
                table: "BankaHesaplari",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_DovizKurlari_GuncellemeZamani",
                table: "DovizKurlari",
                column: "GuncellemeZamani");

            // This allows one row per Kod among rows that are not soft-deleted. Deleted rows keep
            // their Kod without blocking a new row.
            migrationBuilder.CreateIndex(
                name: "IX_DovizKurlari_Kod",
                table: "DovizKurlari",
                column: "Kod",
                unique: true,
                filter: "NOT \"Silindi\"");

            // This index serves loading an invoice's lines and the cascade delete from EFaturalar.
            migrationBuilder.CreateIndex(
                name: "IX_EFaturaKalemleri_EFaturaId",
                table: "EFaturaKalemleri",
                column: "EFaturaId");

            migrationBuilder.CreateIndex(
                name: "IX_EFaturaKalemleri_GuncellemeZamani",
                table: "EFaturaKalemleri",
                column: "GuncellemeZamani");

            // An Ettn may appear only once among rows that are not soft-deleted, so the same
            // invoice cannot be stored twice. After a soft delete, the same Ettn can be inserted
            // again.
            migrationBuilder.CreateIndex(
                name: "IX_EFaturalar_Ettn",
                table: "EFaturalar",
                column: "Ettn",
                unique: true,
                filter: "NOT \"Silindi\"");

            migrationBuilder.CreateIndex(
                name: "IX_EFaturalar_GuncellemeZamani",
                table: "EFaturalar",
                column: "GuncellemeZamani");

            // This index serves lookups by account and the Restrict check when a bank account is
            // deleted.
            migrationBuilder.CreateIndex(
                name: "IX_IsletmeGiderleri_BankaHesabiId",
                table: "IsletmeGiderleri",
                column: "BankaHesabiId");

            migrationBuilder.CreateIndex(
                name: "IX_IsletmeGiderleri_GuncellemeZamani",
                table: "IsletmeGiderleri",
                column: "GuncellemeZamani");

            // This index serves filtering and ordering expenses by their own date, which is
            // separate from the row's update time.
            migrationBuilder.CreateIndex(
                name: "IX_IsletmeGiderleri_Tarih",
                table: "IsletmeGiderleri",
                column: "Tarih");

            // Brand names are unique only among rows that are not soft-deleted, so a deleted
            // brand's name can be reused.
            migrationBuilder.CreateIndex(
                name: "IX_Markalar_Ad",
                table: "Markalar",
                column: "Ad",
                unique: true,
                filter: "NOT \"Silindi\"");

            migrationBuilder.CreateIndex(
                name: "IX_Markalar_GuncellemeZamani",
                table: "Markalar",
                column: "GuncellemeZamani");

            // Names are unique only among rows that are not soft-deleted, the same rule as for
            // brands.
            migrationBuilder.CreateIndex(
                name: "IX_OzelOdemeTurleri_Ad",
                table: "OzelOdemeTurleri",
                column: "Ad",
                unique: true,
                filter: "NOT \"Silindi\"");

            migrationBuilder.CreateIndex(
                name: "IX_OzelOdemeTurleri_GuncellemeZamani",
                table: "OzelOdemeTurleri",
                column: "GuncellemeZamani");

            // This must come after Markalar is created and MarkaId is added, because the
            // constraint needs both. Existing products get a null MarkaId, so they pass the check.
            // Restrict blocks a hard delete of a brand that products still reference. Setting
            // Silindi does not trigger this check.
            migrationBuilder.AddForeignKey(
                name: "FK_Urunler_Markalar_MarkaId",
                table: "Urunler",
                column: "MarkaId",
                principalTable: "Markalar",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

    }
}
