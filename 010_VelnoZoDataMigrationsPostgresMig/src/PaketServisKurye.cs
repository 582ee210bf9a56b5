#nullable disable

using Microsoft.EntityFrameworkCore.Migrations;

namespace VelnoZo.Data.Migrations.Postgres.Migrations;

/// <inheritdoc />
public partial class PaketServisKurye : Migration
{
    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // The foreign key from Adisyonlar to Kuryeler is dropped first, because PostgreSQL refuses
        // to drop Kuryeler while a constraint still references it.
        migrationBuilder.DropForeignKey(
            name: "FK_Adisyonlar_Kuryeler_KuryeId",
            table: "Adisyonlar");

        migrationBuilder.DropTable(
            name: "Kuryeler");

        migrationBuilder.DropTable(
            name: "MusteriAdresleri");

        // The index on KuryeId is removed before the column itself, so every index this migration
        // added is undone explicitly.
        migrationBuilder.DropIndex(
            name: "IX_Adisyonlar_KuryeId",
            table: "Adisyonlar");

        migrationBuilder.DropIndex(
            name: "IX_Adisyonlar_MusteriId",
            table: "Adisyonlar");

        // Dropping these columns deletes their delivery data for good, and a rollback cannot
        // restore it.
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
