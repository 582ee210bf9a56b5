/*
 * Entity Framework Core migration for SQLite that adds a text column ReceteStokModu to Urunler, an
 * integer column BirimMaliyet to SatisSatirlari, and a new UrunReceteleri table whose rows link
 * two Urunler rows with a quantity and an order number. Up applies these changes and Down reverses
 * them, dropping the table before the two columns.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations;

/// <inheritdoc />
[DbContext(typeof(PosDbContext))]
[Migration("20261120103246_UrunReceteleri")]
public partial class UrunReceteleri : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // The column is non-null, so every existing Urunler row is filled with "YalnizMalzemeler";
        // values may be at most 32 characters.
        migrationBuilder.AddColumn<string>(
            name: "ReceteStokModu",
            table: "Urunler",
            type: "TEXT",
            maxLength: 32,
            nullable: false,
            defaultValue: "YalnizMalzemeler");

        // Existing SatisSatirlari rows get 0 so the non-null column can be added.
        migrationBuilder.AddColumn<long>(
            name: "BirimMaliyet",
            table: "SatisSatirlari",
            type: "INTEGER",
            nullable: false,
            defaultValue: 0L);

        migrationBuilder.CreateTable(
            name: "UrunReceteleri",
            columns: table => new
            {
                Id = table.Column<Guid>(type: "TEXT", nullable: false),
                UrunId = table.Column<Guid>(type: "TEXT", nullable: false),
                MalzemeUrunId = table.Column<Guid>(type: "TEXT", nullable: false),
                Miktar = table.Column<long>(type: "INTEGER", nullable: false),
                SiraNo = table.Column<int>(type: "INTEGER", nullable: false),
                OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                Surum = table.Column<long>(type: "INTEGER", nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_UrunReceteleri", x => x.Id);
                // With NoAction on both foreign keys, deleting an Urunler row is not cascaded to
                // the rows here that reference it.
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

        // Lookups by UrunId alone can use the composite index below, whose first column is UrunId.
        migrationBuilder.CreateIndex(
            name: "IX_UrunReceteleri_MalzemeUrunId",
            table: "UrunReceteleri",
            column: "MalzemeUrunId");

        // Uniqueness applies only to rows where Silindi is false: a pair of UrunId and
        // MalzemeUrunId that was soft-deleted can be added again, but two live rows with the same
        // pair are rejected.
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
        // Dropping the table also removes its indexes and foreign keys.
        migrationBuilder.DropTable(
            name: "UrunReceteleri");

        // Stored values in both columns are lost; running Up again restores only the defaults.
        migrationBuilder.DropColumn(
            name: "ReceteStokModu",
            table: "Urunler");

        migrationBuilder.DropColumn(
            name: "BirimMaliyet",
            table: "SatisSatirlari");
    }
}
