/*
 * Adds a nullable 400-character SayimDokumu text column to the Vardiyalar table on upgrade and
 * removes it on rollback.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class VardiyaSayimDokumu : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing Vardiyalar rows need no default value when the column is
            // added.
            migrationBuilder.AddColumn<string>(
                name: "SayimDokumu",
                table: "Vardiyalar",
                type: "TEXT",
                maxLength: 400,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards every stored SayimDokumu value, and running Up again brings
            // the column back empty.
            migrationBuilder.DropColumn(
                name: "SayimDokumu",
                table: "Vardiyalar");
        }
    }
}
