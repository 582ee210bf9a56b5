/*
 * An Entity Framework Core migration for SQLite that adds two tables with their indexes:
 * FavoriSekmeleri, and FavoriDosemeleri, where each row belongs to one FavoriSekmeleri row and
 * references one Urunler row. Down undoes Up in reverse dependency order. Guid and DateTime values
 * are stored as TEXT, and bool and long values as INTEGER, since SQLite has no dedicated column
 * types for them.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261204003009_FavoriEkrani")]
    public partial class FavoriEkrani : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // FavoriSekmeleri is created first because FavoriDosemeleri's foreign key points at
            // it. The maxLength values are kept in the model, but SQLite does not enforce a length
            // on TEXT columns.
            migrationBuilder.CreateTable(
                name: "FavoriSekmeleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Ad = table.Column<string>(type: "TEXT", maxLength: 40, nullable: false),
                    Renk = table.Column<string>(type: "TEXT", maxLength: 7, nullable: true),
                    SiraNo = table.Column<int>(type: "INTEGER", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // Only Id is the key, so Ad and SiraNo values may repeat across rows.
                    table.PrimaryKey("PK_FavoriSekmeleri", x => x.Id);
                });

            // Resim holds raw image bytes in a BLOB. ResimIcerikTuru is a separate nullable text
            // column, so either one can be null without the other.
            migrationBuilder.CreateTable(
                name: "FavoriDosemeleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    SekmeId = table.Column<Guid>(type: "TEXT", nullable: false),
                    UrunId = table.Column<Guid>(type: "TEXT", nullable: false),
                    SiraNo = table.Column<int>(type: "INTEGER", nullable: false),
                    Etiket = table.Column<string>(type: "TEXT", maxLength: 30, nullable: true),
                    Resim = table.Column<byte[]>(type: "BLOB", nullable: true),
                    ResimIcerikTuru = table.Column<string>(type: "TEXT", maxLength: 32, nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FavoriDosemeleri", x => x.Id);
                    // Deleting a FavoriSekmeleri row also deletes every FavoriDosemeleri row whose
                    // SekmeId matches it.
                    table.ForeignKey(
                        name: "FK_FavoriDosemeleri_FavoriSekmeleri_SekmeId",
                        column: x => x.SekmeId,
                        principalTable: "FavoriSekmeleri",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Urunler must already exist when Up runs. Deleting a row there also removes
                    // its FavoriDosemeleri rows.
                    table.ForeignKey(
                        name: "FK_FavoriDosemeleri_Urunler_UrunId",
                        column: x => x.UrunId,
                        principalTable: "Urunler",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateIndex(
                name: "IX_FavoriDosemeleri_GuncellemeZamani",
                table: "FavoriDosemeleri",
                column: "GuncellemeZamani");

            // This index is not unique, so two rows in the same SekmeId can share a SiraNo.
            migrationBuilder.CreateIndex(
                name: "IX_FavoriDosemeleri_SekmeId_SiraNo",
                table: "FavoriDosemeleri",
                columns: new[] { "SekmeId", "SiraNo" });

            // The filter leaves rows with Silindi true out of the index. For example, SekmeId A
            // with UrunId P can have only one row where Silindi is false, but any number of rows
            // where Silindi is true.
            migrationBuilder.CreateIndex(
                name: "IX_FavoriDosemeleri_SekmeId_UrunId",
                table: "FavoriDosemeleri",
                columns: new[] { "SekmeId", "UrunId" },
                unique: true,
                filter: "NOT \"Silindi\"");

            // The two composite indexes start with SekmeId, so lookups by UrunId alone, such as
            // the cascade from Urunler, need this separate index.
            migrationBuilder.CreateIndex(
                name: "IX_FavoriDosemeleri_UrunId",
                table: "FavoriDosemeleri",
                column: "UrunId");

            migrationBuilder.CreateIndex(
                name: "IX_FavoriSekmeleri_GuncellemeZamani",
                table: "FavoriSekmeleri",
                column: "GuncellemeZamani");

            // This index is not unique, so two FavoriSekmeleri rows can share the same SiraNo.
            migrationBuilder.CreateIndex(
                name: "IX_FavoriSekmeleri_SiraNo",
                table: "FavoriSekmeleri",
                column: "SiraNo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // FavoriDosemeleri is dropped first because its foreign key references
            // FavoriSekmeleri.
            migrationBuilder.DropTable(
                name: "FavoriDosemeleri");

            migrationBuilder.DropTable(
                name: "FavoriSekmeleri");
        }
    }
}
