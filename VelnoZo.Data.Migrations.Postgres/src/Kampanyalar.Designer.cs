using VelnoZo.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20261120061855_Kampanyalar")]
    public partial class Kampanyalar : Migration
    {
    }
}
