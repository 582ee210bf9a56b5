/*
 * Rolls back an Entity Framework Core migration by dropping the PlatformSiparisleri table.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    public partial class PlatformSiparisleri : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also deletes every row in it, so rolling back this migration
            // loses all data stored there.
            migrationBuilder.DropTable(
                name: "PlatformSiparisleri");
        }
    }
}
