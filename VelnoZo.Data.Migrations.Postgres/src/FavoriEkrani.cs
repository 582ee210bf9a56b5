/*
 * Creates the database schema for two related tables on PostgreSQL through Entity Framework Core.
 * Up creates FavoriSekmeleri, then FavoriDosemeleri, then their indexes; Down drops both tables in
 * the reverse order. Each FavoriDosemeleri row points to one FavoriSekmeleri row through SekmeId
 * and to one Urunler row through UrunId, so Urunler must already exist when Up runs. Both tables
 * have the same OlusturmaZamani, GuncellemeZamani, Silindi and Surum columns.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using VelnoZo.Data;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20261204003031_FavoriEkrani")]
    public partial class FavoriEkrani : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // No database default is declared for Id, so every insert must supply its own uuid.
            migrationBuilder.CreateTable(
                name: "FavoriSekmeleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Ad = table.Column<string>(type: "character varying(40)", maxLength: 40, nullable: false),
                    Renk = table.Column<string>(type: "character varying(7)", maxLength: 7, nullable: true),
                    SiraNo = table.Column<int>(type: "integer", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FavoriSekmeleri", x => x.Id);
                });

            // This table is created after FavoriSekmeleri because its foreign key needs that table
            // to exist. SekmeId and UrunId are non-nullable, so every row belongs to exactly one
            // tab and one product. Resim holds raw bytes inline, and ResimIcerikTuru is stored
            // beside it.
            migrationBuilder.CreateTable(
                name: "FavoriDosemeleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    SekmeId = table.Column<Guid>(type: "uuid", nullable: false),
                    UrunId = table.Column<Guid>(type: "uuid", nullable: false),
                    SiraNo = table.Column<int>(type: "integer", nullable: false),
                    Etiket = table.Column<string>(type: "character varying(30)", maxLength: 30, nullable: true),
                    Resim = table.Column<byte[]>(type: "bytea", nullable: true),
                    ResimIcerikTuru = table.Column<string>(type: "character varying(32)", maxLength: 32, nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FavoriDosemeleri", x => x.Id);
                    // Deleting a FavoriSekmeleri row also physically deletes its FavoriDosemeleri
                    // rows. Setting Silindi alone does not trigger this cascade.
                    table.ForeignKey(
                        name: "FK_FavoriDosemeleri_FavoriSekmeleri_SekmeId",
                        column: x => x.SekmeId,
                        principalTable: "FavoriSekmeleri",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Physically deleting an Urunler row likewise removes every FavoriDosemeleri
                    // row that refers to it, across all tabs.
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

            // This index is not unique, so two rows in the same tab may share a SiraNo.
            migrationBuilder.CreateIndex(
                name: "IX_FavoriDosemeleri_SekmeId_SiraNo",
                table: "FavoriDosemeleri",
                columns: new[] { "SekmeId", "SiraNo" });

            // The uniqueness applies only to rows where Silindi is false. For example, a product
            // marked Silindi = true in a tab can be added to that tab again: the table then holds
            // two rows for the pair, but only one of them is live.
            migrationBuilder.CreateIndex(
                name: "IX_FavoriDosemeleri_SekmeId_UrunId",
                table: "FavoriDosemeleri",
                columns: new[] { "SekmeId", "UrunId" },
                unique: true,
                filter: "NOT \"Silindi\"");

            // PostgreSQL does not index foreign key columns automatically. The composite indexes
            // lead with SekmeId, so lookups by UrunId alone, including the cascade from Urunler,
            // rely on this index.
            migrationBuilder.CreateIndex(
                name: "IX_FavoriDosemeleri_UrunId",
                table: "FavoriDosemeleri",
                column: "UrunId");

            migrationBuilder.CreateIndex(
                name: "IX_FavoriSekmeleri_GuncellemeZamani",
                table: "FavoriSekmeleri",
                column: "GuncellemeZamani");

            // SiraNo is not unique here either, so tabs with equal SiraNo values are allowed.
            migrationBuilder.CreateIndex(
                name: "IX_FavoriSekmeleri_SiraNo",
                table: "FavoriSekmeleri",
                column: "SiraNo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The child table is dropped first, since its foreign key would block dropping
            // FavoriSekmeleri.
            migrationBuilder.DropTable(
                name: "FavoriDosemeleri");

            migrationBuilder.DropTable(
                name: "FavoriSekmeleri");
        }
    }
}
