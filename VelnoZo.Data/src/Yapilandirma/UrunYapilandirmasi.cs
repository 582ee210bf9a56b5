/*
 * Configures Urun, the central product entity: it caps the text columns, keeps Sku and
 * TeraziUrunKodu unique among live rows, and wires the references. Deleting a Marka is blocked
 * while products point to it. Deleting a product cascades to its Ozellikler and Barkodlar, while
 * price history and stock movements use the delete behaviour chosen by convention.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

internal sealed class UrunYapilandirmasi : IEntityTypeConfiguration<Urun>
{
    public void Configure(EntityTypeBuilder<Urun> b)
    {
        b.Property(x => x.Ad).HasMaxLength(200);
        b.Property(x => x.KisaAd).HasMaxLength(40);
        b.Property(x => x.TeraziUrunKodu).HasMaxLength(10);
        b.Property(x => x.HizliTusEtiketi).HasMaxLength(30);

        b.Property(x => x.Sku).HasMaxLength(64);
        b.Property(x => x.GrupKodu).HasMaxLength(64);
        b.Property(x => x.KargoSirketi).HasMaxLength(100);
        b.Property(x => x.PaketBirimi).HasMaxLength(30);
        b.Property(x => x.Kurs).HasMaxLength(40);
        b.Property(x => x.HazirlanmaBolumu).HasMaxLength(40);

        // NULL values are filtered out, so any number of products may lack a Sku; a non-null Sku
        // must be unique among the non-deleted rows.
        b.HasIndex(x => x.Sku).IsUnique()
            .HasFilter("\"Sku\" IS NOT NULL AND NOT \"Silindi\"");

        // Restrict makes the database reject deleting a Marka that any Urun row still references,
        // whether or not that row is flagged Silindi.
        b.HasOne(x => x.Marka).WithMany().HasForeignKey(x => x.MarkaId)
            .OnDelete(DeleteBehavior.Restrict);

        b.HasIndex(x => x.Ad);
        b.HasIndex(x => x.TeraziUrunKodu).IsUnique()
            .HasFilter("\"TeraziUrunKodu\" IS NOT NULL AND NOT \"Silindi\"");
        b.HasOne(x => x.Kategori).WithMany(x => x.Urunler)
            .HasForeignKey(x => x.KategoriId);

        b.Property(x => x.KafeKartRengi).HasMaxLength(9);
        b.Property(x => x.QrAciklama).HasMaxLength(500);
        b.Property(x => x.AlerjenEtiketleri).HasMaxLength(200);
        b.Property(x => x.Icindekiler).HasMaxLength(1000);
        // With ClientSetNull, EF Core clears KafeKategoriId on tracked products when the category
        // is deleted, while the database constraint itself takes no action.
        b.HasOne(x => x.KafeKategori).WithMany().HasForeignKey(x => x.KafeKategoriId)
            .OnDelete(DeleteBehavior.ClientSetNull);
        b.HasOne(x => x.Birim).WithMany().HasForeignKey(x => x.BirimId);
        b.HasOne(x => x.KdvOrani).WithMany().HasForeignKey(x => x.KdvOraniId);
        b.HasMany(x => x.Ozellikler).WithOne(x => x.Urun)
            .HasForeignKey(x => x.UrunId)
            .OnDelete(DeleteBehavior.Cascade);
        b.HasMany(x => x.Barkodlar).WithOne(x => x.Urun)
            .HasForeignKey(x => x.UrunId)
            .OnDelete(DeleteBehavior.Cascade);

        b.HasMany(x => x.FiyatGecmisi).WithOne(x => x.Urun)
            .HasForeignKey(x => x.UrunId);
        b.HasMany(x => x.StokHareketleri).WithOne(x => x.Urun)
            .HasForeignKey(x => x.UrunId);
    }
}
