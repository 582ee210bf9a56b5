using VelnoZo.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace VelnoZo.Data.Migrations.Sqlite.Migrations
{
    partial class PosDbContextModelSnapshot : ModelSnapshot
    {
        /// <summary>
        /// Empty constructor; the model itself is built in the other part of this partial class.
        /// </summary>
        public PosDbContextModelSnapshot()
        {
        }
    }
}
