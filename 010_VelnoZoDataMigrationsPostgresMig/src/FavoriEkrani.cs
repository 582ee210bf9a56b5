using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using VelnoZo.Data;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20261204003031_FavoriEkrani")]
    public partial class FavoriEkrani : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back deletes every stored favourite tile and tab. Tiles belong to tabs, so
            // their table is dropped before the tab table.
            migrationBuilder.DropTable(
                name: "FavoriDosemeleri");

            migrationBuilder.DropTable(
                name: "FavoriSekmeleri");
        }
    }
}
