/*
 * Rolls this migration back by dropping two tables with Entity Framework Core's migration builder,
 * the assignments table first and then the rules table.
 */
using VelnoZo.Data.Migrations.Postgres;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    public partial class OzellikGrubuAtamalari : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a table deletes its rows too, so the rollback discards every stored
            // assignment.
            migrationBuilder.DropTable(
                name: "OzellikSablonAtamalari");

            // The rules table is dropped last, after the assignments table.
            migrationBuilder.DropTable(
                name: "OzellikSablonKurallari");
        }
    }
}
