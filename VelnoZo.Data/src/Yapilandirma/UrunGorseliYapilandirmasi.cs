/*
 * Configures product images: IcerikTuru is limited, Veri is required, and each product has at most
 * one non-deleted image.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

internal sealed class UrunGorseliYapilandirmasi : IEntityTypeConfiguration<UrunGorseli>
{
    public void Configure(EntityTypeBuilder<UrunGorseli> b)
    {
        b.Property(x => x.IcerikTuru).HasMaxLength(32);
        b.Property(x => x.Veri).IsRequired();

        // Bir ürünün tek aktif görseli (silindileri hariç).
        b.HasIndex(x => x.UrunId).IsUnique().HasFilter("NOT \"Silindi\"");

        // No OnDelete is set, so EF Core conventions choose the delete behaviour from UrunId's
        // nullability.
        b.HasOne(x => x.Urun).WithMany()
            .HasForeignKey(x => x.UrunId);
    }
}
