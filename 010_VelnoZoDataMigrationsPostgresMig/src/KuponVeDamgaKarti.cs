using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261130134717_KuponVeDamgaKarti")]
    public partial class KuponVeDamgaKarti : Migration
    {
        /// <summary>
        /// Reverses this migration by removing the four tables it created.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Child tables go first because their foreign keys reference the card and coupon
            // tables; dropping parents earlier would fail on PostgreSQL's constraint checks.
            migrationBuilder.DropTable(name: "DamgaHareketleri");
            migrationBuilder.DropTable(name: "KuponKullanimlari");
            migrationBuilder.DropTable(name: "DamgaKartlari");
            migrationBuilder.DropTable(name: "Kuponlar");
        }
    }
}
