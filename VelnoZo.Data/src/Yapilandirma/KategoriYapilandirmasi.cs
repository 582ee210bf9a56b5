/*
 * Configures Kategori: it stores MenuModu as text, caps the text columns, cascades deletes to the
 * KategoriMenuUrunu links, and builds a parent-child tree through a self-referencing UstKategoriId
 * key.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

internal sealed class KategoriYapilandirmasi : IEntityTypeConfiguration<Kategori>
{
    /// <summary>
    /// Because MenuModu is stored by name, renaming an enum member breaks conversion of existing
    /// rows unless the rows are migrated, and every name must fit in 20 characters.
    /// </summary>
    public void Configure(EntityTypeBuilder<Kategori> b)
    {
        // enum -> okunabilir metin.
        b.Property(x => x.MenuModu).HasConversion<string>().HasMaxLength(20);

        // Kategori silinince KategoriMenuUrunu satırları da gitmeli.
        b.HasMany(x => x.MenuUrunleri)
            .WithOne(x => x.Kategori)
            .HasForeignKey(x => x.KategoriId)
            .OnDelete(DeleteBehavior.Cascade);

        b.Property(x => x.Ad).HasMaxLength(100);
        // #RRGGBBAA (9).
        b.Property(x => x.Renk).HasMaxLength(9);
        b.Property(x => x.Ikon).HasMaxLength(8);

        // Aynı tabloda kategori hiyerarşisi.
        b.HasOne(x => x.UstKategori)
            .WithMany(x => x.AltKategoriler)
            .HasForeignKey(x => x.UstKategoriId);
    }
}
