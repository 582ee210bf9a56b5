/*
 * Adds two optional reason columns to the AdisyonKalemleri table in Up, and Down drops them again,
 * reversing it.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using VelnoZo.Data;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    /// <inheritdoc />
    public partial class MasaTasimaVeSebepler : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable with no default, so existing rows stay valid and get null; the 200 limit
            // matches the character varying(200) that the model snapshot declares.
            migrationBuilder.AddColumn<string>(
                name: "IkramSebebi",
                table: "AdisyonKalemleri",
                type: "character varying(200)",
                maxLength: 200,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "IptalSebebi",
                table: "AdisyonKalemleri",
                type: "character varying(200)",
                maxLength: 200,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns loses any stored reason text; running Up again brings the
            // columns back empty.
            migrationBuilder.DropColumn(
                name: "IkramSebebi",
                table: "AdisyonKalemleri");

            migrationBuilder.DropColumn(
                name: "IptalSebebi",
                table: "AdisyonKalemleri");
        }
    }
}
