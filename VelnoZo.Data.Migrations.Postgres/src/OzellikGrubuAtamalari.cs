/*
 * Creates two PostgreSQL tables that depend on the OzellikSablonlari table. The first links a
 * template to a category or a product, and the second holds per-group EnAz and EnCok integers for
 * a template. Both tables carry the same bookkeeping columns: creation and update times, a Silindi
 * soft-delete flag and a bigint Surum. Uniqueness is enforced through partial indexes that skip
 * rows with Silindi set, so soft-deleted rows never block new ones. The foreign keys are declared
 * inline, so Kategoriler, Urunler and OzellikSablonlari must already exist when Up runs.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261201050300_OzellikGrubuAtamalari")]
    public partial class OzellikGrubuAtamalari : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each row ties one required SablonId to a KategoriId, a UrunId, or both, since both
            // columns are nullable; no constraint here forces either one to be set.
            migrationBuilder.CreateTable(
                name: "OzellikSablonAtamalari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    SablonId = table.Column<Guid>(type: "uuid", nullable: false),
                    KategoriId = table.Column<Guid>(type: "uuid", nullable: true),
                    UrunId = table.Column<Guid>(type: "uuid", nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    // The uuid key has no database default here, so the inserting code must supply
                    // Id.
                    table.PrimaryKey("PK_OzellikSablonAtamalari", x => x.Id);
                    // Deleting a category deletes its assignment rows; a row with a null
                    // KategoriId references nothing and is not checked against Kategoriler.
                    table.ForeignKey(
                        name: "FK_OzellikSablonAtamalari_Kategoriler_KategoriId",
                        column: x => x.KategoriId,
                        principalTable: "Kategoriler",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting a template deletes all of its assignment rows.
                    table.ForeignKey(
                        name: "FK_OzellikSablonAtamalari_OzellikSablonlari_SablonId",
                        column: x => x.SablonId,
                        principalTable: "OzellikSablonlari",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting a product deletes its assignment rows; as with categories, a null
                    // UrunId is not checked.
                    table.ForeignKey(
                        name: "FK_OzellikSablonAtamalari_Urunler_UrunId",
                        column: x => x.UrunId,
                        principalTable: "Urunler",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // GrupAdi holds at most 60 characters, and longer values are rejected by the column type.
            migrationBuilder.CreateTable(
                name: "OzellikSablonKurallari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    SablonId = table.Column<Guid>(type: "uuid", nullable: false),
                    GrupAdi = table.Column<string>(type: "character varying(60)", maxLength: 60, nullable: false),
                    EnAz = table.Column<int>(type: "integer", nullable: false),
                    EnCok = table.Column<int>(type: "integer", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OzellikSablonKurallari", x => x.Id);
                    // Rules belong to their template, so deleting the template deletes its rules.
                    table.ForeignKey(
                        name: "FK_OzellikSablonKurallari_OzellikSablonlari_SablonId",
                        column: x => x.SablonId,
                        principalTable: "OzellikSablonlari",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Supports queries that filter or sort assignments by update time.
            migrationBuilder.CreateIndex(
                name: "IX_OzellikSablonAtamalari_GuncellemeZamani",
                table: "OzellikSablonAtamalari",
                column: "GuncellemeZamani");

            // Backs the KategoriId foreign key, including the row lookup PostgreSQL performs when
            // a category delete cascades.
            migrationBuilder.CreateIndex(
                name: "IX_OzellikSablonAtamalari_KategoriId",
                table: "OzellikSablonAtamalari",
                column: "KategoriId");

            // Uniqueness applies only among rows whose Silindi is false. PostgreSQL treats nulls
            // as distinct in unique indexes, so product-only rows with a null KategoriId never
            // clash here. For example, two live rows assigning template A to category K fail, but
            // if the first has Silindi true the second is accepted.
            migrationBuilder.CreateIndex(
                name: "IX_OzellikSablonAtamalari_SablonId_KategoriId",
                table: "OzellikSablonAtamalari",
                columns: new[] { "SablonId", "KategoriId" },
                unique: true,
                filter: "NOT \"Silindi\"");

            // This applies the same rule to products; category-only rows with a null UrunId are
            // not compared with each other.
            migrationBuilder.CreateIndex(
                name: "IX_OzellikSablonAtamalari_SablonId_UrunId",
                table: "OzellikSablonAtamalari",
                columns: new[] { "SablonId", "UrunId" },
                unique: true,
                filter: "NOT \"Silindi\"");

            // Backs the UrunId foreign key for cascade deletes from Urunler.
            migrationBuilder.CreateIndex(
                name: "IX_OzellikSablonAtamalari_UrunId",
                table: "OzellikSablonAtamalari",
                column: "UrunId");

            migrationBuilder.CreateIndex(
                name: "IX_OzellikSablonKurallari_GuncellemeZamani",
                table: "OzellikSablonKurallari",
                column: "GuncellemeZamani");

            // A template may hold one live rule per GrupAdi, and the comparison is on the stored
            // string, so under the default collation names differing only in case count as
            // distinct.
            migrationBuilder.CreateIndex(
                name: "IX_OzellikSablonKurallari_SablonId_GrupAdi",
                table: "OzellikSablonKurallari",
                columns: new[] { "SablonId", "GrupAdi" },
                unique: true,
                filter: "NOT \"Silindi\"");
        }
    }
}
