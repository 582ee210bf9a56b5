/*
 * Adds six columns on upgrade and drops the same six on downgrade, so Down reverses Up exactly.
 * Urunler gains two optional text fields and two flags, and Kategoriler gains a flag plus an
 * ordering integer. The companion partial class records the model these columns produce.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class QrMenu : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in the table get NULL and need no default value.
            migrationBuilder.AddColumn<string>(
                name: "AlerjenEtiketleri",
                table: "Urunler",
                type: "TEXT",
                maxLength: 200,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "QrAciklama",
                table: "Urunler",
                type: "TEXT",
                maxLength: 500,
                nullable: true);

            // A non-nullable column needs a default for existing rows; SQLite stores bools as
            // INTEGER, so every existing product starts as 1 (true).
            migrationBuilder.AddColumn<bool>(
                name: "QrMenudeGoster",
                table: "Urunler",
                type: "INTEGER",
                nullable: false,
                defaultValue: true);

            // Existing products start as 0 (false).
            migrationBuilder.AddColumn<bool>(
                name: "TukendiMi",
                table: "Urunler",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            // Existing categories also start as shown.
            migrationBuilder.AddColumn<bool>(
                name: "QrMenudeGoster",
                table: "Kategoriler",
                type: "INTEGER",
                nullable: false,
                defaultValue: true);

            // Every existing category gets 0, so all of them tie until they are given an order.
            migrationBuilder.AddColumn<int>(
                name: "QrSiraNo",
                table: "Kategoriler",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping these columns discards any values written to them after Up ran.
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
