/*
 * Adds a nullable IadeSirasi column to Satislar and swaps the index on IadeKaynakSatisId for a
 * unique index on both columns. Down undoes these steps in reverse order.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class IadeSirasiEklendi : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_Satislar_IadeKaynakSatisId",
                table: "Satislar");

            // Because the column is nullable, existing rows get NULL and need no default.
            migrationBuilder.AddColumn<int>(
                name: "IadeSirasi",
                table: "Satislar",
                type: "INTEGER",
                nullable: true);

            // SQLite treats NULLs as distinct, so only rows with the same source sale and the same
            // non-null sequence collide. The leading column still serves lookups by
            // IadeKaynakSatisId alone.
            migrationBuilder.CreateIndex(
                name: "IX_Satislar_IadeKaynakSatisId_IadeSirasi",
                table: "Satislar",
                columns: new[] { "IadeKaynakSatisId", "IadeSirasi" },
                unique: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The index is dropped before the column it covers.
            migrationBuilder.DropIndex(
                name: "IX_Satislar_IadeKaynakSatisId_IadeSirasi",
                table: "Satislar");

            migrationBuilder.DropColumn(
                name: "IadeSirasi",
                table: "Satislar");

            migrationBuilder.CreateIndex(
                name: "IX_Satislar_IadeKaynakSatisId",
                table: "Satislar",
                column: "IadeKaynakSatisId");
        }
    }
}
