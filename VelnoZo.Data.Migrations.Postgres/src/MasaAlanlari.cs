/*
 * Adds table areas: Up creates the MasaAlanlari table and gives each Masalar row a nullable AlanId
 * that points to at most one area, and Down undoes this. Up creates the column and the area table
 * before the foreign key that joins them. Down drops that key first, because the table it
 * references cannot be dropped while the key still points to it.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    public partial class MasaAlanlari : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing tables stay valid with no area, and so the SetNull delete rule
            // below has a column it can clear.
            migrationBuilder.AddColumn<Guid>(
                name: "AlanId",
                table: "Masalar",
                type: "uuid",
                nullable: true);

            migrationBuilder.CreateTable(
                name: "MasaAlanlari",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Ad = table.Column<string>(type: "character varying(60)", maxLength: 60, nullable: false),
                    SiraNo = table.Column<int>(type: "integer", nullable: false),
                    Aktif = table.Column<bool>(type: "boolean", nullable: false),
                    OlusturmaZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    GuncellemeZamani = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Silindi = table.Column<bool>(type: "boolean", nullable: false),
                    Surum = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MasaAlanlari", x => x.Id);
                });

            migrationBuilder.CreateIndex(
                name: "IX_Masalar_AlanId",
                table: "Masalar",
                column: "AlanId");

            // Filtered on NOT "Silindi", so names only need to be unique among areas not marked
            // deleted, and a soft-deleted area's name can be used again.
            migrationBuilder.CreateIndex(
                name: "IX_MasaAlanlari_Ad",
                table: "MasaAlanlari",
                column: "Ad",
                filter: "NOT \"Silindi\"",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_MasaAlanlari_GuncellemeZamani",
                table: "MasaAlanlari",
                column: "GuncellemeZamani");

            // Deleting an area row sets AlanId to null on its tables instead of blocking the
            // delete or removing those tables.
            migrationBuilder.AddForeignKey(
                name: "FK_Masalar_MasaAlanlari_AlanId",
                table: "Masalar",
                column: "AlanId",
                principalTable: "MasaAlanlari",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Masalar_MasaAlanlari_AlanId",
                table: "Masalar");

            migrationBuilder.DropTable(
                name: "MasaAlanlari");

            // Removes the AlanId index before the column it covers, reversing the order Up used.
            migrationBuilder.DropIndex(
                name: "IX_Masalar_AlanId",
                table: "Masalar");

            migrationBuilder.DropColumn(
                name: "AlanId",
                table: "Masalar");
        }
    }
}
