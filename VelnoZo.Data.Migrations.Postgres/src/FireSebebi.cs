/*
 * EF Core migration for PostgreSQL on PosDbContext that adds an optional Sebep text column to
 * StokHareketleri and removes it on rollback.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using VelnoZo.Data;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261130140015_FireSebebi")]
    public partial class FireSebebi : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows need no value; maxLength 60 matches the character
            // varying(60) type.
            migrationBuilder.AddColumn<string>(
                name: "Sebep",
                table: "StokHareketleri",
                type: "character varying(60)",
                maxLength: 60,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up; dropping the column discards any values already stored in it.
            migrationBuilder.DropColumn(
                name: "Sebep",
                table: "StokHareketleri");
        }
    }
}
