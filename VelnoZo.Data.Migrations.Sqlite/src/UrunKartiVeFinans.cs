/*
 * Extends a SQLite schema through EF Core migrations. Up adds product columns to Urunler and a
 * nullable OzelOdemeTuruId to Odemeler. It then creates seven tables (BankaHesaplari,
 * DovizKurlari, EFaturalar, Markalar, OzelOdemeTurleri, IsletmeGiderleri, EFaturaKalemleri), their
 * indexes, and finally the Urunler-to-Markalar foreign key. Creation order matters: each principal
 * table exists before any table or key that references it. Down undoes the same steps in reverse
 * dependency order: the Urunler foreign key goes first, child tables before their parents, and
 * Urunler indexes before the columns they cover.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class UrunKartiVeFinans : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // SQLite only accepts a NOT NULL column added to an existing table when it has a
            // non-null default, so every existing Urunler row gets 0 here; Desi and PaketMiktari
            // below follow the same rule.
            migrationBuilder.AddColumn<long>(
                name: "AgirlikGram",
                table: "Urunler",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<long>(
                name: "Desi",
                table: "Urunler",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            // Nullable, so no default is needed and existing products simply get NULL. SQLite does
            // not enforce maxLength on TEXT, so the 64 is not checked by the database itself.
            migrationBuilder.AddColumn<string>(
                name: "GrupKodu",
                table: "Urunler",
                type: "TEXT",
                maxLength: 64,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "KargoSirketi",
                table: "Urunler",
                type: "TEXT",
                maxLength: 100,
                nullable: true);

            // Nullable Guid stored as TEXT, as EF Core's SQLite provider does for Guid. Existing
            // products start with NULL, which satisfies the Restrict foreign key to Markalar added
            // at the end of Up.
            migrationBuilder.AddColumn<Guid>(
                name: "MarkaId",
                table: "Urunler",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "PaketBirimi",
                table: "Urunler",
                type: "TEXT",
                maxLength: 30,
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "PaketMiktari",
                table: "Urunler",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            // bool maps to INTEGER in SQLite, so the false default is stored as 0 and every
            // existing product starts with SatisaKapali unset.
            migrationBuilder.AddColumn<bool>(
                name: "SatisaKapali",
                table: "Urunler",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            // Existing rows get NULL here, and NULL rows are excluded by the filter on the unique
            // Sku index created later. That lets the index build on a populated table without
            // duplicate-key failures.
            migrationBuilder.AddColumn<string>(
                name: "Sku",
                table: "Urunler",
                type: "TEXT",
                maxLength: 64,
                nullable: true);

            // Same INTEGER-backed bool with a 0 default as SatisaKapali, so existing prices start
            // with VergiHaricFiyat false.
            migrationBuilder.AddColumn<bool>(
                name: "VergiHaricFiyat",
                table: "Urunler",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            // Only a nullable column is added to Odemeler, so existing payment rows get NULL and
            // nothing else in that table changes.
            migrationBuilder.AddColumn<Guid>(
                name: "OzelOdemeTuruId",
                table: "Odemeler",
                type: "TEXT",
                nullable: true);

            // Must be created before IsletmeGiderleri, whose foreign key on BankaHesabiId names
            // this table as principal. Like every table created here, it carries OlusturmaZamani,
            // GuncellemeZamani, Silindi and Surum columns.
            migrationBuilder.CreateTable(
                name: "BankaHesaplari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    AcilisBakiyesi = table.Column<long>(type: "INTEGER", nullable: false),
                    Ad = table.Column<string>(type: "TEXT", maxLength: 100, nullable: false),
                    Aktif = table.Column<bool>(type: "INTEGER", nullable: false),
                    Banka = table.Column<string>(type: "TEXT", maxLength: 100, nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Iban = table.Column<string>(type: "TEXT", maxLength: 34, nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    ParaBirimi = table.Column<string>(type: "TEXT", maxLength: 3, nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_BankaHesaplari", x => x.Id);
                });

            // Has no foreign keys in either direction, so its position in the creation order and
            // in Down is free. Kur is a 64-bit INTEGER column.
            migrationBuilder.CreateTable(
                name: "DovizKurlari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    ElleSabit = table.Column<bool>(type: "INTEGER", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Kaynak = table.Column<string>(type: "TEXT", maxLength: 40, nullable: false),
                    Kod = table.Column<string>(type: "TEXT", maxLength: 3, nullable: false),
                    Kur = table.Column<long>(type: "INTEGER", nullable: false),
                    KurZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DovizKurlari", x => x.Id);
                });

            // Must exist before EFaturaKalemleri, which references its Id with a cascading foreign
            // key. AlisBelgesiId and IslemeZamani are nullable; every other column is required.
            migrationBuilder.CreateTable(
                name: "EFaturalar",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    AlisBelgesiId = table.Column<Guid>(type: "TEXT", nullable: true),
                    Durum = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    Ettn = table.Column<string>(type: "TEXT", maxLength: 64, nullable: false),
                    FaturaNo = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    FaturaTarihi = table.Column<DateTime>(type: "TEXT", nullable: false),
                    GondericiUnvan = table.Column<string>(type: "TEXT", maxLength: 250, nullable: false),
                    GondericiVkn = table.Column<string>(type: "TEXT", maxLength: 11, nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IslemeZamani = table.Column<DateTime>(type: "TEXT", nullable: true),
                    Kaynak = table.Column<string>(type: "TEXT", maxLength: 16, nullable: false),
                    KdvToplam = table.Column<long>(type: "INTEGER", nullable: false),
                    OdenecekTutar = table.Column<long>(type: "INTEGER", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EFaturalar", x => x.Id);
                });

            // Created before the foreign key from Urunler.MarkaId that is added last in Up,
            // because a foreign key needs its principal table to exist.
            migrationBuilder.CreateTable(
                name: "Markalar",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Ad = table.Column<string>(type: "TEXT", maxLength: 100, nullable: false),
                    Aktif = table.Column<bool>(type: "INTEGER", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Markalar", x => x.Id);
                });

            // SiraNo is a required int column; its uniqueness is not enforced by any index in this
            // migration, unlike Ad.
            migrationBuilder.CreateTable(
                name: "OzelOdemeTurleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Ad = table.Column<string>(type: "TEXT", maxLength: 50, nullable: false),
                    Aktif = table.Column<bool>(type: "INTEGER", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    SiraNo = table.Column<int>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OzelOdemeTurleri", x => x.Id);
                });

            // BankaHesabiId is nullable, so an expense row can exist without a bank account.
            // PersonelId is required, but no constraint is declared on it here.
            migrationBuilder.CreateTable(
                name: "IsletmeGiderleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    BankaHesabiId = table.Column<Guid>(type: "TEXT", nullable: true),
                    Aciklama = table.Column<string>(type: "TEXT", maxLength: 500, nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Kategori = table.Column<string>(type: "TEXT", maxLength: 60, nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    PersonelId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false),
                    Tarih = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Tutar = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_IsletmeGiderleri", x => x.Id);
                    // Restrict means a physical DELETE of a BankaHesaplari row fails while any
                    // IsletmeGiderleri row still points at it. Setting Silindi on the account is
                    // an ordinary UPDATE and is not blocked.
                    table.ForeignKey(
                        name: "FK_IsletmeGiderleri_BankaHesaplari_BankaHesabiId",
                        column: x => x.BankaHesabiId,
                        principalTable: "BankaHesaplari",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "EFaturaKalemleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    EFaturaId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Barkod = table.Column<string>(type: "TEXT", maxLength: 32, nullable: true),
                    BirimFiyat = table.Column<long>(type: "INTEGER", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    KdvOrani = table.Column<int>(type: "INTEGER", nullable: false),
                    Miktar = table.Column<long>(type: "INTEGER", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    SaticiKodu = table.Column<string>(type: "TEXT", maxLength: 64, nullable: true),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    SiraNo = table.Column<int>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false),
                    Tutar = table.Column<long>(type: "INTEGER", nullable: false),
                    UrunAdi = table.Column<string>(type: "TEXT", maxLength: 250, nullable: false),
                    UrunId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EFaturaKalemleri", x => x.Id);
                    // Cascade means physically deleting an EFaturalar row also removes its
                    // EFaturaKalemleri rows. Setting Silindi on the invoice is only an UPDATE, so
                    // its lines keep their own Silindi values.
                    table.ForeignKey(
                        name: "FK_EFaturaKalemleri_EFaturalar_EFaturaId",
                        column: x => x.EFaturaId,
                        principalTable: "EFaturalar",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Indexes the foreign key column, so checking Restrict when a Markalar row is deleted,
            // and listing a brand's products, need no full scan of Urunler.
            migrationBuilder.CreateIndex(
                name: "IX_Urunler_MarkaId",
                table: "Urunler",
                column: "MarkaId");

            // Partial unique index: uniqueness applies only to rows where Sku is non-null and
            // Silindi is 0. Example: two rows with Sku "A1" are allowed if one has Silindi = 1. If
            // both have Silindi = 0, the second insert or update fails. Any number of rows may
            // have a NULL Sku.
            migrationBuilder.CreateIndex(
                name: "IX_Urunler_Sku",
                table: "Urunler",
                column: "Sku",
                unique: true,
                filter: "\"Sku\" IS NOT NULL AND NOT \"Silindi\"");

            // Each of the seven new tables gets a plain index on GuncellemeZamani, so filtering or
            // ordering by that column does not scan the table.
            migrationBuilder.CreateIndex(
                name: "IX_BankaHesaplari_GuncellemeZamani",
                table: "BankaHesaplari",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_DovizKurlari_GuncellemeZamani",
                table: "DovizKurlari",
                column: "GuncellemeZamani");

            // Allows at most one row per Kod among rows with Silindi = 0. A soft-deleted rate does
            // not block inserting a new live row with the same Kod.
            migrationBuilder.CreateIndex(
                name: "IX_DovizKurlari_Kod",
                table: "DovizKurlari",
                column: "Kod",
                unique: true,
                filter: "NOT \"Silindi\"");

            // Indexes the cascading foreign key, so deleting an invoice, or reading its lines,
            // finds the child rows without scanning EFaturaKalemleri.
            migrationBuilder.CreateIndex(
                name: "IX_EFaturaKalemleri_EFaturaId",
                table: "EFaturaKalemleri",
                column: "EFaturaId");

            migrationBuilder.CreateIndex(
                name: "IX_EFaturaKalemleri_GuncellemeZamani",
                table: "EFaturaKalemleri",
                column: "GuncellemeZamani");

            // Allows one live row per Ettn; rows with Silindi set to 1 are left out of the
            // uniqueness check, so an Ettn can reappear after its earlier row is soft-deleted.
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

            // Supports the Restrict check on BankaHesaplari deletes and lookups of expenses by
            // account.
            migrationBuilder.CreateIndex(
                name: "IX_IsletmeGiderleri_BankaHesabiId",
                table: "IsletmeGiderleri",
                column: "BankaHesabiId");

            migrationBuilder.CreateIndex(
                name: "IX_IsletmeGiderleri_GuncellemeZamani",
                table: "IsletmeGiderleri",
                column: "GuncellemeZamani");

            // Indexes Tarih separately from GuncellemeZamani, so range queries on the expense date
            // can use it.
            migrationBuilder.CreateIndex(
                name: "IX_IsletmeGiderleri_Tarih",
                table: "IsletmeGiderleri",
                column: "Tarih");

            // Ad carries no COLLATE clause, so SQLite's default BINARY comparison applies. As a
            // result, "Acme" and "ACME" are both accepted among live rows, while two live rows
            // with the same exact spelling are rejected.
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

            // Same filtered, case-sensitive uniqueness on Ad as for Markalar: only rows with
            // Silindi = 0 are compared.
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

            // Added last because it needs both Markalar and the MarkaId column to exist. Restrict
            // refuses a physical delete of a brand still referenced by a product; a NULL MarkaId
            // references nothing and always passes.
            migrationBuilder.AddForeignKey(
                name: "FK_Urunler_Markalar_MarkaId",
                table: "Urunler",
                column: "MarkaId",
                principalTable: "Markalar",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropped first because Markalar is dropped below, and the key must not be left
            // pointing at a missing table.
            migrationBuilder.DropForeignKey(
                name: "FK_Urunler_Markalar_MarkaId",
                table: "Urunler");

            // DovizKurlari has no relationships, so dropping it here has no ordering constraint.
            migrationBuilder.DropTable(
                name: "DovizKurlari");

            // Dropped before EFaturalar, its principal table, so no row is left referencing a
            // removed parent.
            migrationBuilder.DropTable(
                name: "EFaturaKalemleri");

            // Dropped before BankaHesaplari for the same reason: it holds the only foreign key
            // into that table.
            migrationBuilder.DropTable(
                name: "IsletmeGiderleri");

            // Safe to drop only because the foreign key from Urunler.MarkaId was removed at the
            // start of Down.
            migrationBuilder.DropTable(
                name: "Markalar");

            migrationBuilder.DropTable(
                name: "OzelOdemeTurleri");

            // Dropped only after EFaturaKalemleri, its dependent table, is gone.
            migrationBuilder.DropTable(
                name: "EFaturalar");

            // Dropped last of the new tables, after IsletmeGiderleri has released its reference.
            migrationBuilder.DropTable(
                name: "BankaHesaplari");

            // Both Urunler indexes are dropped before the MarkaId and Sku columns they cover,
            // since a column that is still indexed cannot be removed cleanly.
            migrationBuilder.DropIndex(
                name: "IX_Urunler_MarkaId",
                table: "Urunler");

            migrationBuilder.DropIndex(
                name: "IX_Urunler_Sku",
                table: "Urunler");

            // Dropping the added Urunler columns discards whatever values were written to them
            // after Up ran; running Up again brings them back with defaults or NULL, not the
            // earlier data.
            migrationBuilder.DropColumn(
                name: "AgirlikGram",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "Desi",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "GrupKodu",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "KargoSirketi",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "MarkaId",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "PaketBirimi",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "PaketMiktari",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "SatisaKapali",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "Sku",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "VergiHaricFiyat",
                table: "Urunler");

            // Undoes the only change made to Odemeler, and any OzelOdemeTuruId values stored since
            // Up are lost with the column.
            migrationBuilder.DropColumn(
                name: "OzelOdemeTuruId",
                table: "Odemeler");
        }
    }
}
