/*
 * Declares the partial Entity Framework Core migration class UrunReceteleri, holding only an empty
 * constructor.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace VelnoZo.Data.Migrations.Postgres.Migrations
{
    public partial class UrunReceteleri : Migration
    {
        /// <summary>
        /// Public and parameterless, so the class can be created without arguments.
        /// </summary>
        public UrunReceteleri()
        {
        }
    }
}
