/*
 * Configures KdvOrani by limiting Ad to 50 characters, and leaves the other properties to EF Core
 * conventions.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

internal sealed class KdvOraniYapilandirmasi : IEntityTypeConfiguration<KdvOrani>
{
    public void Configure(EntityTypeBuilder<KdvOrani> b)
    {
        b.Property(x => x.Ad).HasMaxLength(50);
    }
}
