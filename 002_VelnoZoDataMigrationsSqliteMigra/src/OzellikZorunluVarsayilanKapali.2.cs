namespace VelnoZo.Data.Migrations.Sqlite.Migrations;

using Microsoft.EntityFrameworkCore.Migrations;

/// <inheritdoc />
public partial class OzellikZorunluVarsayilanKapali : Migration
{
}
