/*
 * Adds cafe-mode columns to Urunler, Kategoriler and Satislar, then indexes Urunler.KafeKategoriId
 * and links it to Kategoriler. Up only alters these existing tables. Down undoes the steps in
 * reverse dependency order.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    public partial class KafeModu : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable and has no default, so existing products get NULL. The
            // database rejects any value longer than 9 characters.
            migrationBuilder.AddColumn<string>(
                name: "KafeKartRengi",
                table: "Urunler",
                type: "character varying(9)",
                maxLength: 9,
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "KafeKategoriId",
                table: "Urunler",
                type: "uuid",
                nullable: true);

            // A non-nullable column needs a default so that existing product rows can be filled.
            // They get false, the same as the entity's default, so no existing product shows in
            // cafe mode until it is switched on.
            migrationBuilder.AddColumn<bool>(
                name: "KafeModundaGoster",
                table: "Urunler",
                type: "boolean",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<int>(
                name: "KafeSiraNo",
                table: "Urunler",
                type: "integer",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "CagriNo",
                table: "Satislar",
                type: "integer",
                nullable: true);

            // Categories get true instead, which is also the entity's default. Every existing
            // category therefore shows in cafe mode as soon as this runs.
            migrationBuilder.AddColumn<bool>(
                name: "KafeModundaGoster",
                table: "Kategoriler",
                type: "boolean",
                nullable: false,
                defaultValue: true);

            // All existing categories get 0, so their cafe order is a tie until they are
            // renumbered.
            migrationBuilder.AddColumn<int>(
                name: "KafeSiraNo",
                table: "Kategoriler",
                type: "integer",
                nullable: false,
                defaultValue: 0);

            // This index serves joins and lookups on the foreign key added next.
            migrationBuilder.CreateIndex(
                name: "IX_Urunler_KafeKategoriId",
                table: "Urunler",
                column: "KafeKategoriId");

            // No onDelete is given, so the library default of NoAction applies. The database
            // rejects deleting a category that is still referenced through a product's
            // KafeKategoriId.
            migrationBuilder.AddForeignKey(
                name: "FK_Urunler_Kategoriler_KafeKategoriId",
                table: "Urunler",
                column: "KafeKategoriId",
                principalTable: "Kategoriler",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key is dropped before its index and column, so each named object still
            // exists when its drop runs.
            migrationBuilder.DropForeignKey(
                name: "FK_Urunler_Kategoriler_KafeKategoriId",
                table: "Urunler");

            migrationBuilder.DropIndex(
                name: "IX_Urunler_KafeKategoriId",
                table: "Urunler");

            // Dropping these columns loses the cafe settings stored in them. Running Up again
            // restores only the defaults.
            migrationBuilder.DropColumn(
                name: "KafeKartRengi",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "KafeKategoriId",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "KafeModundaGoster",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "KafeSiraNo",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "CagriNo",
                table: "Satislar");

            migrationBuilder.DropColumn(
                name: "KafeModundaGoster",
                table: "Kategoriler");

            migrationBuilder.DropColumn(
                name: "KafeSiraNo",
                table: "Kategoriler");
        }
    }
}
