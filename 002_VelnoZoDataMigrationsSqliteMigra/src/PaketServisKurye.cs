using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class PaketServisKurye : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key must go before the couriers table it points at, or dropping that
            // table would be blocked while order bills still reference it.
            migrationBuilder.DropForeignKey(
                name: "FK_Adisyonlar_Kuryeler_KuryeId",
                table: "Adisyonlar");

            migrationBuilder.DropTable(
                name: "Kuryeler");

            migrationBuilder.DropTable(
                name: "MusteriAdresleri");

            // Indexes on the courier and customer columns are removed before those columns, since
            // a column cannot be dropped while an index still covers it.
            migrationBuilder.DropIndex(
                name: "IX_Adisyonlar_KuryeId",
                table: "Adisyonlar");

            migrationBuilder.DropIndex(
                name: "IX_Adisyonlar_MusteriId",
                table: "Adisyonlar");

            // Any delivery data stored in these fields is lost.
            migrationBuilder.DropColumn(
                name: "KuryeId",
                table: "Adisyonlar");

            migrationBuilder.DropColumn(
                name: "KuryeyeVerilmeZamani",
                table: "Adisyonlar");

            migrationBuilder.DropColumn(
                name: "MusteriId",
                table: "Adisyonlar");

            migrationBuilder.DropColumn(
                name: "PaketDurumu",
                table: "Adisyonlar");

            migrationBuilder.DropColumn(
                name: "TeslimatAdresi",
                table: "Adisyonlar");
        }
    }
}
