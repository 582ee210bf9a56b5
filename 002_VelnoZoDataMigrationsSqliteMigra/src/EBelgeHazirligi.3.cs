using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using VelnoZo.Data;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations;

public partial class EBelgeHazirligi : Migration
{
}
