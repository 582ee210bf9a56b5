using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20261120145710_EBelgeHazirligi")]
    /// <inheritdoc />
    public partial class EBelgeHazirligi : Migration
    {
    }
}
