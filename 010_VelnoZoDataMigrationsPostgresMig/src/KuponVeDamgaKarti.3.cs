namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    using Microsoft.EntityFrameworkCore.Migrations;

    public partial class KuponVeDamgaKarti : Migration
    {
    }
}
