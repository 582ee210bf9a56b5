using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using VelnoZo.Data;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations;

[DbContext(typeof(PosDbContext))]
[Migration("20261114004231_Ilk")]
public partial class Ilk : Migration
{
}
