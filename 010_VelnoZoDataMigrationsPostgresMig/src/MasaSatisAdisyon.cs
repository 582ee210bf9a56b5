using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using VelnoZo.Data;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261115105449_MasaSatisAdisyon")]
    public partial class MasaSatisAdisyon : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropped before "Adisyonlar" and "Masalar" so no foreign key still points at a table
            // being removed; the order runs opposite to creation, with dependent tables first.
            migrationBuilder.DropTable(
                name: "AdisyonKalemleri");

            migrationBuilder.DropTable(
                name: "AdisyonOdemeleri");

            // Dropped only after its line items and payments are gone.
            migrationBuilder.DropTable(
                name: "Adisyonlar");

            migrationBuilder.DropTable(
                name: "Masalar");
        }
    }
}
