/*
 * Configures product barcodes: Barkod holds up to 64 characters, and no two non-deleted rows may
 * share a value, whichever product owns them.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

internal sealed class UrunBarkoduYapilandirmasi : IEntityTypeConfiguration<UrunBarkodu>
{
    public void Configure(EntityTypeBuilder<UrunBarkodu> b)
    {
        b.Property(x => x.Barkod).HasMaxLength(64);
        b.HasIndex(x => x.Barkod).IsUnique().HasFilter("NOT \"Silindi\"");
    }
}
