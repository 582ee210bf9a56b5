/*
 * Sets length limits on the print job text columns and indexes jobs by status, then creation time.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

internal sealed class YazdirmaIsiYapilandirmasi : IEntityTypeConfiguration<YazdirmaIsi>
{
    public void Configure(EntityTypeBuilder<YazdirmaIsi> b)
    {
        b.Property(x => x.Hedef).HasMaxLength(40);
        b.Property(x => x.Baslik).HasMaxLength(120);
        b.Property(x => x.SonHata).HasMaxLength(500);
        // Lets queries read jobs in one state, such as Bekliyor, in creation order from the index.
        b.HasIndex(x => new { x.Durum, x.OlusturmaZamani });
    }
}
