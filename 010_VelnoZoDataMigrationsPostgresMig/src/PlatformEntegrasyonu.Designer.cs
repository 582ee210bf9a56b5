using VelnoZo.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    public partial class PlatformEntegrasyonu : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "PlatformBaglantilari");

            migrationBuilder.DropTable(
                name: "PlatformUrunEslemeleri");

            migrationBuilder.DropIndex(
                name: "IX_PlatformSiparisleri_AdisyonId",
                table: "PlatformSiparisleri");

            migrationBuilder.DropIndex(
                name: "IX_PlatformSiparisleri_BulutId",
                table: "PlatformSiparisleri");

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

            migrationBuilder.DropColumn(
                name: "TeslimatUcreti",
                table: "PlatformSiparisleri");
        }
    }
}
