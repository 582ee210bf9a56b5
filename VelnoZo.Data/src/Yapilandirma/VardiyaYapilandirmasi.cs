/*
 * Maps tills and shifts for EF Core. Till codes are unique among rows that are not soft-deleted,
 * and a till owns its shifts. Each shift links to the staff who opened and closed it and to its
 * till movements, with indexes for finding open shifts and the latest shift.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

//  -- Kasa & Vardiya --

internal sealed class KasaYapilandirmasi : IEntityTypeConfiguration<Kasa>
{
    public void Configure(EntityTypeBuilder<Kasa> b)
    {
        b.Property(x => x.Ad).HasMaxLength(50);
        b.Property(x => x.KasaKodu).HasMaxLength(10);
        b.HasIndex(x => x.KasaKodu).IsUnique()
            .HasFilter("NOT \"Silindi\"");
        b.HasMany(x => x.Vardiyalar).WithOne(x => x.Kasa).HasForeignKey(x => x.KasaId);
    }
}

internal sealed class VardiyaYapilandirmasi : IEntityTypeConfiguration<Vardiya>
{
    public void Configure(EntityTypeBuilder<Vardiya> b)
    {
        b.Property(x => x.SayimDokumu).HasMaxLength(400);
        b.Property(x => x.Aciklama).HasMaxLength(500);

        // "Aynı kasaya 2 açık vardiya açılamaz" kuralını veritabanı korur: filtreli eşsiz dizin
        // yalnız açık (ve silinmemiş) vardiyaları kapsar; kapalı vardiya sayısı sınırsızdır.
        b.HasIndex(x => x.KasaId).IsUnique()
            .HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"")
            .HasDatabaseName("IX_Vardiyalar_KasaId_TekAcikVardiya");

        // Kasanın en son vardiyasını bulan sorgular için.
        b.HasIndex(x => new { x.KasaId, x.AcilisZamani });
        // This index on opening time alone serves date-range queries across all tills.
        b.HasIndex(x => x.AcilisZamani);

        b.HasOne<Personel>(x => x.AcanPersonel).WithMany().HasForeignKey(x => x.AcanPersonelId);
        // Personel is linked twice through separate keys, once as the opener and once as the
        // closer, so the two roles can point to different staff.
        b.HasOne<Personel>(x => x.KapatanPersonel).WithMany()
            .HasForeignKey(x => x.KapatanPersonelId);

        b.HasMany(x => x.KasaHareketleri).WithOne(x => x.Vardiya).HasForeignKey(x => x.VardiyaId);
    }
}
