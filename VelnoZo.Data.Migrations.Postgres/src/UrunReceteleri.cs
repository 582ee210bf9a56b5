/*
 * EF Core migration for PostgreSQL that adds the UrunReceteleri table, whose rows link one Urunler
 * row to another through UrunId and MalzemeUrunId. It also adds a ReceteStokModu column to Urunler
 * and a BirimMaliyet column to SatisSatirlari. Up adds the columns, creates the table with its
 * foreign keys, then builds its indexes. Down undoes this by dropping the table first and then the
 * two columns.
 */
using System;
using VelnoZo.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261120103252_UrunReceteleri")]
    public partial class UrunReceteleri : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so every existing Urunler row receives
            // "YalnizMalzemeler" when the column is added. Any later value must fit within 32
            // characters.
            migrationBuilder.AddColumn<string>(
                name: "ReceteStokModu",
                table: "Urunler",
                type: "character varying(32)",
                maxLength: 32,
                nullable: false,
                defaultValue: "YalnizMalzemeler");

            // Existing SatisSatirlari rows receive 0 here, because the column cannot be null.
            migrationBuilder.AddColumn<long>(
                name: "BirimMaliyet",
                table: "SatisSatirlari",
                type: "bigint",
                nullable: false,
                defaultValue: 0L);

            // None of these columns is nullable or has a default, so each insert must supply every
            // value, including Silindi and Surum.
            migrationBuilder.CreateTable(
                name: "UrunReceteleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    UrunId = table.Column<Guid>(type: "uuid", nullable: false),
                    MalzemeUrunId = table.Column<Guid>(type: "uuid", nullable: false),
                    Miktar = table.Column<long>(type: "bigint", nullable: false),
                    SiraNo = table.Column<int>(type: "integer", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UrunReceteleri", x => x.Id);
                    // With NoAction, deleting an Urunler row that is still referenced by either
                    // column fails rather than cascading to the recipe rows.
                    table.ForeignKey(
                        name: "FK_UrunReceteleri_Urunler_MalzemeUrunId",
                        column: x => x.MalzemeUrunId,
                        principalTable: "Urunler",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_UrunReceteleri_Urunler_UrunId",
                        column: x => x.UrunId,
                        principalTable: "Urunler",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.NoAction);
                });

            migrationBuilder.CreateIndex(
                name: "IX_UrunReceteleri_GuncellemeZamani",
                table: "UrunReceteleri",
                column: "GuncellemeZamani");

            // Indexes the referencing column so that lookups by ingredient product do not require
            // a table scan.
            migrationBuilder.CreateIndex(
                name: "IX_UrunReceteleri_MalzemeUrunId",
                table: "UrunReceteleri",
                column: "MalzemeUrunId");

            // Uniqueness holds only among rows where Silindi is false. For example, one
            // soft-deleted row and one live row with the same pair may coexist, but two live rows
            // with that pair are rejected.
            migrationBuilder.CreateIndex(
                name: "IX_UrunReceteleri_UrunId_MalzemeUrunId",
                table: "UrunReceteleri",
                columns: new[] { "UrunId", "MalzemeUrunId" },
                unique: true,
                filter: "NOT \"Silindi\"");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its keys and indexes. The column drops that follow
            // discard any stored values.
            migrationBuilder.DropTable(
                name: "UrunReceteleri");

            migrationBuilder.DropColumn(
                name: "ReceteStokModu",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "BirimMaliyet",
                table: "SatisSatirlari");
        }
    }
}
