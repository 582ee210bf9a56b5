/*
 * Adds two SQLite tables that hang off the existing OzellikSablonlari table: one links a template
 * to a category, a product or both (each reference nullable), and one holds per-template group
 * rules with lower and upper counts. Up first creates each table with its primary key and foreign
 * keys, then builds the indexes on them. Guid and DateTime columns are stored as TEXT, and bool
 * and long columns as INTEGER. Each of the three unique indexes ignores soft-deleted rows.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261201050253_OzellikGrubuAtamalari")]
    public partial class OzellikGrubuAtamalari : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only SablonId is required here. A row may leave KategoriId, UrunId or both null, and
            // no check constraint in this migration requires at least one of them.
            migrationBuilder.CreateTable(
                name: "OzellikSablonAtamalari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    SablonId = table.Column<Guid>(type: "TEXT", nullable: false),
                    KategoriId = table.Column<Guid>(type: "TEXT", nullable: true),
                    UrunId = table.Column<Guid>(type: "TEXT", nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OzellikSablonAtamalari", x => x.Id);
                    // Cascade means deleting a Kategoriler row also deletes every assignment row
                    // pointing at it, not just clears KategoriId.
                    table.ForeignKey(
                        name: "FK_OzellikSablonAtamalari_Kategoriler_KategoriId",
                        column: x => x.KategoriId,
                        principalTable: "Kategoriler",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting a template removes all of its assignments. The rules table below
                    // uses the same cascade, so both child tables empty together.
                    table.ForeignKey(
                        name: "FK_OzellikSablonAtamalari_OzellikSablonlari_SablonId",
                        column: x => x.SablonId,
                        principalTable: "OzellikSablonlari",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Product deletes cascade as well. A row set to both a category and a product
                    // is removed when either parent goes.
                    table.ForeignKey(
                        name: "FK_OzellikSablonAtamalari_Urunler_UrunId",
                        column: x => x.UrunId,
                        principalTable: "Urunler",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // GrupAdi is capped at 60 characters. EnAz and EnCok are plain integers with no
            // constraint here relating one to the other or forbidding negatives.
            migrationBuilder.CreateTable(
                name: "OzellikSablonKurallari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    SablonId = table.Column<Guid>(type: "TEXT", nullable: false),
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
                    table.PrimaryKey("PK_OzellikSablonKurallari", x => x.Id);
                    table.ForeignKey(
                        name: "FK_OzellikSablonKurallari_OzellikSablonlari_SablonId",
                        column: x => x.SablonId,
                        principalTable: "OzellikSablonlari",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Gives queries that filter or sort assignments by GuncellemeZamani an index. The
            // rules table gets the same index further down.
            migrationBuilder.CreateIndex(
                name: "IX_OzellikSablonAtamalari_GuncellemeZamani",
                table: "OzellikSablonAtamalari",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_OzellikSablonAtamalari_KategoriId",
                table: "OzellikSablonAtamalari",
                column: "KategoriId");

            // The filter makes uniqueness count only rows whose Silindi is 0. After the pair (A,
            // K) is soft-deleted, a new (A, K) row can be inserted. SQLite treats NULLs in unique
            // indexes as distinct, so several product-only rows with a null KategoriId never
            // collide here.
            migrationBuilder.CreateIndex(
                name: "IX_OzellikSablonAtamalari_SablonId_KategoriId",
                table: "OzellikSablonAtamalari",
                columns: new[] { "SablonId", "KategoriId" },
                unique: true,
                filter: "NOT \"Silindi\"");

            // This mirrors the category index for products. Category-only rows have a null UrunId
            // and so are not limited by this index.
            migrationBuilder.CreateIndex(
                name: "IX_OzellikSablonAtamalari_SablonId_UrunId",
                table: "OzellikSablonAtamalari",
                columns: new[] { "SablonId", "UrunId" },
                unique: true,
                filter: "NOT \"Silindi\"");

            migrationBuilder.CreateIndex(
                name: "IX_OzellikSablonAtamalari_UrunId",
                table: "OzellikSablonAtamalari",
                column: "UrunId");

            migrationBuilder.CreateIndex(
                name: "IX_OzellikSablonKurallari_GuncellemeZamani",
                table: "OzellikSablonKurallari",
                column: "GuncellemeZamani");

            // Among live rules, a group name may appear once per template. No collation is given,
            // so SQLite compares with its default binary collation, and names differing only in
            // letter case both pass.
            migrationBuilder.CreateIndex(
                name: "IX_OzellikSablonKurallari_SablonId_GrupAdi",
                table: "OzellikSablonKurallari",
                columns: new[] { "SablonId", "GrupAdi" },
                unique: true,
                filter: "NOT \"Silindi\"");
        }
    }
}
