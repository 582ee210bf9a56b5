/*
 * Adds a sales channel column to Satislar and Adisyonlar, a Sanal flag to Masalar, and nullable
 * customer name, phone and order number columns to Adisyonlar. Up then backfills Satislar.Kanal
 * for sales that an Adisyon points to, and Down drops all six columns.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class SatisKanaliVeGelAl : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A non-null column added to a filled table needs a default, so every existing sale
            // starts as 'Tezgah' until the update at the end of Up overwrites some of them.
            migrationBuilder.AddColumn<string>(
                name: "Kanal",
                table: "Satislar",
                type: "TEXT",
                maxLength: 32,
                nullable: false,
                defaultValue: "Tezgah");

            migrationBuilder.AddColumn<bool>(
                name: "Sanal",
                table: "Masalar",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            // Every existing Adisyon gets 'Masa' as its channel.
            migrationBuilder.AddColumn<string>(
                name: "Kanal",
                table: "Adisyonlar",
                type: "TEXT",
                maxLength: 32,
                nullable: false,
                defaultValue: "Masa");

            migrationBuilder.AddColumn<string>(
                name: "MusteriAdi",
                table: "Adisyonlar",
                type: "TEXT",
                maxLength: 100,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MusteriTelefon",
                table: "Adisyonlar",
                type: "TEXT",
                maxLength: 30,
                nullable: true);

            // Nullable, so existing rows keep NULL; no index or uniqueness is declared on it.
            migrationBuilder.AddColumn<int>(
                name: "SiparisNo",
                table: "Adisyonlar",
                type: "INTEGER",
                nullable: true);

            // Must run after the Satislar Kanal column exists. For example, a sale whose Id
            // appears as some Adisyon's SatisId changes from 'Tezgah' to 'Masa', while a sale with
            // no such Adisyon keeps 'Tezgah'.
            migrationBuilder.Sql("UPDATE \"Satislar\" SET \"Kanal\" = 'Masa' WHERE \"Id\" IN (SELECT \"SatisId\" FROM \"Adisyonlar\" WHERE \"SatisId\" IS NOT NULL);");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping this column discards the channel values; running Up again derives them only
            // from Adisyonlar.SatisId.
            migrationBuilder.DropColumn(
                name: "Kanal",
                table: "Satislar");

            migrationBuilder.DropColumn(
                name: "Sanal",
                table: "Masalar");

            migrationBuilder.DropColumn(
                name: "Kanal",
                table: "Adisyonlar");

            migrationBuilder.DropColumn(
                name: "MusteriAdi",
                table: "Adisyonlar");

            migrationBuilder.DropColumn(
                name: "MusteriTelefon",
                table: "Adisyonlar");

            migrationBuilder.DropColumn(
                name: "SiparisNo",
                table: "Adisyonlar");
        }
    }
}
