/*
 * Configures Marka: Ad is capped at 100 characters and is unique only among rows not flagged
 * Silindi, so deleted brands free their names.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

internal sealed class MarkaYapilandirmasi : IEntityTypeConfiguration<Marka>
{
    public void Configure(EntityTypeBuilder<Marka> b)
    {
        b.Property(x => x.Ad).HasMaxLength(100);
        b.HasIndex(x => x.Ad).IsUnique().HasFilter("NOT \"Silindi\"");
    }
}
