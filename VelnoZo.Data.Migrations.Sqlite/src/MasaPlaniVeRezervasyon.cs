using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20261130130101_MasaPlaniVeRezervasyon")]
    public partial class MasaPlaniVeRezervasyon : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing Adisyonlar rows get NULL and no default value is
            // needed when it is added.
            migrationBuilder.AddColumn<DateTime>(
                name: "HesapIstendiZamani",
                table: "Adisyonlar",
                type: "TEXT",
                nullable: true);

            // Also nullable, so existing bills get NULL. SQLite does not enforce the 60-character
            // limit.
            migrationBuilder.AddColumn<string>(
                name: "MusteriTakmaAdi",
                table: "Adisyonlar",
                type: "TEXT",
                maxLength: 60,
                nullable: true);

            migrationBuilder.CreateTable(
                name: "Rezervasyonlar",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    MasaId = table.Column<Guid>(type: "TEXT", nullable: true),
                    Durum = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    KisiSayisi = table.Column<int>(type: "INTEGER", nullable: false),
                    MusteriAdi = table.Column<string>(type: "TEXT", maxLength: 100, nullable: false),
                    Not = table.Column<string>(type: "TEXT", maxLength: 200, nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false),
                    Telefon = table.Column<string>(type: "TEXT", maxLength: 30, nullable: true),
                    Zaman = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Rezervasyonlar", x => x.Id);
                    // SetNull needs MasaId to be nullable. Really deleting a table clears MasaId
                    // on its reservations and keeps the reservations; setting Silindi on the table
                    // changes nothing here.
                    table.ForeignKey(
                        name: "FK_Rezervasyonlar_Masalar_MasaId",
                        column: x => x.MasaId,
                        principalTable: "Masalar",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.SetNull);
                });

            // Column order matters. This index serves a status filter with time ordering, and
            // status alone, but not a lookup by Zaman alone.
            migrationBuilder.CreateIndex(
                name: "IX_Rezervasyonlar_Durum_Zaman",
                table: "Rezervasyonlar",
                columns: new[] { "Durum", "Zaman" });

            // Lets sync find reservations changed after a given time without scanning the table.
            migrationBuilder.CreateIndex(
                name: "IX_Rezervasyonlar_GuncellemeZamani",
                table: "Rezervasyonlar",
                column: "GuncellemeZamani");

            // Backs lookups by table and the SetNull update, which must find reservations by
            // MasaId.
            migrationBuilder.CreateIndex(
                name: "IX_Rezervasyonlar_MasaId",
                table: "Rezervasyonlar",
                column: "MasaId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rollback deletes every reservation, and the next two steps discard any values stored
            // in the two Adisyonlar columns.
            migrationBuilder.DropTable(
                name: "Rezervasyonlar");

            migrationBuilder.DropColumn(
                name: "HesapIstendiZamani",
                table: "Adisyonlar");

            migrationBuilder.DropColumn(
                name: "MusteriTakmaAdi",
                table: "Adisyonlar");
        }
    }
}
