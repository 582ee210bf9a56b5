using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using VelnoZo.Data;

#nullable disable

namespace VelnoZo.Data.Migrations.Postgres.Migrations;

[DbContext(typeof(VelnoZo.Data.PosDbContext))]
[Migration("20261130133921_PaketServisKurye")]
public partial class PaketServisKurye : Migration
{
}
