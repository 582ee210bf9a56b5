/*
 * Applies an Entity Framework Core schema change to PostgreSQL. Up extends Adisyonlar with five
 * nullable columns, creates the Kuryeler and MusteriAdresleri tables with their indexes, and
 * finally links Adisyonlar.KuryeId to Kuryeler. Down undoes those steps in reverse dependency
 * order. The migrations runner calls Up when moving the database forward and Down when rolling it
 * back, and each method issues its operations in the order written.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Migrations;

namespace VelnoZo.Data.Migrations.Postgres.Migrations;

/// <inheritdoc />
public partial class PaketServisKurye : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // All five new Adisyonlar columns are nullable, so existing rows simply receive NULL and
        // no default value is needed for the column add to succeed on a populated table.
        migrationBuilder.AddColumn<Guid>(
            name: "KuryeId",
            table: "Adisyonlar",
            type: "uuid",
            nullable: true);

        migrationBuilder.AddColumn<DateTime>(
            name: "KuryeyeVerilmeZamani",
            table: "Adisyonlar",
            type: "timestamp with time zone",
            nullable: true);

        migrationBuilder.AddColumn<Guid>(
            name: "MusteriId",
            table: "Adisyonlar",
            type: "uuid",
            nullable: true);

        // PostgreSQL rejects values longer than 32 characters here, and longer than 500 for
        // TeslimatAdresi below, except where the excess is only trailing spaces.
        migrationBuilder.AddColumn<string>(
            name: "PaketDurumu",
            table: "Adisyonlar",
            type: "character varying(32)",
            maxLength: 32,
            nullable: true);

        migrationBuilder.AddColumn<string>(
            name: "TeslimatAdresi",
            table: "Adisyonlar",
            type: "character varying(500)",
            maxLength: 500,
            nullable: true);

        migrationBuilder.CreateTable(
            name: "Kuryeler",
            columns: table => new
            {
                Id = table.Column<Guid>(type: "uuid", nullable: false),
                Ad = table.Column<string>(type: "character varying(100)", maxLength: 100, nullable: false),
                Aktif = table.Column<bool>(type: "boolean", nullable: false),
                GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                Silindi = table.Column<bool>(type: "boolean", nullable: false),
                Surum = table.Column<long>(type: "bigint", nullable: false),
                Telefon = table.Column<string>(type: "character varying(30)", maxLength: 30, nullable: true)
            },
            constraints: table =>
            {
                // Id is the only key, so uniqueness of Ad or Telefon is not enforced by the
                // database.
                table.PrimaryKey("PK_Kuryeler", x => x.Id);
            });

        migrationBuilder.CreateTable(
            name: "MusteriAdresleri",
            columns: table => new
            {
                Id = table.Column<Guid>(type: "uuid", nullable: false),
                MusteriId = table.Column<Guid>(type: "uuid", nullable: false),
                Adres = table.Column<string>(type: "character varying(500)", maxLength: 500, nullable: false),
                Baslik = table.Column<string>(type: "character varying(40)", maxLength: 40, nullable: false),
                GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                Silindi = table.Column<bool>(type: "boolean", nullable: false),
                SonKullanim = table.Column<DateTime>(type: "timestamp with time zone", nullable: true),
                Surum = table.Column<long>(type: "bigint", nullable: false),
                Tarif = table.Column<string>(type: "character varying(200)", maxLength: 200, nullable: true)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_MusteriAdresleri", x => x.Id);
                // Cascade means deleting a Musteriler row also deletes all of its address rows;
                // the Musteriler table with an Id column must already exist when this runs, or the
                // statement fails.
                table.ForeignKey(
                    name: "FK_MusteriAdresleri_Musteriler_MusteriId",
                    column: x => x.MusteriId,
                    principalTable: "Musteriler",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // KuryeId and MusteriId on Adisyonlar both get indexes, but only KuryeId receives a
        // foreign key in this migration, added at the end of Up.
        migrationBuilder.CreateIndex(
            name: "IX_Adisyonlar_KuryeId",
            table: "Adisyonlar",
            column: "KuryeId");

        migrationBuilder.CreateIndex(
            name: "IX_Adisyonlar_MusteriId",
            table: "Adisyonlar",
            column: "MusteriId");

        // Indexes on GuncellemeZamani in both new tables let queries filter or order rows by
        // update time without scanning the whole table.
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

        // Added last because Kuryeler must exist before it can be referenced. Restrict blocks
        // deleting a Kuryeler row while any Adisyonlar row still points to it, while a NULL
        // KuryeId references nothing and is always accepted.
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
        // The foreign key goes first because PostgreSQL refuses to drop Kuryeler while a
        // constraint on Adisyonlar still references it.
        migrationBuilder.DropForeignKey(
            name: "FK_Adisyonlar_Kuryeler_KuryeId",
            table: "Adisyonlar");

        migrationBuilder.DropTable(
            name: "Kuryeler");

        // Dropping MusteriAdresleri also removes its own indexes and its foreign key to
        // Musteriler, so they need no separate drop.
        migrationBuilder.DropTable(
            name: "MusteriAdresleri");

        // The Adisyonlar indexes are dropped before the columns they cover.
        migrationBuilder.DropIndex(
            name: "IX_Adisyonlar_KuryeId",
            table: "Adisyonlar");

        migrationBuilder.DropIndex(
            name: "IX_Adisyonlar_MusteriId",
            table: "Adisyonlar");

        // Dropping these columns discards any courier, customer, status and address data stored in
        // them; running Up again recreates them empty.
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
