/*
 * Reverts the EBelgeHazirligi schema change by dropping the EBelgeKuyrugu table and three columns
 * from Satislar.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations;

public partial class EBelgeHazirligi : Migration
{
    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Dropping the table also deletes every row it holds.
        migrationBuilder.DropTable(
            name: "EBelgeKuyrugu");

        // Any data stored in the dropped columns is lost when this rollback runs.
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
