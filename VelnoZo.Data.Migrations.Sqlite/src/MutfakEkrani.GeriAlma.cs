/*
 * Reverts the MutfakEkrani migration when EF Core rolls it back, dropping MutfakFisiKalemleri and
 * then MutfakFisleri; this Down step holds only these two drops and changes no other schema.
 */
#region

using VelnoZo.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#endregion

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class MutfakEkrani : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable("MutfakFisiKalemleri");

            migrationBuilder.DropTable("MutfakFisleri");
        }
    }
}
