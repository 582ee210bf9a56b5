using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261120104417_YazdirmaKuyrugu")]
    public partial class YazdirmaKuyrugu : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "YazdirmaIsleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    BasilmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: true),
                    Baslik = table.Column<string>(type: "character varying(120)", maxLength: 120, nullable: false),
                    Deneme = table.Column<int>(type: "integer", nullable: false),
                    Durum = table.Column<string>(type: "character varying(32)", maxLength: 32, nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Hedef = table.Column<string>(type: "character varying(40)", maxLength: 40, nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    SonDenemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: true),
                    SonHata = table.Column<string>(type: "character varying(500)", maxLength: 500, nullable: true),
                    Surum = table.Column<long>(type: "bigint", nullable: false),
                    Tur = table.Column<string>(type: "character varying(32)", maxLength: 32, nullable: false),
                    YedekKullanildi = table.Column<bool>(type: "boolean", nullable: false),
                    Yuk = table.Column<string>(type: "text", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_YazdirmaIsleri", x => x.Id);
                });

            migrationBuilder.CreateIndex(
                name: "IX_YazdirmaIsleri_Durum_OlusturmaZamani",
                table: "YazdirmaIsleri",
                columns: new[] { "Durum", "OlusturmaZamani" });

            migrationBuilder.CreateIndex(
                name: "IX_YazdirmaIsleri_GuncellemeZamani",
                table: "YazdirmaIsleri",
                column: "GuncellemeZamani");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "YazdirmaIsleri");
        }
    }
}
