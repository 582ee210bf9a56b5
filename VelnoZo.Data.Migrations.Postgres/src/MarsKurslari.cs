using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20261130132618_MarsKurslari")]
    public partial class MarsKurslari : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Kurs is nullable, so existing products get null. Its 40-character limit matches Kurs
            // on AdisyonKalemleri and MutfakFisiKalemleri.
            migrationBuilder.AddColumn<string>(
                name: "Kurs",
                table: "Urunler",
                type: "character varying(40)",
                maxLength: 40,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Kurs",
                table: "AdisyonKalemleri",
                type: "character varying(40)",
                maxLength: 40,
                nullable: true);

            // MarsBekliyor is NOT NULL, so the default of false is what lets the column be added
            // to an AdisyonKalemleri table that already has rows. Without it, the ALTER would fail
            // on existing rows.
            migrationBuilder.AddColumn<bool>(
                name: "MarsBekliyor",
                table: "AdisyonKalemleri",
                type: "boolean",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<DateTime>(
                name: "MarsZamani",
                table: "AdisyonKalemleri",
                type: "timestamp with time zone",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards every stored Kurs, MarsBekliyor and MarsZamani value. Running
            // Up again brings back only nulls and false.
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
