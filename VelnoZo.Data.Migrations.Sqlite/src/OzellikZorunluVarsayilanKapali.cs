/*
 * Sets the OzellikZorunluMu flag to 0 on every Urunler row where it is 1 and stamps those rows'
 * GuncellemeZamani; rolling back changes nothing.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations;

[DbContext(typeof(PosDbContext))]
[Migration("20261120200029_OzellikZorunluVarsayilanKapali")]
public partial class OzellikZorunluVarsayilanKapali : Migration
{
    /// <summary>
    /// The WHERE clause limits the timestamp change to rows whose flag actually flips; strftime
    /// with %f writes SQLite UTC text with fractional seconds.
    /// </summary>
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // OzellikZorunluMu=1 kalmış kayıtların hepsini 0'a çeviriyoruz.
        migrationBuilder.Sql("UPDATE \"Urunler\" SET \"OzellikZorunluMu\" = 0, \"GuncellemeZamani\" = strftime('%Y-%m-%d %H:%M:%f', 'now') WHERE \"OzellikZorunluMu\" = 1;");
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Geri alınamaz: artık hiçbir kaynağımız yok.
    }
}
