/*
 * When this migration is rolled back, EF Core calls Down, which removes the two template tables
 * from the SQLite schema.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class OzellikGrubuAtamalari : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Ozellik sablon tablolarini geri al.
            migrationBuilder.DropTable(name: "OzellikSablonAtamalari");
            // Drops run in call order, so this table is removed only after OzellikSablonAtamalari
            // is already gone.
            migrationBuilder.DropTable(name: "OzellikSablonKurallari");
        }
    }
}
