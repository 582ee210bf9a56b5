/*
 * Creates four related tables in Postgres and adds their indexes; Down removes the same tables
 * again. Up builds Masalar first, then Adisyonlar, which references it, then AdisyonKalemleri and
 * AdisyonOdemeleri, which both reference Adisyonlar. Each table must exist before a foreign key
 * can point at it, and Personeller and Urunler must already exist in the database for Up to
 * succeed. Two partial unique indexes ignore rows flagged Silindi: one allows a single open
 * Adisyonlar row per MasaId, and the other keeps No unique among non-deleted Masalar rows.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using VelnoZo.Data;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261115105449_MasaSatisAdisyon")]
    public partial class MasaSatisAdisyon : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Masalar is created first because Adisyonlar declares a foreign key to it.
            migrationBuilder.CreateTable(
                name: "Masalar",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Ad = table.Column<string>(type: "character varying(60)", maxLength: 60, nullable: false),
                    Aktif = table.Column<bool>(type: "boolean", nullable: false),
                    Bolum = table.Column<string>(type: "character varying(60)", maxLength: 60, nullable: true),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    No = table.Column<int>(type: "integer", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    // The uuid key has no database default here, so every insert must supply the
                    // Id value itself.
                    table.PrimaryKey("PK_Masalar", x => x.Id);
                });

            // Only MasaId and AcanPersonelId get foreign keys in this table. KapatanPersonelId and
            // SatisId are nullable Guids with no constraint declared, so the database stores them
            // without checking that they match existing rows.
            migrationBuilder.CreateTable(
                name: "Adisyonlar",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    AcanPersonelId = table.Column<Guid>(type: "uuid", nullable: false),
                    MasaId = table.Column<Guid>(type: "uuid", nullable: false),
                    Aciklama = table.Column<string>(type: "character varying(500)", maxLength: 500, nullable: true),
                    AcilisZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Durum = table.Column<string>(type: "character varying(32)", maxLength: 32, nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    KapanisZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: true),
                    KapatanPersonelId = table.Column<Guid>(type: "uuid", nullable: true),
                    OdenenToplam = table.Column<long>(type: "bigint", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    SatisId = table.Column<Guid>(type: "uuid", nullable: true),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false),
                    Toplam = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Adisyonlar", x => x.Id);
                    // Restrict makes deleting a Masalar row fail while any Adisyonlar row still
                    // references it, whatever that row's Durum or Silindi value.
                    table.ForeignKey(
                        name: "FK_Adisyonlar_Masalar_MasaId",
                        column: x => x.MasaId,
                        principalTable: "Masalar",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // This constraint needs Personeller to already have an Id key; otherwise the
                    // whole Up fails. Restrict also blocks deleting any Personeller row that is
                    // referenced as AcanPersonelId.
                    table.ForeignKey(
                        name: "FK_Adisyonlar_Personeller_AcanPersonelId",
                        column: x => x.AcanPersonelId,
                        principalTable: "Personeller",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // UrunAdi is stored on the line row next to the UrunId reference, and the database
            // does not keep the two in step with Urunler.
            migrationBuilder.CreateTable(
                name: "AdisyonKalemleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    AdisyonId = table.Column<Guid>(type: "uuid", nullable: false),
                    EkleyenPersonelId = table.Column<Guid>(type: "uuid", nullable: false),
                    UrunId = table.Column<Guid>(type: "uuid", nullable: false),
                    BirimFiyat = table.Column<long>(type: "bigint", nullable: false),
                    EklenmeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Ikram = table.Column<bool>(type: "boolean", nullable: false),
                    Indirim = table.Column<long>(type: "bigint", nullable: false),
                    KdvOrani = table.Column<int>(type: "integer", nullable: false),
                    Miktar = table.Column<long>(type: "bigint", nullable: false),
                    Not = table.Column<string>(type: "character varying(200)", maxLength: 200, nullable: true),
                    OdenenMiktar = table.Column<long>(type: "bigint", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false),
                    Tutar = table.Column<long>(type: "bigint", nullable: false),
                    UrunAdi = table.Column<string>(type: "character varying(200)", maxLength: 200, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AdisyonKalemleri", x => x.Id);
                    // Cascade removes every AdisyonKalemleri row of an Adisyonlar row when that
                    // row is physically deleted. Setting Silindi is an ordinary update and does
                    // not trigger it.
                    table.ForeignKey(
                        name: "FK_AdisyonKalemleri_Adisyonlar_AdisyonId",
                        column: x => x.AdisyonId,
                        principalTable: "Adisyonlar",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Restrict blocks deleting a Personeller row that is still named as
                    // EkleyenPersonelId on any line row.
                    table.ForeignKey(
                        name: "FK_AdisyonKalemleri_Personeller_EkleyenPersonelId",
                        column: x => x.EkleyenPersonelId,
                        principalTable: "Personeller",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // Urunler must already exist with an Id key. Restrict blocks deleting a
                    // product row that any line row still references.
                    table.ForeignKey(
                        name: "FK_AdisyonKalemleri_Urunler_UrunId",
                        column: x => x.UrunId,
                        principalTable: "Urunler",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // KasaId and VardiyaId have no foreign keys declared here. AlinanNakit is the only
            // nullable bigint, so a row may leave it empty while Tutar is always required.
            migrationBuilder.CreateTable(
                name: "AdisyonOdemeleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    AdisyonId = table.Column<Guid>(type: "uuid", nullable: false),
                    PersonelId = table.Column<Guid>(type: "uuid", nullable: false),
                    Aciklama = table.Column<string>(type: "character varying(500)", maxLength: 500, nullable: true),
                    AlinanNakit = table.Column<long>(type: "bigint", nullable: true),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    KasaId = table.Column<Guid>(type: "uuid", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false),
                    Tur = table.Column<string>(type: "character varying(32)", maxLength: 32, nullable: false),
                    Tutar = table.Column<long>(type: "bigint", nullable: false),
                    UrunBazli = table.Column<bool>(type: "boolean", nullable: false),
                    VardiyaId = table.Column<Guid>(type: "uuid", nullable: true),
                    Zaman = table.Column<DateTime>(type: "timestamp with time zone", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AdisyonOdemeleri", x => x.Id);
                    // Like the line rows, these rows cascade away with their Adisyonlar row.
                    // Deleting a Masalar row is still blocked by the Restrict key on Adisyonlar,
                    // so the cascade never starts from Masalar.
                    table.ForeignKey(
                        name: "FK_AdisyonOdemeleri_Adisyonlar_AdisyonId",
                        column: x => x.AdisyonId,
                        principalTable: "Adisyonlar",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Restrict blocks deleting a Personeller row that is still referenced by
                    // PersonelId here.
                    table.ForeignKey(
                        name: "FK_AdisyonOdemeleri_Personeller_PersonelId",
                        column: x => x.PersonelId,
                        principalTable: "Personeller",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Postgres does not index the referencing side of a foreign key by itself. Without
            // this index, lookups by AdisyonId, and the cascade delete, would scan the whole
            // table.
            migrationBuilder.CreateIndex(
                name: "IX_AdisyonKalemleri_AdisyonId",
                table: "AdisyonKalemleri",
                column: "AdisyonId");

            migrationBuilder.CreateIndex(
                name: "IX_AdisyonKalemleri_EkleyenPersonelId",
                table: "AdisyonKalemleri",
                column: "EkleyenPersonelId");

            // Each table gets a plain index on GuncellemeZamani for queries that filter or sort by
            // the last update time.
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

            // Durum leads this composite index. It serves queries that match Durum and range or
            // sort on AcilisZamani, but not queries on AcilisZamani alone.
            migrationBuilder.CreateIndex(
                name: "IX_Adisyonlar_Durum_AcilisZamani",
                table: "Adisyonlar",
                columns: new[] { "Durum", "AcilisZamani" });

            migrationBuilder.CreateIndex(
                name: "IX_Adisyonlar_GuncellemeZamani",
                table: "Adisyonlar",
                column: "GuncellemeZamani");

            // The identifiers are double-quoted because Postgres folds unquoted names to lower
            // case, and the mixed-case column names would then not be found. Example: with one row
            // for MasaId M that has Durum 'Acik' and Silindi false, inserting a second such row
            // for M fails. Once the first row's Durum changes or Silindi becomes true, the insert
            // succeeds. Closed rows for M are unlimited, and the literal 'Acik' must match the
            // stored Durum exactly, case included.
            migrationBuilder.CreateIndex(
                name: "IX_Adisyonlar_MasaId",
                table: "Adisyonlar",
                column: "MasaId",
                unique: true,
                filter: "\"Durum\" = 'Acik' AND NOT \"Silindi\"");

            // This indexes the child key, so fetching an Adisyonlar row's payment rows and
            // cascading deletes avoid a full scan.
            migrationBuilder.CreateIndex(
                name: "IX_AdisyonOdemeleri_AdisyonId",
                table: "AdisyonOdemeleri",
                column: "AdisyonId");

            migrationBuilder.CreateIndex(
                name: "IX_AdisyonOdemeleri_GuncellemeZamani",
                table: "AdisyonOdemeleri",
                column: "GuncellemeZamani");

            migrationBuilder.CreateIndex(
                name: "IX_AdisyonOdemeleri_PersonelId",
                table: "AdisyonOdemeleri",
                column: "PersonelId");

            // Zaman gets its own index, separate from GuncellemeZamani, for queries that range
            // over that column.
            migrationBuilder.CreateIndex(
                name: "IX_AdisyonOdemeleri_Zaman",
                table: "AdisyonOdemeleri",
                column: "Zaman");

            migrationBuilder.CreateIndex(
                name: "IX_Masalar_GuncellemeZamani",
                table: "Masalar",
                column: "GuncellemeZamani");

            // Two Masalar rows with No 5 conflict only while both have Silindi false. Once one is
            // flagged deleted, its number can be reused, and any number of deleted rows may share
            // it.
            migrationBuilder.CreateIndex(
                name: "IX_Masalar_No",
                table: "Masalar",
                column: "No",
                unique: true,
                filter: "NOT \"Silindi\"");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Tables are dropped child-first. AdisyonKalemleri and AdisyonOdemeleri hold foreign
            // keys to Adisyonlar, and dropping Adisyonlar while they exist would fail. Each drop
            // also removes that table's indexes and constraints.
            migrationBuilder.DropTable(
                name: "AdisyonKalemleri");

            migrationBuilder.DropTable(
                name: "AdisyonOdemeleri");

            // Adisyonlar goes before Masalar because of FK_Adisyonlar_Masalar_MasaId. Personeller
            // and Urunler are left in place.
            migrationBuilder.DropTable(
                name: "Adisyonlar");

            migrationBuilder.DropTable(
                name: "Masalar");
        }
    }
}
