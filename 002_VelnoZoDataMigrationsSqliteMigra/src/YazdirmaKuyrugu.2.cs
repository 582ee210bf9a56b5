using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    public partial class YazdirmaKuyrugu : Migration
    {
    }
}
