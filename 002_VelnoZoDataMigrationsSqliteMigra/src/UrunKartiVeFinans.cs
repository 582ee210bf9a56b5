using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class UrunKartiVeFinans : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Drop the foreign key to Markalar first, so that no constraint on Urunler still
            // points at that table when it is dropped further down.
            migrationBuilder.DropForeignKey(
                name: "FK_Urunler_Markalar_MarkaId",
                table: "Urunler");

            migrationBuilder.DropTable(
                name: "DovizKurlari");

            migrationBuilder.DropTable(
                name: "EFaturaKalemleri");

            migrationBuilder.DropTable(
                name: "IsletmeGiderleri");

            migrationBuilder.DropTable(
                name: "Markalar");

            migrationBuilder.DropTable(
                name: "OzelOdemeTurleri");

            // EFaturalar is dropped only after EFaturaKalemleri, and BankaHesaplari only after
            // IsletmeGiderleri and OzelOdemeTurleri, so each table goes after the tables that may
            // reference it.
            migrationBuilder.DropTable(
                name: "EFaturalar");

            migrationBuilder.DropTable(
                name: "BankaHesaplari");

            // The indexes on MarkaId and Sku are removed before their columns, because SQLite
            // cannot drop a column that an index still uses.
            migrationBuilder.DropIndex(
                name: "IX_Urunler_MarkaId",
                table: "Urunler");

            migrationBuilder.DropIndex(
                name: "IX_Urunler_Sku",
                table: "Urunler");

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

            // Odemeler loses its link to custom payment types here; any values stored in this
            // column are lost when it is dropped.
            migrationBuilder.DropColumn(
                name: "OzelOdemeTuruId",
                table: "Odemeler");
        }
    }
}
