/*
 * An Entity Framework Core migration for SQLite that adds campaign storage. Up adds campaign name
 * and discount columns to the SatisSatirlari and AdisyonKalemleri tables, with an extra KampanyaId
 * column on AdisyonKalemleri only. It then creates the Kampanyalar table and two indexes on it.
 * Down drops the table first and then removes the five added columns, putting the schema back as
 * it was before Up ran.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261120061850_Kampanyalar")]
    public partial class Kampanyalar : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable and has no default, so rows that already exist get NULL here.
            migrationBuilder.AddColumn<string>(
                name: "KampanyaAdi",
                table: "SatisSatirlari",
                type: "TEXT",
                maxLength: 100,
                nullable: true);

            // SQLite refuses to add a NOT NULL column without a non-null default, so defaultValue
            // 0L is required, and every existing sale line reads as having a discount of 0.
            migrationBuilder.AddColumn<long>(
                name: "KampanyaIndirimi",
                table: "SatisSatirlari",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<string>(
                name: "KampanyaAdi",
                table: "AdisyonKalemleri",
                type: "TEXT",
                maxLength: 100,
                nullable: true);

            // The Guid is stored as TEXT. No foreign key or index is declared for it in this
            // migration, so nothing here ties its value to a row in Kampanyalar.
            migrationBuilder.AddColumn<Guid>(
                name: "KampanyaId",
                table: "AdisyonKalemleri",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "KampanyaIndirimi",
                table: "AdisyonKalemleri",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            // The store types follow SQLite's limited type set: Guid and DateTime columns are
            // TEXT, and bool, int and long columns are INTEGER. Only Ad and Tur are
            // length-limited, to 100 and 32.
            migrationBuilder.CreateTable(
                name: "Kampanyalar",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Ad = table.Column<string>(type: "TEXT", maxLength: 100, nullable: false),
                    Aktif = table.Column<bool>(type: "INTEGER", nullable: false),
                    AlAdet = table.Column<int>(type: "INTEGER", nullable: false),
                    BaslangicDakika = table.Column<int>(type: "INTEGER", nullable: true),
                    BitisDakika = table.Column<int>(type: "INTEGER", nullable: true),
                    Deger = table.Column<long>(type: "INTEGER", nullable: false),
                    EsikAdet = table.Column<int>(type: "INTEGER", nullable: false),
                    GecerlilikBaslangic = table.Column<DateTime>(type: "TEXT", nullable: true),
                    GecerlilikBitis = table.Column<DateTime>(type: "TEXT", nullable: true),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Gunler = table.Column<int>(type: "INTEGER", nullable: false),
                    KategoriId = table.Column<Guid>(type: "TEXT", nullable: true),
                    OdeAdet = table.Column<int>(type: "INTEGER", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Oncelik = table.Column<int>(type: "INTEGER", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false),
                    Tur = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    UrunId = table.Column<Guid>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // The key is the Id Guid alone, so uniqueness is enforced on nothing else,
                    // including Ad.
                    table.PrimaryKey("PK_Kampanyalar", x => x.Id);
                });

            // The index is non-unique, because no unique flag is passed, so many rows can share
            // the same Aktif value.
            migrationBuilder.CreateIndex(
                name: "IX_Kampanyalar_Aktif",
                table: "Kampanyalar",
                column: "Aktif");

            migrationBuilder.CreateIndex(
                name: "IX_Kampanyalar_GuncellemeZamani",
                table: "Kampanyalar",
                column: "GuncellemeZamani");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table deletes every stored campaign row along with its two indexes.
            migrationBuilder.DropTable(
                name: "Kampanyalar");

            // Removing the added columns discards the campaign names and discounts already
            // recorded on existing lines.
            migrationBuilder.DropColumn(
                name: "KampanyaAdi",
                table: "SatisSatirlari");

            migrationBuilder.DropColumn(
                name: "KampanyaIndirimi",
                table: "SatisSatirlari");

            migrationBuilder.DropColumn(
                name: "KampanyaAdi",
                table: "AdisyonKalemleri");

            migrationBuilder.DropColumn(
                name: "KampanyaId",
                table: "AdisyonKalemleri");

            migrationBuilder.DropColumn(
                name: "KampanyaIndirimi",
                table: "AdisyonKalemleri");
        }
    }
}
