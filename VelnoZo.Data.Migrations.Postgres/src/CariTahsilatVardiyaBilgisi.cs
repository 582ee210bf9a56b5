/*
 * Adds two nullable columns, TahsilatTuru and VardiyaId, to CariHareketler. VardiyaId is indexed
 * and tied to Vardiyalar by a foreign key. Down undoes these steps in reverse order.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    public partial class CariTahsilatVardiyaBilgisi : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable with no default, so existing rows get NULL here. The 32-character limit
            // matches the model's HasMaxLength(32).
            migrationBuilder.AddColumn<string>(
                name: "TahsilatTuru",
                table: "CariHareketler",
                type: "character varying(32)",
                maxLength: 32,
                nullable: true);

            // Nullable because existing rows have no shift to point at. The model declares
            // VardiyaId as Guid?.
            migrationBuilder.AddColumn<Guid>(
                name: "VardiyaId",
                table: "CariHareketler",
                type: "uuid",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_CariHareketler_VardiyaId",
                table: "CariHareketler",
                column: "VardiyaId");

            // No onDelete is given, so the default NoAction applies. Deleting a Vardiyalar row
            // fails while any CariHareketler row references it.
            migrationBuilder.AddForeignKey(
                name: "FK_CariHareketler_Vardiyalar_VardiyaId",
                table: "CariHareketler",
                column: "VardiyaId",
                principalTable: "Vardiyalar",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_CariHareketler_Vardiyalar_VardiyaId",
                table: "CariHareketler");

            migrationBuilder.DropIndex(
                name: "IX_CariHareketler_VardiyaId",
                table: "CariHareketler");

            migrationBuilder.DropColumn(
                name: "TahsilatTuru",
                table: "CariHareketler");

            // Dropping the column discards every stored shift link, and a later Up brings them
            // back as NULL.
            migrationBuilder.DropColumn(
                name: "VardiyaId",
                table: "CariHareketler");
        }
    }
}
