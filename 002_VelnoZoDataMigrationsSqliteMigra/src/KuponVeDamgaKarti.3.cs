#nullable disable

using Microsoft.EntityFrameworkCore.Migrations;

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class KuponVeDamgaKarti : Migration
    {
    }
}
