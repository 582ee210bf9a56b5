/*
 * Indexes price history by UrunId, then OlusturmaZamani, for per-product time-ordered reads, and
 * links each row to the staff member who changed it.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

internal sealed class FiyatGecmisiYapilandirmasi : IEntityTypeConfiguration<FiyatGecmisi>
{
    public void Configure(EntityTypeBuilder<FiyatGecmisi> b)
    {
        b.HasIndex(x => new { x.UrunId, x.OlusturmaZamani });
        // With no OnDelete set, EF Core's convention picks the delete behaviour from whether
        // DegistirenPersonelId is nullable.
        b.HasOne(x => x.DegistirenPersonel).WithMany()
            .HasForeignKey(x => x.DegistirenPersonelId);
    }
}
