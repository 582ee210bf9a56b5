using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

internal sealed class KategoriMenuUrunuYapilandirmasi : IEntityTypeConfiguration<KategoriMenuUrunu>
{
    public void Configure(EntityTypeBuilder<KategoriMenuUrunu> b)
    {
        // Aynı kategoriye aynı ürün iki kez eklenemez.
        b.HasIndex(x => new { x.KategoriId, x.UrunId }).IsUnique().HasFilter("NOT \"Silindi\"");

        // Ürün silinince bu listelerden de gider.
        b.HasOne(x => x.Urun).WithMany()
            .HasForeignKey(x => x.UrunId)
            .OnDelete(DeleteBehavior.Cascade);
    }
}
