/*
 * Applies an Entity Framework Core migration to a SQLite database. It adds three document columns
 * to the existing Satislar table, then creates the EBelgeKuyrugu table linked to Satislar by
 * SatisId. It finishes with three indexes on the new table. The column additions come first within
 * Up, and the foreign key refers to Satislar's existing Id column.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261120145704_EBelgeHazirligi")]
    public partial class EBelgeHazirligi : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // SQLite rejects adding a NOT NULL column without a non-null default, so every
            // existing Satislar row is filled with "Yok" here.
            migrationBuilder.AddColumn<string>(
                name: "BelgeTuru",
                table: "Satislar",
                type: "TEXT",
                maxLength: 32,
                nullable: false,
                defaultValue: "Yok");

            // Nullable, so existing rows get NULL; SQLite has no GUID type, so the value is stored
            // as TEXT.
            migrationBuilder.AddColumn<Guid>(
                name: "Ettn",
                table: "Satislar",
                type: "TEXT",
                nullable: true);

            // Uses the same "Yok" default as BelgeTuru so existing rows satisfy NOT NULL.
            migrationBuilder.AddColumn<string>(
                name: "GibDurumu",
                table: "Satislar",
                type: "TEXT",
                maxLength: 32,
                nullable: false,
                defaultValue: "Yok");

            // SQLite lacks native date, bool and 64-bit types, so DateTime columns map to TEXT and
            // bool and long map to INTEGER.
            migrationBuilder.CreateTable(
                name: "EBelgeKuyrugu",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    SatisId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Durum = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    BelgeTuru = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    Deneme = table.Column<int>(type: "INTEGER", nullable: false),
                    Entegrator = table.Column<string>(type: "TEXT", maxLength: 60, nullable: true),
                    SonDenemeZamani = table.Column<DateTime>(type: "TEXT", nullable: true),
                    GonderimZamani = table.Column<DateTime>(type: "TEXT", nullable: true),
                    SonHata = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    Yanit = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EBelgeKuyrugu", x => x.Id);
                    // No onDelete is given, so no cascade applies; with foreign keys enforced, a
                    // Satislar row still referenced here cannot be deleted.
                    table.ForeignKey(
                        name: "FK_EBelgeKuyrugu_Satislar_SatisId",
                        column: x => x.SatisId,
                        principalTable: "Satislar",
                        principalColumn: "Id");
                });

            // Column order matters: the index serves filtering by Durum first, then ordering or
            // range checks on OlusturmaZamani within that Durum.
            migrationBuilder.CreateIndex(
                name: "IX_EBelgeKuyrugu_Durum_OlusturmaZamani",
                table: "EBelgeKuyrugu",
                columns: new[] { "Durum", "OlusturmaZamani" });

            migrationBuilder.CreateIndex(
                name: "IX_EBelgeKuyrugu_GuncellemeZamani",
                table: "EBelgeKuyrugu",
                column: "GuncellemeZamani");

            // Allows at most one queue row per sale; a second insert for the same SatisId fails
            // even if the first row has Silindi set, since the index has no filter.
            migrationBuilder.CreateIndex(
                name: "IX_EBelgeKuyrugu_SatisId",
                table: "EBelgeKuyrugu",
                column: "SatisId",
                unique: true);
        }
    }
}
