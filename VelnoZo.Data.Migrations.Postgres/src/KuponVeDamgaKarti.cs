/*
 * An Entity Framework Core migration for PostgreSQL that adds four tables: stamp cards, coupons,
 * stamp movements and coupon usages. Up creates both parent tables first, then the two child
 * tables whose foreign keys point at them, then the indexes. Every table carries the same
 * bookkeeping columns: a Guid key, creation and update timestamps, a Silindi flag and a bigint
 * Surum. Down drops the same tables in reverse dependency order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261130134717_KuponVeDamgaKarti")]
    public partial class KuponVeDamgaKarti : Migration
    {
        /// <summary>
        /// Reverses this migration by removing the four tables it created.
        /// </summary>
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Stamp card table. KategoriId and UrunId are nullable Guids with no foreign key
            // declared here, so the database does not check that they point to existing rows.
            migrationBuilder.CreateTable(
                name: "DamgaKartlari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Ad = table.Column<string>(type: "character varying(100)", maxLength: 100, nullable: false),
                    Aktif = table.Column<bool>(type: "boolean", nullable: false),
                    GerekenDamga = table.Column<int>(type: "integer", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    KategoriId = table.Column<Guid>(type: "uuid", nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false),
                    UrunId = table.Column<Guid>(type: "uuid", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DamgaKartlari", x => x.Id);
                });

            // Coupon table. AsgariSepet, AzamiIndirim and Deger are stored as 64-bit integers
            // rather than decimals. Tur is stored as text up to 32 characters. Both validity
            // bounds may be null.
            migrationBuilder.CreateTable(
                name: "Kuponlar",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Aciklama = table.Column<string>(type: "character varying(200)", maxLength: 200, nullable: true),
                    Aktif = table.Column<bool>(type: "boolean", nullable: false),
                    AsgariSepet = table.Column<long>(type: "bigint", nullable: false),
                    AzamiIndirim = table.Column<long>(type: "bigint", nullable: false),
                    Deger = table.Column<long>(type: "bigint", nullable: false),
                    GecerlilikBaslangic = table.Column<DateTime>(type: "timestamp with time zone", nullable: true),
                    GecerlilikBitis = table.Column<DateTime>(type: "timestamp with time zone", nullable: true),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Kod = table.Column<string>(type: "character varying(30)", maxLength: 30, nullable: false),
                    KullanimSiniri = table.Column<int>(type: "integer", nullable: false),
                    MusteriBasinaTek = table.Column<bool>(type: "boolean", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false),
                    Tur = table.Column<string>(type: "character varying(32)", maxLength: 32, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Kuponlar", x => x.Id);
                });

            // Must come after DamgaKartlari, because the foreign key below can only reference a
            // table that already exists. MusteriId is required here, while SatisId is optional.
            migrationBuilder.CreateTable(
                name: "DamgaHareketleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    DamgaKartiId = table.Column<Guid>(type: "uuid", nullable: false),
                    Adet = table.Column<int>(type: "integer", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    MusteriId = table.Column<Guid>(type: "uuid", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    SatisId = table.Column<Guid>(type: "uuid", nullable: true),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false),
                    Zaman = table.Column<DateTime>(type: "timestamp with time zone", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DamgaHareketleri", x => x.Id);
                    // Restrict makes PostgreSQL reject deleting a DamgaKartlari row while any
                    // DamgaHareketleri row still references it. The referencing rows must go
                    // first.
                    table.ForeignKey(
                        name: "FK_DamgaHareketleri_DamgaKartlari_DamgaKartiId",
                        column: x => x.DamgaKartiId,
                        principalTable: "DamgaKartlari",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Must come after Kuponlar for the same reason. The nullabilities are the reverse of
            // DamgaHareketleri: SatisId is required and MusteriId is optional.
            migrationBuilder.CreateTable(
                name: "KuponKullanimlari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    KuponId = table.Column<Guid>(type: "uuid", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Indirim = table.Column<long>(type: "bigint", nullable: false),
                    MusteriId = table.Column<Guid>(type: "uuid", nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    SatisId = table.Column<Guid>(type: "uuid", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false),
                    Zaman = table.Column<DateTime>(type: "timestamp with time zone", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_KuponKullanimlari", x => x.Id);
                    // With Restrict, a coupon cannot be physically deleted while any usage row
                    // refers to it.
                    table.ForeignKey(
                        name: "FK_KuponKullanimlari_Kuponlar_KuponId",
                        column: x => x.KuponId,
                        principalTable: "Kuponlar",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // PostgreSQL does not index foreign key columns automatically. This index serves joins
            // and lookups from a card to its movements.
            migrationBuilder.CreateIndex(
                name: "IX_DamgaHareketleri_DamgaKartiId",
                table: "DamgaHareketleri",
                column: "DamgaKartiId");

            // Each of the four tables gets a plain index on GuncellemeZamani, which supports
            // filtering or ordering rows by their update time.
            migrationBuilder.CreateIndex(
                name: "IX_DamgaHareketleri_GuncellemeZamani",
                table: "DamgaHareketleri",
                column: "GuncellemeZamani");

            // MusteriId is the leading column, so the index serves lookups by customer alone or by
            // customer and card together, but not by card alone. The separate DamgaKartiId index
            // covers that case.
            migrationBuilder.CreateIndex(
                name: "IX_DamgaHareketleri_MusteriId_DamgaKartiId",
                table: "DamgaHareketleri",
                columns: new[] { "MusteriId", "DamgaKartiId" });

            migrationBuilder.CreateIndex(
                name: "IX_DamgaKartlari_GuncellemeZamani",
                table: "DamgaKartlari",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_KuponKullanimlari_GuncellemeZamani",
                table: "KuponKullanimlari",
                column: "GuncellemeZamani");

            // KuponId leads, so the index serves "all usages of a coupon" and "usages of a coupon
            // by one customer". Rows with a null MusteriId are still indexed.
            migrationBuilder.CreateIndex(
                name: "IX_KuponKullanimlari_KuponId_MusteriId",
                table: "KuponKullanimlari",
                columns: new[] { "KuponId", "MusteriId" });

            // The index is not unique, so one sale may have several coupon usage rows.
            migrationBuilder.CreateIndex(
                name: "IX_KuponKullanimlari_SatisId",
                table: "KuponKullanimlari",
                column: "SatisId");

            migrationBuilder.CreateIndex(
                name: "IX_Kuponlar_GuncellemeZamani",
                table: "Kuponlar",
                column: "GuncellemeZamani");

            // A partial unique index that covers only rows where Silindi is false. Two rows with
            // Kod "A1" are allowed if at least one has Silindi true, but two active rows with the
            // same code are rejected. The column name is double-quoted in the filter because
            // PostgreSQL lower-cases unquoted identifiers, and the column was created with mixed
            // case.
            migrationBuilder.CreateIndex(
                name: "IX_Kuponlar_Kod",
                table: "Kuponlar",
                column: "Kod",
                unique: true,
                filter: "NOT \"Silindi\"");
        }

        /// <summary>
        /// Removes everything Up created. Dropping a table also drops its indexes, so no separate
        /// DropIndex calls are needed.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Child tables are dropped first. Dropping DamgaKartlari or Kuponlar while a table
            // with a foreign key to it still existed would fail.
            migrationBuilder.DropTable(name: "DamgaHareketleri");
            migrationBuilder.DropTable(name: "KuponKullanimlari");
            // By this point no foreign keys point at the two parent tables, so they can be dropped
            // in either order.
            migrationBuilder.DropTable(name: "DamgaKartlari");
            migrationBuilder.DropTable(name: "Kuponlar");
        }
    }
}
