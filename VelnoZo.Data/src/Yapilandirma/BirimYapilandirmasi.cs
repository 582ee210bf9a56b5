/*
 * Configures the Birim entity for EF Core by capping the Ad and KisaAd lengths and making Ad
 * unique only among rows whose Silindi flag is false.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

internal sealed class BirimYapilandirmasi : IEntityTypeConfiguration<Birim>
{
    public void Configure(EntityTypeBuilder<Birim> b)
    {
        b.Property(x => x.Ad).HasMaxLength(50);
        b.Property(x => x.KisaAd).HasMaxLength(10);
        // Silinen satır tekillik alanını serbest bırakır.
        b.HasIndex(x => x.Ad).IsUnique().HasFilter("NOT \"Silindi\"");
    }
}
