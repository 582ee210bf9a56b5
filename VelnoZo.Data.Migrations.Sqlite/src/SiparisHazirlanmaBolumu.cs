/*
 * Adds a nullable HazirlanmaBolumu text column of at most 40 characters to the Urunler table; Down
 * removes it again.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class SiparisHazirlanmaBolumu : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing product rows need no default value and hold
            // null after the upgrade.
            migrationBuilder.AddColumn<string>(
                name: "HazirlanmaBolumu",
                table: "Urunler",
                type: "TEXT",
                maxLength: 40,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any values already stored in it.
            migrationBuilder.DropColumn(
                name: "HazirlanmaBolumu",
                table: "Urunler");
        }
    }
}
