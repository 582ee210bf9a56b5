/*
 * Configures feature templates: Ad is length-limited and unique among non-deleted rows, and
 * deleting a template row removes its Ozellikler through SablonId, which UrunOzelligi indexes
 * together with SiraNo.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

internal sealed class OzellikSablonuYapilandirmasi : IEntityTypeConfiguration<OzellikSablonu>
{
    public void Configure(EntityTypeBuilder<OzellikSablonu> b)
    {
        b.Property(x => x.Ad).HasMaxLength(100);
        // Silindi filtreli — silinen şablonun adı yeniden kullanılabilsin.
        b.HasIndex(x => x.Ad).IsUnique().HasFilter("NOT \"Silindi\"");
        // Şablon silinince özellikleri de gider.
        b.HasMany(x => x.Ozellikler).WithOne(x => x.Sablon)
            .HasForeignKey(x => x.SablonId)
            .OnDelete(DeleteBehavior.Cascade);
    }
}
