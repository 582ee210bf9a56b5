/*
 * Adds four columns to the Urunler table in Up and drops the same four in Down, so rolling back
 * discards whatever values they hold. The two int columns are non-nullable with a default, while
 * the text and Kalori columns are nullable.
 */
#nullable disable
using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    public partial class QrMenuAlerjenleri : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of 0 gives rows that already exist a value, which Postgres needs before
            // it can add a NOT NULL column to a non-empty table.
            migrationBuilder.AddColumn<int>(
                name: "AlerjenBayraklari",
                table: "Urunler",
                type: "integer",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "DiyetBayraklari",
                table: "Urunler",
                type: "integer",
                nullable: false,
                defaultValue: 0);

            // The 1000-character limit appears both in the column type and in maxLength, so the
            // two should be changed together.
            migrationBuilder.AddColumn<string>(
                name: "Icindekiler",
                table: "Urunler",
                type: "character varying(1000)",
                maxLength: 1000,
                nullable: true);

            // With no default set, rows that already exist get null here.
            migrationBuilder.AddColumn<int>(
                name: "Kalori",
                table: "Urunler",
                type: "integer",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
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
