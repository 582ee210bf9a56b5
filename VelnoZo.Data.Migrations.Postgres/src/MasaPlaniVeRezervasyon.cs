/*
 * Extends Adisyonlar with two nullable columns and creates the Rezervasyonlar table. Each
 * reservation may point to a row in Masalar. Up also indexes the reservation columns used for
 * status, time, update-time and table lookups. Down removes the table first and then the two
 * columns, which discards their data.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261130130106_MasaPlaniVeRezervasyon")]
    public partial class MasaPlaniVeRezervasyon : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable with no default, so existing rows get NULL.
            migrationBuilder.AddColumn<DateTime>(
                name: "HesapIstendiZamani",
                table: "Adisyonlar",
                type: "timestamp with time zone",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MusteriTakmaAdi",
                table: "Adisyonlar",
                type: "character varying(60)",
                maxLength: 60,
                nullable: true);

            // Every non-nullable column here can skip a default because the table starts empty.
            // MasaId is the only nullable key, so a reservation can exist without a table.
            migrationBuilder.CreateTable(
                name: "Rezervasyonlar",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    MasaId = table.Column<Guid>(type: "uuid", nullable: true),
                    Durum = table.Column<string>(type: "character varying(32)", maxLength: 32, nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    KisiSayisi = table.Column<int>(type: "integer", nullable: false),
                    MusteriAdi = table.Column<string>(type: "character varying(100)", maxLength: 100, nullable: false),
                    Not = table.Column<string>(type: "character varying(200)", maxLength: 200, nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false),
                    Telefon = table.Column<string>(type: "character varying(30)", maxLength: 30, nullable: true),
                    Zaman = table.Column<DateTime>(type: "timestamp with time zone", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Rezervasyonlar", x => x.Id);
                    // SetNull means that deleting a Masalar row clears MasaId on its reservations,
                    // rather than deleting them or blocking the delete. This only works because
                    // MasaId is nullable.
                    table.ForeignKey(
                        name: "FK_Rezervasyonlar_Masalar_MasaId",
                        column: x => x.MasaId,
                        principalTable: "Masalar",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.SetNull);
                });

            // Durum is the leading column, so this index serves queries that filter on Durum and
            // then range or sort by Zaman. A query on Zaman alone cannot seek on it.
            migrationBuilder.CreateIndex(
                name: "IX_Rezervasyonlar_Durum_Zaman",
                table: "Rezervasyonlar",
                columns: new[] { "Durum", "Zaman" });

            // This index lets queries range or sort on GuncellemeZamani without scanning the
            // table.
            migrationBuilder.CreateIndex(
                name: "IX_Rezervasyonlar_GuncellemeZamani",
                table: "Rezervasyonlar",
                column: "GuncellemeZamani");

            // This index serves lookups by table. It also serves the SetNull update that runs when
            // a Masalar row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Rezervasyonlar_MasaId",
                table: "Rezervasyonlar",
                column: "MasaId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its key, foreign key and indexes, so they need no
            // separate drops. All reservation rows are lost.
            migrationBuilder.DropTable(
                name: "Rezervasyonlar");

            // Dropping the two Adisyonlar columns discards any stored request times and nicknames.
            migrationBuilder.DropColumn(
                name: "HesapIstendiZamani",
                table: "Adisyonlar");

            migrationBuilder.DropColumn(
                name: "MusteriTakmaAdi",
                table: "Adisyonlar");
        }
    }
}
