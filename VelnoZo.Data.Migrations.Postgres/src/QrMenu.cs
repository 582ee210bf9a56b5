/*
 * Adds to the Urunler and Kategoriler tables the six columns that the QrMenu model snapshot
 * declares on Urun and Kategori, and removes them again on rollback. Entity Framework Core runs Up
 * to apply the migration and Down to revert it, and Down drops exactly the columns Up adds. No
 * existing column or index is changed.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    public partial class QrMenu : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable text columns need no default, so existing products simply get null.
            migrationBuilder.AddColumn<string>(
                name: "AlerjenEtiketleri",
                table: "Urunler",
                type: "character varying(200)",
                maxLength: 200,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "QrAciklama",
                table: "Urunler",
                type: "character varying(500)",
                maxLength: 500,
                nullable: true);

            // The column is non-nullable, so the default fills rows already present and every
            // existing product becomes true here.
            migrationBuilder.AddColumn<bool>(
                name: "QrMenudeGoster",
                table: "Urunler",
                type: "boolean",
                nullable: false,
                defaultValue: true);

            // Existing products start as false.
            migrationBuilder.AddColumn<bool>(
                name: "TukendiMi",
                table: "Urunler",
                type: "boolean",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "QrMenudeGoster",
                table: "Kategoriler",
                type: "boolean",
                nullable: false,
                defaultValue: true);

            // Every existing category gets 0, so they all share the same position value.
            migrationBuilder.AddColumn<int>(
                name: "QrSiraNo",
                table: "Kategoriler",
                type: "integer",
                nullable: false,
                defaultValue: 0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping these columns discards any values stored in them; running Up again restores
            // only the defaults.
            migrationBuilder.DropColumn(
                name: "AlerjenEtiketleri",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "QrAciklama",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "QrMenudeGoster",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "TukendiMi",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "QrMenudeGoster",
                table: "Kategoriler");

            migrationBuilder.DropColumn(
                name: "QrSiraNo",
                table: "Kategoriler");
        }
    }
}
