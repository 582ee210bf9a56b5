/*
 * Configures Kampanya: Ad is required and at most 100 characters long, and Aktif is indexed to
 * support filtering by active campaigns.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

internal sealed class KampanyaYapilandirmasi : IEntityTypeConfiguration<Kampanya>
{
    public void Configure(EntityTypeBuilder<Kampanya> b)
    {
        b.Property(x => x.Ad).HasMaxLength(100).IsRequired();
        b.HasIndex(x => x.Aktif);
    }
}
