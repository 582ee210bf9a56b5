/*
 * EF Core migration that adds a non-nullable boolean PinDegistirilmeli column to Personeller, and
 * drops it on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261130032529_PersonelPinDegistirilmeli")]
    public partial class PersonelPinDegistirilmeli : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is non-nullable, rows already in the table need a value, so the
            // default false fills them.
            migrationBuilder.AddColumn<bool>(
                name: "PinDegistirilmeli",
                table: "Personeller",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values, and reapplying Up resets every row
            // to false.
            migrationBuilder.DropColumn(
                name: "PinDegistirilmeli",
                table: "Personeller");
        }
    }
}
