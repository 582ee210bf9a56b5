using VelnoZo.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20261130132014_MutfakEkrani")]
    public partial class MutfakEkrani : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
