/*
 * Up extends the UrunOzellikleri table with three non-null columns and creates two new tables,
 * UrunOzellikGruplari and UrunReceteleri, whose rows hang off Urunler through foreign keys and
 * carry the soft-delete flag Silindi and the Surum counter. Down removes the same objects.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class OzellikGrubuVePorsiyon : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing UrunOzellikleri rows receive the default value, so the NOT NULL constraint
            // holds for rows that were there before this migration.
            migrationBuilder.AddColumn<string>(
                name: "GrupAdi",
                table: "UrunOzellikleri",
                type: "TEXT",
                maxLength: 60,
                nullable: false,
                defaultValue: "");

            // The bool is stored as an INTEGER column, and existing rows start as false (0).
            migrationBuilder.AddColumn<bool>(
                name: "Malzemesiz",
                table: "UrunOzellikleri",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            // Rows that already exist get 0 here, not any other multiplier.
            migrationBuilder.AddColumn<int>(
                name: "PorsiyonKatsayisi",
                table: "UrunOzellikleri",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0);

            // EnAz and EnCok are plain integers. The schema adds no check between them, so any
            // rule relating the two lives outside the database.
            migrationBuilder.CreateTable(
                name: "UrunOzellikGruplari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    UrunId = table.Column<Guid>(type: "TEXT", nullable: false),
                    GrupAdi = table.Column<string>(type: "TEXT", maxLength: 60, nullable: false),
                    EnAz = table.Column<int>(type: "INTEGER", nullable: false),
                    EnCok = table.Column<int>(type: "INTEGER", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UrunOzellikGruplari", x => x.Id);
                    // With Cascade, deleting a product row also deletes all of its group rows.
                    table.ForeignKey(
                        name: "FK_UrunOzellikGruplari_Urunler_UrunId",
                        column: x => x.UrunId,
                        principalTable: "Urunler",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Each row links two Urunler rows: the product (UrunId) and an ingredient product
            // (MalzemeUrunId), with a quantity and an order number.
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
                    // With Restrict, a product cannot be deleted while any recipe row still names
                    // it as an ingredient, even a row with Silindi set.
                    table.ForeignKey(
                        name: "FK_UrunReceteleri_Urunler_MalzemeUrunId",
                        column: x => x.MalzemeUrunId,
                        principalTable: "Urunler",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // Cascade here means deleting the product itself removes its own recipe rows.
                    // The Restrict rule above can still block that delete if the product is an
                    // ingredient elsewhere.
                    table.ForeignKey(
                        name: "FK_UrunReceteleri_Urunler_UrunId",
                        column: x => x.UrunId,
                        principalTable: "Urunler",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // An index on update time, used for range queries over recently changed rows.
            migrationBuilder.CreateIndex(
                name: "IX_UrunOzellikGruplari_GuncellemeZamani",
                table: "UrunOzellikGruplari",
                column: "GuncellemeZamani");

            // Uniqueness applies only to rows with Silindi false. For example, after a product's
            // group "Sos" is soft-deleted, a new "Sos" group can be added for the same product.
            migrationBuilder.CreateIndex(
                name: "IX_UrunOzellikGruplari_UrunId_GrupAdi",
                table: "UrunOzellikGruplari",
                columns: new[] { "UrunId", "GrupAdi" },
                unique: true,
                filter: "NOT \"Silindi\"");

            migrationBuilder.CreateIndex(
                name: "IX_UrunReceteleri_GuncellemeZamani",
                table: "UrunReceteleri",
                column: "GuncellemeZamani");

            // Supports lookups by ingredient, such as the Restrict check when a product is
            // deleted.
            migrationBuilder.CreateIndex(
                name: "IX_UrunReceteleri_MalzemeUrunId",
                table: "UrunReceteleri",
                column: "MalzemeUrunId");

            // Among live rows, a product can list the same ingredient only once. Soft-deleted rows
            // do not count.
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
            // Dropping the tables also drops their indexes and foreign keys, so those objects need
            // no separate steps.
            migrationBuilder.DropTable(
                name: "UrunOzellikGruplari");

            migrationBuilder.DropTable(
                name: "UrunReceteleri");

            // Dropping these columns discards whatever values were stored in them. Re-running Up
            // afterwards restores only the defaults.
            migrationBuilder.DropColumn(
                name: "GrupAdi",
                table: "UrunOzellikleri");

            migrationBuilder.DropColumn(
                name: "Malzemesiz",
                table: "UrunOzellikleri");

            migrationBuilder.DropColumn(
                name: "PorsiyonKatsayisi",
                table: "UrunOzellikleri");
        }
    }
}
