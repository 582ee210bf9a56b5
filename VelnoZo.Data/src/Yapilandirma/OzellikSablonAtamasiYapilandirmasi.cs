/*
 * Configures the EF Core mapping that assigns an option template to a product or a category.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

internal sealed class OzellikSablonAtamasiYapilandirmasi : IEntityTypeConfiguration<OzellikSablonAtamasi>
{
    public void Configure(EntityTypeBuilder<OzellikSablonAtamasi> b)
    {
        // Among rows not marked Silindi, a template can be assigned to a given product only once;
        // soft-deleted rows are left out, so the same pair can be assigned again after a deletion.
        b.HasIndex(x => new { x.SablonId, x.UrunId }).HasFilter("NOT \"Silindi\"").IsUnique();
        b.HasIndex(x => new { x.SablonId, x.KategoriId }).HasFilter("NOT \"Silindi\"").IsUnique();
        b.HasIndex(x => x.UrunId);
        b.HasIndex(x => x.KategoriId);

        // Deleting a template, product or category also deletes its assignment rows at the
        // database level.
        b.HasOne<OzellikSablonu>(x => x.Sablon).WithMany().HasForeignKey(x => x.SablonId)
            .OnDelete(DeleteBehavior.Cascade);
        b.HasOne<VelnoZo.Data.Varliklar.Urun>(x => x.Urun).WithMany().HasForeignKey(x => x.UrunId)
            .OnDelete(DeleteBehavior.Cascade);
        b.HasOne<Kategori>(x => x.Kategori).WithMany().HasForeignKey(x => x.KategoriId)
            .OnDelete(DeleteBehavior.Cascade);
    }
}
