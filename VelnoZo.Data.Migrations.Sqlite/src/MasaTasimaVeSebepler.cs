/*
 * An Entity Framework Core migration that adds two optional text columns to the AdisyonKalemleri
 * table, each capped at 200 characters, and removes them again on rollback.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class MasaTasimaVeSebepler : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable, the column can be added to a table that already has rows without
            // giving a default value.
            migrationBuilder.AddColumn<string>(
                name: "IkramSebebi",
                table: "AdisyonKalemleri",
                type: "TEXT",
                maxLength: 200,
                nullable: true);

            // The columns are added in the same order they are dropped in Down.
            migrationBuilder.AddColumn<string>(
                name: "IptalSebebi",
                table: "AdisyonKalemleri",
                type: "TEXT",
                maxLength: 200,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any values already stored in these columns.
            migrationBuilder.DropColumn(
                name: "IkramSebebi",
                table: "AdisyonKalemleri");

            migrationBuilder.DropColumn(
                name: "IptalSebebi",
                table: "AdisyonKalemleri");
        }
    }
}
