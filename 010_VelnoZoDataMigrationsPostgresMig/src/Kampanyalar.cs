using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    public partial class Kampanyalar : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverts the campaign feature. The campaign table is dropped before its columns on
            // sale lines and order items. Dropping a column discards its stored values, so running
            // this step loses existing campaign data.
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

            // Order items carry a campaign id, which sale lines do not.
            migrationBuilder.DropColumn(
                name: "KampanyaId",
                table: "AdisyonKalemleri");

            migrationBuilder.DropColumn(
                name: "KampanyaIndirimi",
                table: "AdisyonKalemleri");
        }
    }
}
