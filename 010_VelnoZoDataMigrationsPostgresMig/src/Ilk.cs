using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    public partial class Ilk : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Tables are dropped in dependency order, children before the tables they reference,
            // because PostgreSQL refuses to drop a table another table's foreign key still points
            // to. A new table must go before every table it references.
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

            // From here the parent tables follow, once every row table that points at them has
            // already been dropped above.
            migrationBuilder.DropTable(
                name: "AlisBelgeleri");

            migrationBuilder.DropTable(
                name: "Satislar");

            migrationBuilder.DropTable(
                name: "StokSayimlari");

            // Urunler goes only after barcodes, price history, stock, count and sale lines, and
            // purchase lines, which all reference products.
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

            // Personeller and Roller come last, since shifts, cash movements, audit records and
            // role permissions may reference them.
            migrationBuilder.DropTable(
                name: "Personeller");

            migrationBuilder.DropTable(
                name: "Roller");
        }
    }
}
