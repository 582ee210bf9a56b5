using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    public partial class KuponVeDamgaKarti : Migration
    {
        /// <summary>
        /// Undoes this migration's Up by dropping all four tables, which deletes every row they
        /// hold.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropped before the card and coupon tables they may reference, so no foreign key is
            // left pointing at a dropped table.
            migrationBuilder.DropTable(name: "DamgaHareketleri");
            migrationBuilder.DropTable(name: "KuponKullanimlari");
            migrationBuilder.DropTable(name: "DamgaKartlari");
            migrationBuilder.DropTable(name: "Kuponlar");
        }
    }
}
