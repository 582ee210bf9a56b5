/*
 * Creates the SQLite schema for dining tables (Masalar), their bills (Adisyonlar), bill line items
 * (AdisyonKalemleri) and bill payments (AdisyonOdemeleri), and removes it again in Down. Up
 * creates each table before any table whose foreign key points at it, then adds the indexes. Down
 * drops them in the reverse order. Guid and DateTime columns are stored as TEXT, bools and
 * money-like amounts as INTEGER. All four tables share Silindi, Surum, OlusturmaZamani and
 * GuncellemeZamani columns, and several foreign keys point at Personeller and Urunler, which this
 * migration does not create.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace VelnoZo.Data.Migrations.Sqlite.Migrations;

public partial class MasaSatisAdisyon : Migration
{
    /// <summary>
    /// Rollback drops all four tables, so any rows stored in them are lost.
    /// </summary>
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Masalar has no foreign keys of its own, so it comes first and Adisyonlar can then
        // reference its Id.
        migrationBuilder.CreateTable(
            name: "Masalar",
            columns: table => new
            {
                Id = table.Column<Guid>(type: "TEXT", nullable: false),
                Ad = table.Column<string>(type: "TEXT", maxLength: 60, nullable: false),
                Aktif = table.Column<bool>(type: "INTEGER", nullable: false),
                Bolum = table.Column<string>(type: "TEXT", maxLength: 60, nullable: true),
                GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                No = table.Column<int>(type: "INTEGER", nullable: false),
                OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                Surum = table.Column<long>(type: "INTEGER", nullable: false)
            },
            constraints: table =>
            {
                // The key is a Guid held as TEXT, so every foreign key column pointing here is
                // also TEXT and must match the stored text exactly.
                table.PrimaryKey("PK_Masalar", x => x.Id);
            });

        // KapatanPersonelId and SatisId are plain nullable columns with no foreign key, so their
        // values are never checked against another table, unlike AcanPersonelId and MasaId.
        migrationBuilder.CreateTable(
            name: "Adisyonlar",
            columns: table => new
            {
                Id = table.Column<Guid>(type: "TEXT", nullable: false),
                AcanPersonelId = table.Column<Guid>(type: "TEXT", nullable: false),
                MasaId = table.Column<Guid>(type: "TEXT", nullable: false),
                Aciklama = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                AcilisZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                Durum = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                KapanisZamani = table.Column<DateTime>(type: "TEXT", nullable: true),
                KapatanPersonelId = table.Column<Guid>(type: "TEXT", nullable: true),
                OdenenToplam = table.Column<long>(type: "INTEGER", nullable: false),
                OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                SatisId = table.Column<Guid>(type: "TEXT", nullable: true),
                Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                Surum = table.Column<long>(type: "INTEGER", nullable: false),
                Toplam = table.Column<long>(type: "INTEGER", nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_Adisyonlar", x => x.Id);
                // Restrict means a hard DELETE of a Masalar row fails while any bill still points
                // at it; setting Silindi is only an update and is not blocked.
                table.ForeignKey(
                    name: "FK_Adisyonlar_Masalar_MasaId",
                    column: x => x.MasaId,
                    principalTable: "Masalar",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Restrict);
                // A staff row cannot be hard-deleted while it is recorded as the opener of any
                // bill.
                table.ForeignKey(
                    name: "FK_Adisyonlar_Personeller_AcanPersonelId",
                    column: x => x.AcanPersonelId,
                    principalTable: "Personeller",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Restrict);
            });

        // Each line item keeps its own UrunAdi and BirimFiyat next to UrunId, so what the row
        // shows is whatever was written to it and does not follow later changes to the Urunler
        // row.
        migrationBuilder.CreateTable(
            name: "AdisyonKalemleri",
            columns: table => new
            {
                Id = table.Column<Guid>(type: "TEXT", nullable: false),
                AdisyonId = table.Column<Guid>(type: "TEXT", nullable: false),
                EkleyenPersonelId = table.Column<Guid>(type: "TEXT", nullable: false),
                UrunId = table.Column<Guid>(type: "TEXT", nullable: false),
                BirimFiyat = table.Column<long>(type: "INTEGER", nullable: false),
                EklenmeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                Ikram = table.Column<bool>(type: "INTEGER", nullable: false),
                Indirim = table.Column<long>(type: "INTEGER", nullable: false),
                KdvOrani = table.Column<int>(type: "INTEGER", nullable: false),
                Miktar = table.Column<long>(type: "INTEGER", nullable: false),
                Not = table.Column<string>(type: "TEXT", maxLength: 200, nullable: true),
                OdenenMiktar = table.Column<long>(type: "INTEGER", nullable: false),
                OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                Surum = table.Column<long>(type: "INTEGER", nullable: false),
                Tutar = table.Column<long>(type: "INTEGER", nullable: false),
                UrunAdi = table.Column<string>(type: "TEXT", maxLength: 200, nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_AdisyonKalemleri", x => x.Id);
                // Cascade: hard-deleting a bill also deletes its line items, so this table must be
                // created after Adisyonlar.
                table.ForeignKey(
                    name: "FK_AdisyonKalemleri_Adisyonlar_AdisyonId",
                    column: x => x.AdisyonId,
                    principalTable: "Adisyonlar",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
                // The staff member who added a line item cannot be hard-deleted while that item
                // exists.
                table.ForeignKey(
                    name: "FK_AdisyonKalemleri_Personeller_EkleyenPersonelId",
                    column: x => x.EkleyenPersonelId,
                    principalTable: "Personeller",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Restrict);
                // A product cannot be hard-deleted while any line item still references it.
                table.ForeignKey(
                    name: "FK_AdisyonKalemleri_Urunler_UrunId",
                    column: x => x.UrunId,
                    principalTable: "Urunler",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Restrict);
            });

        // KasaId and VardiyaId have no foreign key here, so no referencing table is required for
        // them, and VardiyaId may be null, as may AlinanNakit.
        migrationBuilder.CreateTable(
            name: "AdisyonOdemeleri",
            columns: table => new
            {
                Id = table.Column<Guid>(type: "TEXT", nullable: false),
                AdisyonId = table.Column<Guid>(type: "TEXT", nullable: false),
                PersonelId = table.Column<Guid>(type: "TEXT", nullable: false),
                Aciklama = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                AlinanNakit = table.Column<long>(type: "INTEGER", nullable: true),
                GuncellemeZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                KasaId = table.Column<Guid>(type: "TEXT", nullable: false),
                OlusturmaZamani = table.Column<DateTime>(type: "TEXT", nullable: false),
                Silindi = table.Column<bool>(type: "INTEGER", nullable: false),
                Surum = table.Column<long>(type: "INTEGER", nullable: false),
                Tur = table.Column<string>(type: "TEXT", maxLength: 32, nullable: false),
                Tutar = table.Column<long>(type: "INTEGER", nullable: false),
                UrunBazli = table.Column<bool>(type: "INTEGER", nullable: false),
                VardiyaId = table.Column<Guid>(type: "TEXT", nullable: true),
                Zaman = table.Column<DateTime>(type: "TEXT", nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_AdisyonOdemeleri", x => x.Id);
                // As with line items, hard-deleting a bill removes its payments too; a soft delete
                // through Silindi leaves them in place.
                table.ForeignKey(
                    name: "FK_AdisyonOdemeleri_Adisyonlar_AdisyonId",
                    column: x => x.AdisyonId,
                    principalTable: "Adisyonlar",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
                // Payments block a hard delete of the staff member recorded in PersonelId.
                table.ForeignKey(
                    name: "FK_AdisyonOdemeleri_Personeller_PersonelId",
                    column: x => x.PersonelId,
                    principalTable: "Personeller",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Restrict);
            });

        // Indexes each foreign key column of the line items so joins and lookups from the parent
        // side do not scan the whole table.
        migrationBuilder.CreateIndex(
            name: "IX_AdisyonKalemleri_AdisyonId",
            table: "AdisyonKalemleri",
            column: "AdisyonId");

        migrationBuilder.CreateIndex(
            name: "IX_AdisyonKalemleri_EkleyenPersonelId",
            table: "AdisyonKalemleri",
            column: "EkleyenPersonelId");

        // Each table gets a GuncellemeZamani index, which lets queries filter or sort rows by that
        // timestamp without a full scan.
        migrationBuilder.CreateIndex(
            name: "IX_AdisyonKalemleri_GuncellemeZamani",
            table: "AdisyonKalemleri",
            column: "GuncellemeZamani");

        migrationBuilder.CreateIndex(
            name: "IX_AdisyonKalemleri_UrunId",
            table: "AdisyonKalemleri",
            column: "UrunId");

        migrationBuilder.CreateIndex(
            name: "IX_Adisyonlar_AcanPersonelId",
            table: "Adisyonlar",
            column: "AcanPersonelId");

        // Column order matters: this index helps filters on Durum alone or on Durum with a range
        // or ordering on AcilisZamani, but not on AcilisZamani by itself.
        migrationBuilder.CreateIndex(
            name: "IX_Adisyonlar_Durum_AcilisZamani",
            table: "Adisyonlar",
            columns: new[] { "Durum", "AcilisZamani" });

        migrationBuilder.CreateIndex(
            name: "IX_Adisyonlar_GuncellemeZamani",
            table: "Adisyonlar",
            column: "GuncellemeZamani");

        // Partial unique index: among rows with Durum 'Acik' and Silindi false, each MasaId may
        // appear at most once. A table can therefore have any number of bills in other states or
        // soft-deleted, but inserting a second open, undeleted bill for the same MasaId fails.
        // Because the index covers only rows matching the filter, it does not speed lookups on
        // MasaId for other bills.
        migrationBuilder.CreateIndex(
            name: "IX_Adisyonlar_MasaId",
            table: "Adisyonlar",
            column: "MasaId",
            unique: true,
            filter: "\"Durum\" = 'Acik' AND NOT \"Silindi\"");

        // Per-bill lookup of payments, the child side of the cascading foreign key.
        migrationBuilder.CreateIndex(
            name: "IX_AdisyonOdemeleri_AdisyonId",
            table: "AdisyonOdemeleri",
            column: "AdisyonId");

        migrationBuilder.CreateIndex(
            name: "IX_AdisyonOdemeleri_GuncellemeZamani",
            table: "AdisyonOdemeleri",
            column: "GuncellemeZamani");

        // Supports the Restrict check and queries on PersonelId for payments.
        migrationBuilder.CreateIndex(
            name: "IX_AdisyonOdemeleri_PersonelId",
            table: "AdisyonOdemeleri",
            column: "PersonelId");

        // Zaman is indexed separately from GuncellemeZamani, so range queries on the payment time
        // are supported on their own.
        migrationBuilder.CreateIndex(
            name: "IX_AdisyonOdemeleri_Zaman",
            table: "AdisyonOdemeleri",
            column: "Zaman");

        // Same timestamp index pattern as on the other tables.
        migrationBuilder.CreateIndex(
            name: "IX_Masalar_GuncellemeZamani",
            table: "Masalar",
            column: "GuncellemeZamani");

        // Table numbers must be unique only among rows not soft-deleted: if table No 5 is marked
        // Silindi, a new row can take No 5, but two live rows with No 5 cannot exist.
        migrationBuilder.CreateIndex(
            name: "IX_Masalar_No",
            table: "Masalar",
            column: "No",
            unique: true,
            filter: "NOT \"Silindi\"");
    }

    /// <summary>
    /// Drops the child tables before Adisyonlar and Adisyonlar before Masalar, the reverse of Up,
    /// so no table is dropped while another still holds foreign keys into it.
    /// </summary>
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // AdisyonKalemleri and AdisyonOdemeleri both reference Adisyonlar only, so their relative
        // order does not matter.
        migrationBuilder.DropTable(name: "AdisyonKalemleri");
        migrationBuilder.DropTable(name: "AdisyonOdemeleri");
        migrationBuilder.DropTable(name: "Adisyonlar");
        // Masalar goes last because Adisyonlar, its only referencing table, is already gone.
        migrationBuilder.DropTable(name: "Masalar");
    }
}
