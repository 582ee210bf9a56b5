/*
 * Adds a nullable integer IadeSirasi column to Satislar and replaces the plain index on
 * IadeKaynakSatisId with a unique index over both columns; Down undoes these steps in reverse
 * order.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    public partial class IadeSirasiEklendi : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The single-column index is dropped because the composite index created below starts
            // with the same column.
            migrationBuilder.DropIndex(
                name: "IX_Satislar_IadeKaynakSatisId",
                table: "Satislar");

            // Nullable, so existing rows need no value and keep NULL.
            migrationBuilder.AddColumn<int>(
                name: "IadeSirasi",
                table: "Satislar",
                type: "integer",
                nullable: true);

            // PostgreSQL treats NULLs as distinct in unique indexes, so rows with NULL IadeSirasi
            // never conflict, while two rows with IadeKaynakSatisId 5 and IadeSirasi 1 would.
            migrationBuilder.CreateIndex(
                name: "IX_Satislar_IadeKaynakSatisId_IadeSirasi",
                table: "Satislar",
                columns: ["IadeKaynakSatisId", "IadeSirasi"],
                unique: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_Satislar_IadeKaynakSatisId_IadeSirasi",
                table: "Satislar");

            migrationBuilder.DropColumn(
                name: "IadeSirasi",
                table: "Satislar");

            // Recreated without uniqueness, matching the index that Up removed.
            migrationBuilder.CreateIndex(
                name: "IX_Satislar_IadeKaynakSatisId",
                table: "Satislar",
                column: "IadeKaynakSatisId");
        }
    }
}
