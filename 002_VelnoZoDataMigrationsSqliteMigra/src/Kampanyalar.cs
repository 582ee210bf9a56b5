#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261120061850_Kampanyalar")]
    public partial class Kampanyalar : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the campaign table first leaves the per-line campaign columns as plain
            // values, so nothing is left pointing at it. Data in these columns is lost on
            // rollback.
            migrationBuilder.DropTable(
                name: "Kampanyalar");

            // On SQLite, each dropped column may make the provider rebuild the whole table.
            migrationBuilder.DropColumn(
                name: "KampanyaAdi",
                table: "SatisSatirlari");

            migrationBuilder.DropColumn(
                name: "KampanyaIndirimi",
                table: "SatisSatirlari");

            migrationBuilder.DropColumn(
                name: "KampanyaAdi",
                table: "AdisyonKalemleri");

            migrationBuilder.DropColumn(
                name: "KampanyaId",
                table: "AdisyonKalemleri");

            migrationBuilder.DropColumn(
                name: "KampanyaIndirimi",
                table: "AdisyonKalemleri");
        }
    }
}
