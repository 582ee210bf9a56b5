/*
 * Undoes schema changes through EF Core's MigrationBuilder, which queues each operation to run in
 * call order. It removes the Urunler-to-Markalar foreign key, drops seven tables, removes two
 * Urunler indexes, then drops ten Urunler columns and one Odemeler column. EF Core runs this
 * method when the database is migrated back past this migration.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    public partial class UrunKartiVeFinans : global::Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <inheritdoc />
        protected override void Down(global::Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // The foreign key is removed first because it references Markalar, and PostgreSQL
            // would refuse to drop that table while the constraint still exists.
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

            migrationBuilder.DropTable(
                name: "EFaturalar");

            migrationBuilder.DropTable(
                name: "BankaHesaplari");

            // Both indexes are removed while MarkaId and Sku still exist, because dropping those
            // columns first would make PostgreSQL remove the indexes itself, and these calls would
            // then fail on missing indexes.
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

            // Odemeler is the only table other than Urunler that loses a column here.
            migrationBuilder.DropColumn(
                name: "OzelOdemeTuruId",
                table: "Odemeler");
        }
    }
}
