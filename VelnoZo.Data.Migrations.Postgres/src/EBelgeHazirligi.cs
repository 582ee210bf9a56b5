/*
 * Extends the existing Satislar table with three columns and creates the EBelgeKuyrugu table,
 * which holds at most one row per Satislar row through a foreign key and a unique index. The
 * column additions come first and the table is created before its indexes, since each index names
 * columns of that table. Only the forward step is written here.
 */
using System;
using VelnoZo.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261120145710_EBelgeHazirligi")]
    public partial class EBelgeHazirligi : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is NOT NULL, so rows already in Satislar need a value when it is added;
            // the default "Yok" fills them, and new inserts that omit the column also get it.
            migrationBuilder.AddColumn<string>(
                name: "BelgeTuru",
                table: "Satislar",
                type: "character varying(32)",
                maxLength: 32,
                nullable: false,
                defaultValue: "Yok");

            // This column is nullable with no default, so every existing sale gets NULL here until
            // something writes a uuid.
            migrationBuilder.AddColumn<Guid>(
                name: "Ettn",
                table: "Satislar",
                type: "uuid",
                nullable: true);

            // This works the same way as BelgeTuru: it is NOT NULL with "Yok" as the backfill for
            // existing rows, and values are capped at 32 characters.
            migrationBuilder.AddColumn<string>(
                name: "GibDurumu",
                table: "Satislar",
                type: "character varying(32)",
                maxLength: 32,
                nullable: false,
                defaultValue: "Yok");

            // No column in this table declares a database default, so each insert must supply
            // every non-nullable value, including Id, Deneme, Silindi and Surum.
            migrationBuilder.CreateTable(
                name: "EBelgeKuyrugu",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    SatisId = table.Column<Guid>(type: "uuid", nullable: false),
                    BelgeTuru = table.Column<string>(type: "character varying(32)", maxLength: 32, nullable: false),
                    Durum = table.Column<string>(type: "character varying(32)", maxLength: 32, nullable: false),
                    Deneme = table.Column<int>(type: "integer", nullable: false),
                    Entegrator = table.Column<string>(type: "character varying(60)", maxLength: 60, nullable: true),
                    GonderimZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: true),
                    SonDenemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: true),
                    SonHata = table.Column<string>(type: "character varying(500)", maxLength: 500, nullable: true),
                    Yanit = table.Column<string>(type: "character varying(500)", maxLength: 500, nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    // The primary key is the uuid Id.
                    table.PrimaryKey("PK_EBelgeKuyrugu", x => x.Id);
                    // With NO ACTION, PostgreSQL rejects deleting a Satislar row while a queue row
                    // still references it; nothing cascades.
                    table.ForeignKey(
                        name: "FK_EBelgeKuyrugu_Satislar_SatisId",
                        column: x => x.SatisId,
                        principalTable: "Satislar",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.NoAction);
                });

            // This composite index keys on Durum and then OlusturmaZamani, so lookups by Durum can
            // read rows already ordered by creation time.
            migrationBuilder.CreateIndex(
                name: "IX_EBelgeKuyrugu_Durum_OlusturmaZamani",
                table: "EBelgeKuyrugu",
                columns: new[] { "Durum", "OlusturmaZamani" });

            // Single-column index on GuncellemeZamani for range lookups by update time.
            migrationBuilder.CreateIndex(
                name: "IX_EBelgeKuyrugu_GuncellemeZamani",
                table: "EBelgeKuyrugu",
                column: "GuncellemeZamani");

            // Because this index is unique, a second queue row for the same SatisId fails on
            // insert.
            migrationBuilder.CreateIndex(
                name: "IX_EBelgeKuyrugu_SatisId",
                table: "EBelgeKuyrugu",
                column: "SatisId",
                unique: true);
        }
    }
}
