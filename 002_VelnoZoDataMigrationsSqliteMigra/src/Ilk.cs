using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class Ilk : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Tables are dropped dependents first, so a table is removed only after the tables
            // that reference it. With SQLite foreign key enforcement on, dropping a table that
            // other rows still reference fails. A table added to Up must be dropped here before
            // any table it references.
            migrationBuilder.DropTable(
                name: "AktifSepetTaslaklari");

            migrationBuilder.DropTable(
                name: "AlisBelgeSatirlari");

            migrationBuilder.DropTable(
                name: "Ayarlar");

            migrationBuilder.DropTable(
                name: "BekleyenFisler");

            migrationBuilder.DropTable(
                name: "CariHareketler");

            migrationBuilder.DropTable(
                name: "DenetimKayitlari");

            migrationBuilder.DropTable(
                name: "FiyatGecmisleri");

            migrationBuilder.DropTable(
                name: "KasaHareketleri");

            migrationBuilder.DropTable(
                name: "Odemeler");

            migrationBuilder.DropTable(
                name: "RolYetkileri");

            migrationBuilder.DropTable(
                name: "SatisSatirlari");

            migrationBuilder.DropTable(
                name: "SayimSatirlari");

            migrationBuilder.DropTable(
                name: "StokHareketleri");

            migrationBuilder.DropTable(
                name: "UrunBarkodlari");

            // Each table from here on comes after every table above it, keeping the
            // dependents-first order.
            migrationBuilder.DropTable(
                name: "AlisBelgeleri");

            migrationBuilder.DropTable(
                name: "Satislar");

            migrationBuilder.DropTable(
                name: "StokSayimlari");

            migrationBuilder.DropTable(
                name: "Urunler");

            migrationBuilder.DropTable(
                name: "Tedarikciler");

            migrationBuilder.DropTable(
                name: "Musteriler");

            migrationBuilder.DropTable(
                name: "Vardiyalar");

            migrationBuilder.DropTable(
                name: "Birimler");

            migrationBuilder.DropTable(
                name: "Kategoriler");

            migrationBuilder.DropTable(
                name: "KdvOranlari");

            migrationBuilder.DropTable(
                name: "Kasalar");

            migrationBuilder.DropTable(
                name: "Personeller");

            // Roller stays last, after RolYetkileri and Personeller.
            migrationBuilder.DropTable(
                name: "Roller");
        }
    }
}
