/*
 * EF Core configuration for couriers, customer addresses, customers and their point and account
 * ledgers, setting column lengths, lookup indexes and relationships. EF calls each Configure
 * during model building; the classes share no state. Addresses cascade with their customer, while
 * point entries use Restrict, so a customer with point history cannot be deleted.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

/// <summary>Paket servis kurye ve müşteri adresi kayıtları.</summary>
internal sealed class KuryeYapilandirmasi : IEntityTypeConfiguration<Kurye>
{
    public void Configure(EntityTypeBuilder<Kurye> b)
    {
        b.Property(x => x.Ad).HasMaxLength(100).IsRequired();
        b.Property(x => x.Telefon).HasMaxLength(30);
    }
}

internal sealed class MusteriAdresiYapilandirmasi : IEntityTypeConfiguration<MusteriAdresi>
{
    public void Configure(EntityTypeBuilder<MusteriAdresi> b)
    {
        b.Property(x => x.Baslik).HasMaxLength(40).IsRequired();
        b.Property(x => x.Adres).HasMaxLength(500).IsRequired();
        b.Property(x => x.Tarif).HasMaxLength(200);
        // Deleting a customer deletes their saved addresses.
        b.HasOne(x => x.Musteri)
         .WithMany()
         .HasForeignKey(x => x.MusteriId)
         .OnDelete(DeleteBehavior.Cascade);
    }
}

/// <summary>Cari hesap müşteri katalogu ve hareket defteri.</summary>
internal sealed class MusteriYapilandirmasi : IEntityTypeConfiguration<Musteri>
{
    public void Configure(EntityTypeBuilder<Musteri> b)
    {
        b.Property(x => x.Ad).HasMaxLength(150);
        b.Property(x => x.Telefon).HasMaxLength(20);
        b.Property(x => x.VknTckn).HasMaxLength(11);
        b.Property(x => x.Adres).HasMaxLength(500);
        b.Property(x => x.Notlar).HasMaxLength(500);
        // Non-unique indexes for lookup by name or phone; duplicate names or phones stay allowed.
        b.HasIndex(x => x.Ad);
        b.HasIndex(x => x.Telefon);
        // Binds Musteri.CariHareketler and CariHareket.Musteri as one relationship on MusteriId;
        // delete behaviour is left to convention.
        b.HasMany(x => x.CariHareketler)
         .WithOne(c => c.Musteri)
         .HasForeignKey(c => c.MusteriId);
    }
}

internal sealed class PuanHareketiYapilandirmasi : IEntityTypeConfiguration<PuanHareketi>
{
    public void Configure(EntityTypeBuilder<PuanHareketi> b)
    {
        b.Property(x => x.Aciklama).HasMaxLength(200);
        // Customer first, then time, so one customer's point history is read in time order from
        // the index.
        b.HasIndex(x => new { x.MusteriId, x.Zaman });
        b.HasIndex(x => x.SatisId);
        // Restrict keeps point history from being orphaned by a customer delete.
        b.HasOne(x => x.Musteri)
         .WithMany()
         .HasForeignKey(x => x.MusteriId)
         .OnDelete(DeleteBehavior.Restrict);
    }
}

internal sealed class CariHareketYapilandirmasi : IEntityTypeConfiguration<CariHareket>
{
    public void Configure(EntityTypeBuilder<CariHareket> b)
    {
        b.Property(x => x.Aciklama).HasMaxLength(500);
        // Per-customer ledger in creation order, for account statements.
        b.HasIndex(x => new { x.MusteriId, x.OlusturmaZamani });
        // These three links set no OnDelete, so convention decides by each key's nullability.
        b.HasOne(x => x.Satis)
         .WithMany()
         .HasForeignKey(x => x.SatisId);
        b.HasOne(x => x.Vardiya)
         .WithMany()
         .HasForeignKey(x => x.VardiyaId);
        b.HasOne(x => x.Personel)
         .WithMany()
         .HasForeignKey(x => x.PersonelId);
    }
}
