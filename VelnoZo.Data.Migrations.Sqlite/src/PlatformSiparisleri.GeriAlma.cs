/*
 * Rolling back this EF Core migration drops the PlatformSiparisleri table.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations;

public partial class PlatformSiparisleri : Migration
{
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Dropping the table also deletes every row stored in it.
        migrationBuilder.DropTable(name: "PlatformSiparisleri");
    }
}
