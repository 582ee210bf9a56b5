/*
 * Extends the Adisyonlar table with courier, customer, delivery-status and address columns, and
 * adds a Kuryeler table and a MusteriAdresleri table tied to Musteriler. Up adds the columns,
 * creates the tables and indexes the new lookup columns. Only then does it link Adisyonlar.KuryeId
 * to Kuryeler, because that table must exist first. Down undoes the steps in reverse dependency
 * order (constraint, tables, indexes, columns), so data held in the new columns and tables is
 * discarded.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class PaketServisKurye : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // All five new Adisyonlar columns are nullable, so rows already in the table receive
            // null and no default value is needed; Guid and DateTime values are stored in SQLite
            // as TEXT.
            migrationBuilder.AddColumn<Guid>(
                name: "KuryeId",
                table: "Adisyonlar",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "KuryeyeVerilmeZamani",
                table: "Adisyonlar",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "MusteriId",
                table: "Adisyonlar",
                type: "TEXT",
                nullable: true);

            // Limits such as 32 and 500 are kept in the model metadata; SQLite's TEXT type does
            // not itself reject or cut longer strings.
            migrationBuilder.AddColumn<string>(
                name: "PaketDurumu",
                table: "Adisyonlar",
                type: "TEXT",
                maxLength: 32,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "TeslimatAdresi",
                table: "Adisyonlar",
                type: "TEXT",
                maxLength: 500,
                nullable: true);

            // Kuryeler and MusteriAdresleri share the same bookkeeping columns (creation and
            // update times, a Silindi flag and a Surum counter), with bool and long mapped to
            // SQLite INTEGER.
            migrationBuilder.CreateTable(
                name: "Kuryeler",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Ad = table.Column<string>(type: "TEXT", maxLength: 100, nullable: false),
                    Aktif = table.Column<bool>(type: "INTEGER", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false),
                    Telefon = table.Column<string>(type: "TEXT", maxLength: 30, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Kuryeler", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "MusteriAdresleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    MusteriId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Adres = table.Column<string>(type: "TEXT", maxLength: 500, nullable: false),
                    Baslik = table.Column<string>(type: "TEXT", maxLength: 40, nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                    SonKullanim = table.Column<DateTime>(type: "TEXT", nullable: true),
                    Surum = table.Column<long>(type: "INTEGER", nullable: false),
                    Tarif = table.Column<string>(type: "TEXT", maxLength: 200, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MusteriAdresleri", x => x.Id);
                    // Cascade means deleting a Musteriler row also deletes that customer's address
                    // rows; Musteriler itself is not created in this migration.
                    table.ForeignKey(
                        name: "FK_MusteriAdresleri_Musteriler_MusteriId",
                        column: x => x.MusteriId,
                        principalTable: "Musteriler",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // KuryeId and MusteriId are indexed for lookups of Adisyonlar rows by courier or
            // customer; MusteriId gets an index here but no foreign key.
            migrationBuilder.CreateIndex(
                name: "IX_Adisyonlar_KuryeId",
                table: "Adisyonlar",
                column: "KuryeId");

            migrationBuilder.CreateIndex(
                name: "IX_Adisyonlar_MusteriId",
                table: "Adisyonlar",
                column: "MusteriId");

            // Both new tables are indexed on GuncellemeZamani for queries that filter or order by
            // last update time.
            migrationBuilder.CreateIndex(
                name: "IX_Kuryeler_GuncellemeZamani",
                table: "Kuryeler",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_MusteriAdresleri_GuncellemeZamani",
                table: "MusteriAdresleri",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_MusteriAdresleri_MusteriId",
                table: "MusteriAdresleri",
                column: "MusteriId");

            // Restrict refuses to delete a courier while any Adisyonlar row still points at it;
            // rows whose KuryeId is null are not bound by the constraint.
            migrationBuilder.AddForeignKey(
                name: "FK_Adisyonlar_Kuryeler_KuryeId",
                table: "Adisyonlar",
                column: "KuryeId",
                principalTable: "Kuryeler",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint goes first because Adisyonlar would otherwise still reference
            // Kuryeler while that table is dropped.
            migrationBuilder.DropForeignKey(
                name: "FK_Adisyonlar_Kuryeler_KuryeId",
                table: "Adisyonlar");

            // Dropping a table also removes its own indexes and keys, so the Kuryeler and
            // MusteriAdresleri indexes need no separate DropIndex.
            migrationBuilder.DropTable(
                name: "Kuryeler");

            migrationBuilder.DropTable(
                name: "MusteriAdresleri");

            // Indexes on Adisyonlar are dropped before the columns they cover are removed.
            migrationBuilder.DropIndex(
                name: "IX_Adisyonlar_KuryeId",
                table: "Adisyonlar");

            migrationBuilder.DropIndex(
                name: "IX_Adisyonlar_MusteriId",
                table: "Adisyonlar");

            // Removing these columns discards any courier, customer, status and address values
            // recorded since Up ran.
            migrationBuilder.DropColumn(
                name: "KuryeId",
                table: "Adisyonlar");

            migrationBuilder.DropColumn(
                name: "KuryeyeVerilmeZamani",
                table: "Adisyonlar");

            migrationBuilder.DropColumn(
                name: "MusteriId",
                table: "Adisyonlar");

            migrationBuilder.DropColumn(
                name: "PaketDurumu",
                table: "Adisyonlar");

            migrationBuilder.DropColumn(
                name: "TeslimatAdresi",
                table: "Adisyonlar");
        }
    }
}
