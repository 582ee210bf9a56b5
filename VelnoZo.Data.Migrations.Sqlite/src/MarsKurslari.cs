/*
 * EF Core migration for SQLite: Up adds a nullable Kurs text column to Urunler and
 * AdisyonKalemleri, plus MarsBekliyor and MarsZamani columns to AdisyonKalemleri, and Down drops
 * the same four columns to undo it.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using VelnoZo.Data;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20261130132613_MarsKurslari")]
    /// <inheritdoc />
    public partial class MarsKurslari : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing rows get NULL. SQLite does not enforce the
            // 40-character limit on TEXT, so only the EF model checks it.
            migrationBuilder.AddColumn<string>(
                name: "Kurs",
                table: "Urunler",
                type: "TEXT",
                maxLength: 40,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Kurs",
                table: "AdisyonKalemleri",
                type: "TEXT",
                maxLength: 40,
                nullable: true);

            // The column is non-nullable, so the default of false fills existing rows with 0.
            // SQLite stores bool as INTEGER.
            migrationBuilder.AddColumn<bool>(
                name: "MarsBekliyor",
                table: "AdisyonKalemleri",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            // DateTime is stored as TEXT here and stays NULL until a value is set.
            migrationBuilder.AddColumn<DateTime>(
                name: "MarsZamani",
                table: "AdisyonKalemleri",
                type: "TEXT",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping these columns discards any data stored in them.
            migrationBuilder.DropColumn(
                name: "Kurs",
                table: "Urunler");

            migrationBuilder.DropColumn(
                name: "Kurs",
                table: "AdisyonKalemleri");

            migrationBuilder.DropColumn(
                name: "MarsBekliyor",
                table: "AdisyonKalemleri");

            migrationBuilder.DropColumn(
                name: "MarsZamani",
                table: "AdisyonKalemleri");
        }
    }
}
