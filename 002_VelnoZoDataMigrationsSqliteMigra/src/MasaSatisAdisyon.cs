using Microsoft.EntityFrameworkCore.Migrations;

namespace VelnoZo.Data.Migrations.Sqlite.Migrations;

public partial class MasaSatisAdisyon : Migration
{
    /// <summary>
    /// Rollback drops all four tables, so any rows stored in them are lost.
    /// </summary>
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Line items and payments go before bills, and bills before tables, dependents first.
        migrationBuilder.DropTable(name: "AdisyonKalemleri");
        migrationBuilder.DropTable(name: "AdisyonOdemeleri");
        migrationBuilder.DropTable(name: "Adisyonlar");
        migrationBuilder.DropTable(name: "Masalar");
    }
}
