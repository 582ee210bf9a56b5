/*
 * Maps FavoriSekmesi for EF Core: it limits Ad and Renk, indexes SiraNo for ordered reads, and
 * ties each tab to its Dosemeler through SekmeId with a cascading delete.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

internal sealed class FavoriSekmesiYapilandirmasi : IEntityTypeConfiguration<FavoriSekmesi>
{
    public void Configure(EntityTypeBuilder<FavoriSekmesi> b)
    {
        b.Property(x => x.Ad).HasMaxLength(40);
        b.Property(x => x.Renk).HasMaxLength(7);
        // The index is not unique, so two tabs may share a SiraNo.
        b.HasIndex(x => x.SiraNo);
        // Sekme silinince dosemeleri de gider — hayalet kalmasın.
        b.HasMany(x => x.Dosemeler).WithOne(x => x.Sekme)
            .HasForeignKey(x => x.SekmeId)
            .OnDelete(DeleteBehavior.Cascade);
    }
}
