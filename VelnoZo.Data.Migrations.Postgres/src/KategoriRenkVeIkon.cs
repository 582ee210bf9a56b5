/*
 * Adds two nullable text columns, Ikon (up to 8 characters) and Renk (up to 9), to the Kategoriler
 * table, and Down drops both again.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations;

/// <inheritdoc />
public partial class KategoriRenkVeIkon : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Nullable, so existing Kategoriler rows receive null and no default value is needed.
        migrationBuilder.AddColumn<string>(
            name: "Ikon",
            table: "Kategoriler",
            type: "character varying(8)",
            maxLength: 8,
            nullable: true);

        migrationBuilder.AddColumn<string>(
            name: "Renk",
            table: "Kategoriler",
            type: "character varying(9)",
            maxLength: 9,
            nullable: true);
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Dropping the columns discards every value stored in them, so rolling back loses that
        // data.
        migrationBuilder.DropColumn(
            name: "Ikon",
            table: "Kategoriler");

        migrationBuilder.DropColumn(
            name: "Renk",
            table: "Kategoriler");
    }
}
