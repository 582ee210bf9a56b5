/*
 * EF Core migration for PostgreSQL that adds the TedarikciHareketleri table. Up creates the table
 * with its primary key and five foreign keys in one step, then builds six indexes on it, which
 * needs the table to exist first. The Kasa, Personel, Tedarikci, Vardiya and AlisBelge tables it
 * references must already exist when Up runs. Down undoes all of it by dropping the table.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    public partial class YonetimPaneliTedarikciHareketleri : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Id has no default value, so the application must supply every row's Guid. The five
            // foreign-key columns, TedarikciId included, are plain uuid columns.
            migrationBuilder.CreateTable(
                name: "TedarikciHareketleri",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    TedarikciId = table.Column<Guid>(type: "uuid", nullable: false),
                    Tur = table.Column<string>(type: "character varying(32)", maxLength: 32, nullable: false),
                    Tutar = table.Column<long>(type: "bigint", nullable: false),
                    AlisBelgesiId = table.Column<Guid>(type: "uuid", nullable: true),
                    OdemeTuru = table.Column<string>(type: "character varying(32)", maxLength: 32, nullable: true),
                    KasaHareketiId = table.Column<Guid>(type: "uuid", nullable: true),
                    VardiyaId = table.Column<Guid>(type: "uuid", nullable: true),
                    PersonelId = table.Column<Guid>(type: "uuid", nullable: true),
                    Aciklama = table.Column<string>(type: "character varying(500)", maxLength: 500, nullable: true),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TedarikciHareketleri", x => x.Id);
                    // None of the five foreign keys passes onDelete, so EF Core uses
                    // ReferentialAction.NoAction. PostgreSQL then refuses to delete a referenced
                    // row while a TedarikciHareketleri row still points at it.
                    table.ForeignKey(
                        name: "FK_TedarikciHareketleri_AlisBelgeleri_AlisBelgesiId",
                        column: x => x.AlisBelgesiId,
                        principalTable: "AlisBelgeleri",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_TedarikciHareketleri_KasaHareketleri_KasaHareketiId",
                        column: x => x.KasaHareketiId,
                        principalTable: "KasaHareketleri",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_TedarikciHareketleri_Personeller_PersonelId",
                        column: x => x.PersonelId,
                        principalTable: "Personeller",
                        principalColumn: "Id");
                    // TedarikciId is non-nullable, so every row must point at an existing
                    // Tedarikciler row. The other four references may be null, and a null value is
                    // not checked.
                    table.ForeignKey(
                        name: "FK_TedarikciHareketleri_Tedarikciler_TedarikciId",
                        column: x => x.TedarikciId,
                        principalTable: "Tedarikciler",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_TedarikciHareketleri_Vardiyalar_VardiyaId",
                        column: x => x.VardiyaId,
                        principalTable: "Vardiyalar",
                        principalColumn: "Id");
                });

            // This partial unique index allows at most one row per AlisBelgesiId among rows where
            // Silindi is false. Rows with a null AlisBelgesiId are left out. For example, after a
            // row for document X is marked Silindi, a new row for X can be inserted. The
            // identifiers are double-quoted because PostgreSQL folds unquoted names to lower case,
            // which would not match these mixed-case columns.
            migrationBuilder.CreateIndex(
                name: "IX_TedarikciHareketleri_AlisBelgesiId",
                table: "TedarikciHareketleri",
                column: "AlisBelgesiId",
                unique: true,
                filter: "\"AlisBelgesiId\" IS NOT NULL AND NOT \"Silindi\"");

            migrationBuilder.CreateIndex(
                name: "IX_TedarikciHareketleri_GuncellemeZamani",
                table: "TedarikciHareketleri",
                column: "GuncellemeZamani");

            // PostgreSQL does not index referencing columns on its own. These indexes cover
            // lookups and referential checks on the nullable foreign keys.
            migrationBuilder.CreateIndex(
                name: "IX_TedarikciHareketleri_KasaHareketiId",
                table: "TedarikciHareketleri",
                column: "KasaHareketiId");

            migrationBuilder.CreateIndex(
                name: "IX_TedarikciHareketleri_PersonelId",
                table: "TedarikciHareketleri",
                column: "PersonelId");

            // TedarikciId is the leading column, so this one index serves lookups by TedarikciId
            // alone and by TedarikciId with an OlusturmaZamani range or order. No separate
            // TedarikciId index is created.
            migrationBuilder.CreateIndex(
                name: "IX_TedarikciHareketleri_TedarikciId_OlusturmaZamani",
                table: "TedarikciHareketleri",
                columns: new[] { "TedarikciId", "OlusturmaZamani" });

            migrationBuilder.CreateIndex(
                name: "IX_TedarikciHareketleri_VardiyaId",
                table: "TedarikciHareketleri",
                column: "VardiyaId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its indexes and its own foreign-key constraints. Any
            // data in the table is lost.
            migrationBuilder.DropTable(
                name: "TedarikciHareketleri");
        }
    }
}
