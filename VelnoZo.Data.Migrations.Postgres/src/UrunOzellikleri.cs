/*
 * Entity Framework Core migration for PostgreSQL that adds a product options schema. Up adds two
 * flags to Urunler and a nullable JSON text column to SatisSatirlari and AdisyonKalemleri. It then
 * creates OzellikSablonlari, then UrunOzellikleri (which references it and Urunler), then their
 * indexes. Down undoes these steps in reverse dependency order.
 */
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    public partial class UrunOzellikleri : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows get false from defaultValue. Without a default, adding a non-nullable
            // column to a table that already has rows would fail.
            migrationBuilder.AddColumn<bool>(
                name: "OzellikAktifMi",
                table: "Urunler",
                type: "boolean",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "OzellikZorunluMu",
                table: "Urunler",
                type: "boolean",
                nullable: false,
                defaultValue: false);

            // Nullable with no default, so rows that already exist get NULL. The character
            // varying(4000) type makes PostgreSQL reject strings longer than 4000 characters.
            migrationBuilder.AddColumn<string>(
                name: "OzelliklerJson",
                table: "SatisSatirlari",
                type: "character varying(4000)",
                maxLength: 4000,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "OzelliklerJson",
                table: "AdisyonKalemleri",
                type: "character varying(4000)",
                maxLength: 4000,
                nullable: true);

            // This table is created before UrunOzellikleri because that table's SablonId foreign
            // key must point at an existing table.
            migrationBuilder.CreateTable(
                name: "OzellikSablonlari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Ad = table.Column<string>(type: "character varying(100)", maxLength: 100, nullable: false),
                    Aktif = table.Column<bool>(type: "boolean", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    // Id is a uuid with no database default, so each insert must supply its own
                    // Guid.
                    table.PrimaryKey("PK_OzellikSablonlari", x => x.Id);
                });

            // UrunId and SablonId are both nullable. Nothing in this definition requires exactly
            // one of them to be set, so a row may reference a product, a template, both, or
            // neither.
            migrationBuilder.CreateTable(
                name: "UrunOzellikleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    UrunId = table.Column<Guid>(type: "uuid", nullable: true),
                    SablonId = table.Column<Guid>(type: "uuid", nullable: true),
                    GrupAdi = table.Column<string>(type: "character varying(60)", maxLength: 60, nullable: false),
                    Ad = table.Column<string>(type: "character varying(80)", maxLength: 80, nullable: false),
                    EkFiyat = table.Column<long>(type: "bigint", nullable: false),
                    SiraNo = table.Column<int>(type: "integer", nullable: false),
                    Aktif = table.Column<bool>(type: "boolean", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UrunOzellikleri", x => x.Id);
                    // With Cascade, deleting an OzellikSablonlari row physically deletes every
                    // UrunOzellikleri row whose SablonId points at it. Changing Silindi to true is
                    // only an update and triggers nothing.
                    table.ForeignKey(
                        name: "FK_UrunOzellikleri_OzellikSablonlari_SablonId",
                        column: x => x.SablonId,
                        principalTable: "OzellikSablonlari",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting a Urunler row likewise removes all its UrunOzellikleri rows.
                    table.ForeignKey(
                        name: "FK_UrunOzellikleri_Urunler_UrunId",
                        column: x => x.UrunId,
                        principalTable: "Urunler",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // The filter is raw SQL, so Silindi keeps its quotes to match the case-sensitive
            // column name. Uniqueness of Ad applies only to rows where Silindi is false. For
            // example, two rows named "X" can coexist if one has Silindi true, but a second live
            // "X" is rejected.
            migrationBuilder.CreateIndex(
                name: "IX_OzellikSablonlari_Ad",
                table: "OzellikSablonlari",
                column: "Ad",
                unique: true,
                filter: "NOT \"Silindi\"");

            migrationBuilder.CreateIndex(
                name: "IX_OzellikSablonlari_GuncellemeZamani",
                table: "OzellikSablonlari",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_UrunOzellikleri_GuncellemeZamani",
                table: "UrunOzellikleri",
                column: "GuncellemeZamani");

            // The index is not unique, so two rows with the same SablonId may share a SiraNo.
            // Because SablonId is the leading column, the index also serves lookups by SablonId
            // alone, returning rows already ordered by SiraNo.
            migrationBuilder.CreateIndex(
                name: "IX_UrunOzellikleri_SablonId_SiraNo",
                table: "UrunOzellikleri",
                columns: ["SablonId", "SiraNo"]);

            migrationBuilder.CreateIndex(
                name: "IX_UrunOzellikleri_UrunId_SiraNo",
                table: "UrunOzellikleri",
                columns: ["UrunId", "SiraNo"]);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // UrunOzellikleri is dropped first because its foreign key depends on
            // OzellikSablonlari. Dropping a table also removes its indexes and constraints.
            migrationBuilder.DropTable(
                name: "UrunOzellikleri");

            migrationBuilder.DropTable(
                name: "OzellikSablonlari");

            // Dropping these columns permanently discards their values, so a rollback followed by
            // reapplying Up resets the flags to false and the JSON columns to NULL.
            migrationBuilder.DropColumn(
                name: "OzellikAktifMi",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "OzellikZorunluMu",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "OzelliklerJson",
                table: "SatisSatirlari");

            migrationBuilder.DropColumn(
                name: "OzelliklerJson",
                table: "AdisyonKalemleri");
        }
    }
}
