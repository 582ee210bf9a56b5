using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261204003009_FavoriEkrani")]
    public partial class FavoriEkrani : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverting deletes every stored tile layout; this table is dropped first so no
            // remaining row can still point at a tab when the tabs table goes.
            migrationBuilder.DropTable(
                name: "FavoriDosemeleri");

            // Dropping the tabs table last keeps the rollback order the reverse of creation.
            migrationBuilder.DropTable(
                name: "FavoriSekmeleri");
        }
    }
}
