/*
 * Schema migration adding preparation tracking to the Adisyonlar table: two nullable timestamp
 * columns stored as TEXT and a required status string, with existing non-open rows marked as
 * delivered; Down drops all three columns.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class GelAlHazirlikDurumu : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<DateTime>(
                name: "HazirZamani",
                table: "Adisyonlar",
                type: "TEXT",
                nullable: true);

            // Being non-nullable, this column needs a default so each existing row gets
            // 'Hazirlaniyor'; the UPDATE below must run after it, and rows with NULL Durum fail
            // the <> test and keep that default.
            migrationBuilder.AddColumn<string>(
                name: "HazirlikDurumu",
                table: "Adisyonlar",
                type: "TEXT",
                maxLength: 32,
                nullable: false,
                defaultValue: "Hazirlaniyor");

            // Mevcut kapalı adisyonlar artık hazırlanmayı bekletmesin: hazırlık
            // durumları "Teslim edildi" sayılsın.
            migrationBuilder.Sql(
                "UPDATE \"Adisyonlar\" SET \"HazirlikDurumu\" = 'TeslimEdildi' WHERE \"Durum\" <> 'Acik';");

            migrationBuilder.AddColumn<DateTime>(
                name: "TeslimZamani",
                table: "Adisyonlar",
                type: "TEXT",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "HazirZamani",
                table: "Adisyonlar");

            // Dropping this column also discards the UPDATE's values, so Down needs no reverse
            // SQL.
            migrationBuilder.DropColumn(
                name: "HazirlikDurumu",
                table: "Adisyonlar");

            migrationBuilder.DropColumn(
                name: "TeslimZamani",
                table: "Adisyonlar");
        }
    }
}
