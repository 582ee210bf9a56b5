/*
 * Configures product features: GrupAdi and Ad are capped, and composite indexes on UrunId and
 * SablonId, each with SiraNo, serve ordered reads under a product or a template.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

internal sealed class UrunOzelligiYapilandirmasi : IEntityTypeConfiguration<UrunOzelligi>
{
    public void Configure(EntityTypeBuilder<UrunOzelligi> b)
    {
        b.Property(x => x.GrupAdi).HasMaxLength(60);
        b.Property(x => x.Ad).HasMaxLength(80);
        b.HasIndex(x => new { x.UrunId, x.SiraNo });
        b.HasIndex(x => new { x.SablonId, x.SiraNo });
    }
}
