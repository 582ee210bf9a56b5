using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

internal sealed class FavoriDosemesiYapilandirmasi : IEntityTypeConfiguration<FavoriDosemesi>
{
    public void Configure(EntityTypeBuilder<FavoriDosemesi> b)
    {
        b.Property(x => x.Etiket).HasMaxLength(30);
        // The tile image's content type is capped at 32 characters, the same limit as on product
        // images.
        b.Property(x => x.ResimIcerikTuru).HasMaxLength(32);

        // Bir sekmede bir ürün tek döşeme (silindileri hariç).
        b.HasIndex(x => new { x.SekmeId, x.UrunId }).IsUnique().HasFilter("NOT \"Silindi\"");
        // This index orders tiles within a tab. It is not unique, so positions can repeat and a
        // sort needs a tie-breaker.
        b.HasIndex(x => new { x.SekmeId, x.SiraNo });

        // Urun silinince bu döşemeler yetim kalmasın diye döşeme de gider.
        b.HasOne(x => x.Urun).WithMany()
            .HasForeignKey(x => x.UrunId)
            .OnDelete(DeleteBehavior.Cascade);
    }
}
