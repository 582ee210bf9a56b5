using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using VelnoZo.Data;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20261130032522_PersonelPinDegistirilmeli")]
    public partial class PersonelPinDegistirilmeli : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Staff rows that already exist get false. Nothing in this migration sets the flag
            // true for anyone.
            migrationBuilder.AddColumn<bool>(
                name: "PinDegistirilmeli",
                table: "Personeller",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards which staff had the flag set.
            migrationBuilder.DropColumn(
                name: "PinDegistirilmeli",
                table: "Personeller");
        }
    }
}
