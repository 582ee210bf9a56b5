/*
 * Entity Framework Core model configuration for ordering, table, kitchen-ticket, reservation,
 * audit and cash-movement entities. Each class caps string column lengths, declares indexes and
 * wires foreign keys. EF invokes each Configure while building the model; the classes share no
 * state and need no call order. Several unique indexes filter on the Silindi column, so uniqueness
 * holds only among rows not flagged as deleted. Ticket items and payments cascade with their
 * ticket, while the ticket's links to staff, products, couriers and tables use Restrict.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

/// <summary>
/// Yeni varlıkların ilişkilerini ve indekslerini tanımlar.
/// </summary>
internal sealed class KasaHareketiYapilandirmasi : IEntityTypeConfiguration<KasaHareketi>
{
    public void Configure(EntityTypeBuilder<KasaHareketi> b)
    {
        b.Property(x => x.Aciklama).HasMaxLength(500);

        // No OnDelete is given, so EF convention decides: cascade if PersonelId is non-nullable,
        // client-side set-null if it is nullable. WithMany() leaves the staff entity without a
        // back collection.
        b.HasOne(x => x.Personel)
         .WithMany()
         .HasForeignKey(x => x.PersonelId);
    }
}

internal sealed class DenetimKaydiYapilandirmasi : IEntityTypeConfiguration<DenetimKaydi>
{
    public void Configure(EntityTypeBuilder<DenetimKaydi> b)
    {
        b.Property(x => x.VarlikTuru).HasMaxLength(50);
        b.Property(x => x.EskiDeger).HasMaxLength(2000);
        b.Property(x => x.YeniDeger).HasMaxLength(2000);
        b.Property(x => x.Aciklama).HasMaxLength(500);
        // Single-column index on creation time, for date-range scans of the audit log.
        b.HasIndex(x => x.OlusturmaZamani);
        // Islem leads this composite index, so it serves filtering by operation, optionally
        // narrowed by time, but not time-only queries; the previous index covers those.
        b.HasIndex(x => new { x.Islem, x.OlusturmaZamani });

        // These three relationships leave delete behaviour to convention, which depends on whether
        // each foreign key is nullable.
        b.HasOne(x => x.Personel)
         .WithMany()
         .HasForeignKey(x => x.PersonelId);
        b.HasOne(x => x.OnaylayanPersonel)
         .WithMany()
         .HasForeignKey(x => x.OnaylayanPersonelId);
        b.HasOne(x => x.Kasa)
         .WithMany()
         .HasForeignKey(x => x.KasaId);
    }
}

internal sealed class AyarYapilandirmasi : IEntityTypeConfiguration<Ayar>
{
    public void Configure(EntityTypeBuilder<Ayar> b)
    {
        b.Property(x => x.Anahtar).HasMaxLength(100);
        b.Property(x => x.Aciklama).HasMaxLength(200);
        // Two live settings cannot share a key, but a row with Silindi true keeps its key without
        // blocking a new row that uses it. The filter is raw SQL with a quoted column name, so it
        // must match the database's column naming.
        b.HasIndex(x => x.Anahtar).IsUnique().HasFilter("NOT \"Silindi\"");
    }
}

internal sealed class MasaYapilandirmasi : IEntityTypeConfiguration<Masa>
{
    public void Configure(EntityTypeBuilder<Masa> b)
    {
        b.Property(x => x.Ad).HasMaxLength(60);
        b.Property(x => x.Bolum).HasMaxLength(60);
        // Table numbers are unique only among non-deleted tables: once table 7 is flagged deleted,
        // a new table 7 can be inserted.
        b.HasIndex(x => x.No).IsUnique().HasFilter("NOT \"Silindi\"");
        // Masa.Alan FK. SetNull — alan silinince içindeki masalar
        // alansız kalır.
        b.HasOne(x => x.Alan)
         .WithMany(a => a.Masalar)
         .HasForeignKey(x => x.AlanId)
         .OnDelete(DeleteBehavior.SetNull);
    }
}

internal sealed class MasaAlaniYapilandirmasi : IEntityTypeConfiguration<MasaAlani>
{
    public void Configure(EntityTypeBuilder<MasaAlani> b)
    {
        b.Property(x => x.Ad).HasMaxLength(60).IsRequired();
        // Area names are required and unique among non-deleted areas only.
        b.HasIndex(x => x.Ad).IsUnique().HasFilter("NOT \"Silindi\"");
    }
}

internal sealed class AdisyonYapilandirmasi : IEntityTypeConfiguration<Adisyon>
{
    public void Configure(EntityTypeBuilder<Adisyon> b)
    {
        b.Property(x => x.Aciklama).HasMaxLength(500);
        b.Property(x => x.MusteriAdi).HasMaxLength(100);
        b.Property(x => x.MusteriTelefon).HasMaxLength(30);
        b.Property(x => x.MusteriTakmaAdi).HasMaxLength(60);
        b.Property(x => x.TeslimatAdresi).HasMaxLength(500);
        b.HasOne(x => x.Kurye) // kurye silinirken bağlı adisyon varsa engellenir
         .WithMany()
         .HasForeignKey(x => x.KuryeId)
         .OnDelete(DeleteBehavior.Restrict);
        b.HasIndex(x => x.MusteriId); // v2.2.4: cari hesap raporu (rapor sırasında müşteri-bazlı toplama)
        // At most one open, non-deleted ticket per table. Table 4 may hold any number of closed
        // tickets, but inserting a second ticket with Durum 'Acik' on it fails. The filter
        // compares Durum with a text literal, so it relies on Durum being stored as text.
        b.HasIndex(x => x.MasaId).IsUnique().HasFilter("\"Durum\" = 'Acik' AND NOT \"Silindi\"");
        // Durum leads, so this serves lookups of tickets by state ordered or ranged by opening
        // time.
        b.HasIndex(x => new { x.Durum, x.AcilisZamani });

        // A table that still has tickets cannot be deleted at database level.
        b.HasOne(x => x.Masa)
         .WithMany(m => m.Adisyonlar)
         .HasForeignKey(x => x.MasaId)
         .OnDelete(DeleteBehavior.Restrict);
        b.HasOne(x => x.AcanPersonel)
         .WithMany()
         .HasForeignKey(x => x.AcanPersonelId)
         .OnDelete(DeleteBehavior.Restrict);

        // Deleting a ticket deletes its items and payments too, both for tracked entities in EF
        // and through the database foreign key.
        b.HasMany(x => x.Kalemler)
         .WithOne(k => k.Adisyon)
         .HasForeignKey(k => k.AdisyonId)
         .OnDelete(DeleteBehavior.Cascade);
        b.HasMany(x => x.Odemeler)
         .WithOne(o => o.Adisyon)
         .HasForeignKey(o => o.AdisyonId)
         .OnDelete(DeleteBehavior.Cascade);
    }
}

internal sealed class AdisyonKalemiYapilandirmasi : IEntityTypeConfiguration<AdisyonKalemi>
{
    public void Configure(EntityTypeBuilder<AdisyonKalemi> b)
    {
        b.Property(x => x.UrunAdi).HasMaxLength(200);
        b.Property(x => x.Not).HasMaxLength(200);
        // Özellikler JSON
        b.Property(x => x.OzelliklerJson).HasMaxLength(4000);
        b.Property(x => x.IkramSebebi).HasMaxLength(200);
        b.Property(x => x.KampanyaAdi).HasMaxLength(100);
        b.Property(x => x.IptalSebebi).HasMaxLength(200);
        b.Property(x => x.Kurs).HasMaxLength(40);

        // A product referenced by any ticket item cannot be deleted.
        b.HasOne(x => x.Urun)
         .WithMany()
         .HasForeignKey(x => x.UrunId)
         .OnDelete(DeleteBehavior.Restrict);
        // AdisyonKalemi EkleyenPersonel FK DeleteBehavior açıkça
        // Restrict; bu DB seviyesi son savunma.
        b.HasOne(x => x.EkleyenPersonel)
         .WithMany()
         .HasForeignKey(x => x.EkleyenPersonelId)
         .OnDelete(DeleteBehavior.Restrict);
    }
}

internal sealed class AdisyonOdemesiYapilandirmasi : IEntityTypeConfiguration<AdisyonOdemesi>
{
    public void Configure(EntityTypeBuilder<AdisyonOdemesi> b)
    {
        b.Property(x => x.Aciklama).HasMaxLength(500);
        // Index on payment time for date-range payment queries.
        b.HasIndex(x => x.Zaman);
        // Staff who recorded a payment cannot be deleted while that payment exists.
        b.HasOne(x => x.Personel)
         .WithMany()
         .HasForeignKey(x => x.PersonelId)
         .OnDelete(DeleteBehavior.Restrict);
    }
}

internal sealed class RezervasyonYapilandirmasi : IEntityTypeConfiguration<Rezervasyon>
{
    public void Configure(EntityTypeBuilder<Rezervasyon> b)
    {
        b.Property(x => x.MusteriAdi).HasMaxLength(100).IsRequired();
        b.Property(x => x.Telefon).HasMaxLength(30);
        b.Property(x => x.Not).HasMaxLength(200);
        // Supports listing reservations of a given state ordered by time.
        b.HasIndex(x => new { x.Durum, x.Zaman });
        // SetNull — masa silinince rezervasyon kalır, masa bağı boşaltılır.
        b.HasOne(x => x.Masa)
         .WithMany()
         .HasForeignKey(x => x.MasaId)
         .OnDelete(DeleteBehavior.SetNull);
    }
}

internal sealed class MutfakFisiYapilandirmasi : IEntityTypeConfiguration<MutfakFisi>
{
    public void Configure(EntityTypeBuilder<MutfakFisi> b)
    {
        b.Property(x => x.Bolum).HasMaxLength(40);
        b.Property(x => x.Baslik).HasMaxLength(120).IsRequired();
        b.Property(x => x.PersonelAdi).HasMaxLength(100);
        b.Property(x => x.SiparisNotu).HasMaxLength(300);
        // Supports kitchen screens filtering tickets by state in arrival order.
        b.HasIndex(x => new { x.Durum, x.GelisZamani });
        b.HasIndex(x => x.AdisyonId);
        // Deleting a kitchen ticket removes its lines.
        b.HasMany(x => x.Kalemler)
         .WithOne(k => k.MutfakFisi)
         .HasForeignKey(k => k.MutfakFisiId)
         .OnDelete(DeleteBehavior.Cascade);
    }
}

internal sealed class MutfakFisiKalemiYapilandirmasi : IEntityTypeConfiguration<MutfakFisiKalemi>
{
    public void Configure(EntityTypeBuilder<MutfakFisiKalemi> b)
    {
        b.Property(x => x.UrunAdi).HasMaxLength(200).IsRequired();
        b.Property(x => x.Ozellikler).HasMaxLength(1000);
        b.Property(x => x.Not).HasMaxLength(200);
        b.Property(x => x.Kurs).HasMaxLength(40);
    }
}
