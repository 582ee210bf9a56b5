/*
 * Configures option template rules so each one belongs to a template and is removed when that
 * template is deleted.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

internal sealed class OzellikSablonKuraliYapilandirmasi : IEntityTypeConfiguration<OzellikSablonKurali>
{
    public void Configure(EntityTypeBuilder<OzellikSablonKurali> b)
    {
        b.Property(x => x.GrupAdi).HasMaxLength(60);
        // Soft-deleted rows are left out of the unique check, so a deleted group name can be
        // reused.
        b.HasIndex(x => new { x.SablonId, x.GrupAdi }).HasFilter("NOT \"Silindi\"").IsUnique();
        b.HasOne<OzellikSablonu>(x => x.Sablon).WithMany().HasForeignKey(x => x.SablonId).OnDelete(DeleteBehavior.Cascade);
    }
}
