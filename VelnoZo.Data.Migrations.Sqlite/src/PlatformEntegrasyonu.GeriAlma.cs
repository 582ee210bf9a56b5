/*
 * Undoes the schema changes of the PlatformEntegrasyonu migration when the database is rolled back
 * to before it. The Down method drops two whole tables, then two indexes on PlatformSiparisleri,
 * then sixteen of that table's columns, in that order. Any data held in the dropped tables and
 * columns is lost.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    public partial class PlatformEntegrasyonu : Migration
    {
        /// <summary>
        /// EF Core runs this on rollback, and the operations execute in the order they are listed.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "PlatformBaglantilari");

            migrationBuilder.DropTable(
                name: "PlatformUrunEslemeleri");

            // Only the index is removed; the AdisyonId column is not dropped in this method and
            // stays on the table.
            migrationBuilder.DropIndex(
                name: "IX_PlatformSiparisleri_AdisyonId",
                table: "PlatformSiparisleri");

            // By EF Core's naming convention this index is on BulutId, so it is dropped before
            // that column below, because a column cannot be removed while an index still refers to
            // it.
            migrationBuilder.DropIndex(
                name: "IX_PlatformSiparisleri_BulutId",
                table: "PlatformSiparisleri");

            // From here on, columns are removed from PlatformSiparisleri one at a time, and the
            // values stored in them are discarded.
            migrationBuilder.DropColumn(
                name: "AdresTarifi",
                table: "PlatformSiparisleri");

            migrationBuilder.DropColumn(
                name: "BaskaKasada",
                table: "PlatformSiparisleri");

            migrationBuilder.DropColumn(
                name: "BildirilecekDurum",
                table: "PlatformSiparisleri");

            migrationBuilder.DropColumn(
                name: "BildirimHatasi",
                table: "PlatformSiparisleri");

            migrationBuilder.DropColumn(
                name: "BulutId",
                table: "PlatformSiparisleri");

            migrationBuilder.DropColumn(
                name: "DurumZamani",
                table: "PlatformSiparisleri");

            migrationBuilder.DropColumn(
                name: "HazirlikDakika",
                table: "PlatformSiparisleri");

            migrationBuilder.DropColumn(
                name: "Indirim",
                table: "PlatformSiparisleri");

            migrationBuilder.DropColumn(
                name: "KabulEdenKasa",
                table: "PlatformSiparisleri");

            migrationBuilder.DropColumn(
                name: "Kaynak",
                table: "PlatformSiparisleri");

            migrationBuilder.DropColumn(
                name: "KisaKod",
                table: "PlatformSiparisleri");

            migrationBuilder.DropColumn(
                name: "Komisyon",
                table: "PlatformSiparisleri");

            migrationBuilder.DropColumn(
                name: "OdemeTuru",
                table: "PlatformSiparisleri");

            migrationBuilder.DropColumn(
                name: "Telefon",
                table: "PlatformSiparisleri");

            migrationBuilder.DropColumn(
                name: "Teslimat",
                table: "PlatformSiparisleri");

            // This is the last of the sixteen column drops, and like the others it runs only after
            // both indexes above are gone.
            migrationBuilder.DropColumn(
                name: "TeslimatUcreti",
                table: "PlatformSiparisleri");
        }
    }
}
