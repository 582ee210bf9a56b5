/*
 * Up adds the SayimDokumu column to the Vardiyalar table and Down removes it, matching the
 * 400-character nullable string property on Vardiya in the target model.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    public partial class VardiyaSayimDokumu : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing shift rows stay valid with no default value.
            migrationBuilder.AddColumn<string>(
                name: "SayimDokumu",
                table: "Vardiyalar",
                type: "character varying(400)",
                maxLength: 400,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any values stored in the column are lost on rollback.
            migrationBuilder.DropColumn(
                name: "SayimDokumu",
                table: "Vardiyalar");
        }
    }
}
