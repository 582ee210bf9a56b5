/*
 * Adds campaign support to the PostgreSQL schema as an EF Core migration. Up adds campaign name
 * and discount columns to SatisSatirlari and AdisyonKalemleri, plus a nullable KampanyaId on
 * AdisyonKalemleri only. It then creates the Kampanyalar table with its primary key and two
 * single-column indexes. Down reverses this by dropping the table first and then each added
 * column. This migration declares no foreign key for KampanyaId, KategoriId or UrunId, so the
 * database does not check those references.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    public partial class Kampanyalar : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing sale rows get NULL here because the column is nullable. The maxLength of
            // 100 matches the character varying(100) store type.
            migrationBuilder.AddColumn<string>(
                name: "KampanyaAdi",
                table: "SatisSatirlari",
                type: "character varying(100)",
                maxLength: 100,
                nullable: true);

            // The column is NOT NULL, so defaultValue 0L fills every existing row with zero.
            // Without a default, adding it to a table that already has rows would fail in
            // PostgreSQL.
            migrationBuilder.AddColumn<long>(
                name: "KampanyaIndirimi",
                table: "SatisSatirlari",
                type: "bigint",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<string>(
                name: "KampanyaAdi",
                table: "AdisyonKalemleri",
                type: "character varying(100)",
                maxLength: 100,
                nullable: true);

            // Only AdisyonKalemleri gets a campaign id; SatisSatirlari keeps just the name and
            // discount amount.
            migrationBuilder.AddColumn<Guid>(
                name: "KampanyaId",
                table: "AdisyonKalemleri",
                type: "uuid",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "KampanyaIndirimi",
                table: "AdisyonKalemleri",
                type: "bigint",
                nullable: false,
                defaultValue: 0L);

            // The nullable columns (the two minute bounds, the two validity timestamps, KategoriId
            // and UrunId) may be left empty. Every other column is NOT NULL with no default, so
            // inserts must supply a value for each.
            migrationBuilder.CreateTable(
                name: "Kampanyalar",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Ad = table.Column<string>(type: "character varying(100)", maxLength: 100, nullable: false),
                    Aktif = table.Column<bool>(type: "boolean", nullable: false),
                    AlAdet = table.Column<int>(type: "integer", nullable: false),
                    BaslangicDakika = table.Column<int>(type: "integer", nullable: true),
                    BitisDakika = table.Column<int>(type: "integer", nullable: true),
                    Deger = table.Column<long>(type: "bigint", nullable: false),
                    EsikAdet = table.Column<int>(type: "integer", nullable: false),
                    GecerlilikBaslangic = table.Column<DateTime>(type: "timestamp with time zone", nullable: true),
                    GecerlilikBitis = table.Column<DateTime>(type: "timestamp with time zone", nullable: true),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Gunler = table.Column<int>(type: "integer", nullable: false),
                    KategoriId = table.Column<Guid>(type: "uuid", nullable: true),
                    OdeAdet = table.Column<int>(type: "integer", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Oncelik = table.Column<int>(type: "integer", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false),
                    Tur = table.Column<string>(type: "character varying(32)", maxLength: 32, nullable: false),
                    UrunId = table.Column<Guid>(type: "uuid", nullable: true)
                },
                constraints: table =>
                {
                    // Rows are keyed by a uuid Id, which the database does not generate here.
                    table.PrimaryKey("PK_Kampanyalar", x => x.Id);
                });

            // Both indexes are single-column and non-unique, so many rows may share the same Aktif
            // or GuncellemeZamani value.
            migrationBuilder.CreateIndex(
                name: "IX_Kampanyalar_Aktif",
                table: "Kampanyalar",
                column: "Aktif");

            migrationBuilder.CreateIndex(
                name: "IX_Kampanyalar_GuncellemeZamani",
                table: "Kampanyalar",
                column: "GuncellemeZamani");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table discards all stored campaigns. No other table references it
            // through a constraint, so it can go before the columns.
            migrationBuilder.DropTable(
                name: "Kampanyalar");

            migrationBuilder.DropColumn(
                name: "KampanyaAdi",
                table: "SatisSatirlari");

            migrationBuilder.DropColumn(
                name: "KampanyaIndirimi",
                table: "SatisSatirlari");

            migrationBuilder.DropColumn(
                name: "KampanyaAdi",
                table: "AdisyonKalemleri");

            // Removing these columns loses every campaign name, id and discount already recorded
            // on existing rows.
            migrationBuilder.DropColumn(
                name: "KampanyaId",
                table: "AdisyonKalemleri");

            migrationBuilder.DropColumn(
                name: "KampanyaIndirimi",
                table: "AdisyonKalemleri");
        }
    }
}
