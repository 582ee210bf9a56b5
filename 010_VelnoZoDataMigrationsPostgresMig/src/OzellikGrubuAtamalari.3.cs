using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    public partial class OzellikGrubuAtamalari : Migration
    {
    }
}
