/*
 * Defines the EF Core rollback step for the EBelgeHazirligi migration, which drops the
 * EBelgeKuyrugu table and three columns from Satislar.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    public partial class EBelgeHazirligi : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table deletes every row it holds; a later reapply of the migration
            // starts it empty.
            migrationBuilder.DropTable(
                name: "EBelgeKuyrugu");

            // Each column drop discards that column's stored values for every Satislar row.
            migrationBuilder.DropColumn(
                name: "BelgeTuru",
                table: "Satislar");

            migrationBuilder.DropColumn(
                name: "Ettn",
                table: "Satislar");

            migrationBuilder.DropColumn(
                name: "GibDurumu",
                table: "Satislar");
        }
    }
}
