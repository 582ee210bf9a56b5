using VelnoZo.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20261115105445_MasaSatisAdisyon")]
    public partial class MasaSatisAdisyon : Migration
    {
    }
}
