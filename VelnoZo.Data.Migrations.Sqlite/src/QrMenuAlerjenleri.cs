/*
 * Adds four columns to the Urunler table in Up and drops the same four in Down, so rolling back
 * returns the table to its earlier shape. Existing rows receive 0 in the two required integer
 * columns and null in the two optional ones.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class QrMenuAlerjenleri : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // SQLite can only add a NOT NULL column to a table that has rows if the column has a
            // default, so existing rows get 0.
            migrationBuilder.AddColumn<int>(
                name: "AlerjenBayraklari",
                table: "Urunler",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0);

            // Same rule as above: required, with 0 for existing rows.
            migrationBuilder.AddColumn<int>(
                name: "DiyetBayraklari",
                table: "Urunler",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0);

            // SQLite does not enforce the 1000-character limit on TEXT; it is only recorded for EF
            // Core.
            migrationBuilder.AddColumn<string>(
                name: "Icindekiler",
                table: "Urunler",
                type: "TEXT",
                maxLength: 1000,
                nullable: true);

            // Nullable, so existing rows are left empty and need no default.
            migrationBuilder.AddColumn<int>(
                name: "Kalori",
                table: "Urunler",
                type: "INTEGER",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down removes the columns in the same order Up added them.
            migrationBuilder.DropColumn(
                name: "AlerjenBayraklari",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "DiyetBayraklari",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "Icindekiler",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "Kalori",
                table: "Urunler");
        }
    }
}
