using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

internal sealed class UrunOzellikGrubuYapilandirmasi : IEntityTypeConfiguration<UrunOzellikGrubu>
{
    public void Configure(EntityTypeBuilder<UrunOzellikGrubu> b)
    {
        // The group name's 60-character limit matches GrupAdi on product attributes.
        b.Property(x => x.GrupAdi).HasMaxLength(60);

        // Aynı ürünün aynı grubu tek (silindileri hariç).
        b.HasIndex(x => new { x.UrunId, x.GrupAdi }).IsUnique().HasFilter("NOT \"Silindi\"");

        // Ürün silinince grup listesi de gider — hayalet kalmasın.
        b.HasOne(x => x.Urun).WithMany()
            .HasForeignKey(x => x.UrunId)
            .OnDelete(DeleteBehavior.Cascade);
    }
}
