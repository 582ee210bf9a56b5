/*
 * Entity Framework Core migration for PostgreSQL that extends product options and adds a table of
 * option groups. Up adds two non-null columns to UrunOzellikleri, then creates
 * UrunOzellikGruplari, tied to Urunler by a cascading foreign key, with two indexes. Down drops
 * the new table and both columns, discarding the data stored in them.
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
    [Migration("20261130131342_OzellikGrubuVePorsiyon")]
    public partial class OzellikGrubuVePorsiyon : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A non-null column added to a table that already has rows needs a default, so every
            // existing row starts with false.
            migrationBuilder.AddColumn<bool>(
                name: "Malzemesiz",
                table: "UrunOzellikleri",
                type: "boolean",
                nullable: false,
                defaultValue: false);

            // Existing rows receive 0 here, and nothing in this migration sets any other value for
            // them.
            migrationBuilder.AddColumn<int>(
                name: "PorsiyonKatsayisi",
                table: "UrunOzellikleri",
                type: "integer",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.CreateTable(
                name: "UrunOzellikGruplari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    UrunId = table.Column<Guid>(type: "uuid", nullable: false),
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
                    table.PrimaryKey("PK_UrunOzellikGruplari", x => x.Id);
                    // With cascade, deleting a row in Urunler also deletes every group row that
                    // references it.
                    table.ForeignKey(
                        name: "FK_UrunOzellikGruplari_Urunler_UrunId",
                        column: x => x.UrunId,
                        principalTable: "Urunler",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Lets queries that filter or sort groups by update time use an index.
            migrationBuilder.CreateIndex(
                name: "IX_UrunOzellikGruplari_GuncellemeZamani",
                table: "UrunOzellikGruplari",
                column: "GuncellemeZamani");

            // The filter is raw SQL, with Silindi quoted because PostgreSQL folds unquoted names
            // to lowercase. Uniqueness covers only rows whose Silindi is false, so a deleted group
            // named X can sit beside a live X for the same product, but two live X rows are
            // rejected.
            migrationBuilder.CreateIndex(
                name: "IX_UrunOzellikGruplari_UrunId_GrupAdi",
                table: "UrunOzellikGruplari",
                columns: new[] { "UrunId", "GrupAdi" },
                unique: true,
                filter: "NOT \"Silindi\"");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its indexes and foreign key.
            migrationBuilder.DropTable(
                name: "UrunOzellikGruplari");

            migrationBuilder.DropColumn(
                name: "Malzemesiz",
                table: "UrunOzellikleri");

            migrationBuilder.DropColumn(
                name: "PorsiyonKatsayisi",
                table: "UrunOzellikleri");
        }
    }
}
