/*
 * Configures EF Core mappings for coupons, coupon uses, stamp cards and stamp movements. The
 * foreign keys to Kupon and DamgaKarti use Restrict, so a coupon or stamp card cannot be deleted
 * at the database level while use or movement rows reference it.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

internal sealed class KuponYapilandirmasi : IEntityTypeConfiguration<Kupon>
{
    public void Configure(EntityTypeBuilder<Kupon> b)
    {
        b.Property(x => x.Kod).HasMaxLength(30).IsRequired();
        b.Property(x => x.Aciklama).HasMaxLength(200);
        // Coupon codes are unique only among rows not marked Silindi, so a soft-deleted code can
        // be issued again.
        b.HasIndex(x => x.Kod).HasFilter("NOT \"Silindi\"").IsUnique();
    }
}

internal sealed class KuponKullanimiYapilandirmasi : IEntityTypeConfiguration<KuponKullanimi>
{
    public void Configure(EntityTypeBuilder<KuponKullanimi> b)
    {
        // The index supports queries that filter by coupon and customer together; it is not
        // unique, so the same customer can have several uses of one coupon.
        b.HasIndex(x => new { x.KuponId, x.MusteriId });
        b.HasIndex(x => x.SatisId);
        b.HasOne<Kupon>(x => x.Kupon).WithMany().HasForeignKey(x => x.KuponId).OnDelete(DeleteBehavior.Restrict);
        // Satış silinse de (örn. kapanmamış masa temizliği) kullanım kaydı kalsın;
        // satış yalın referans ile bağlı — DB düzeyinde kısıt yok.
    }
}

internal sealed class DamgaKartiYapilandirmasi : IEntityTypeConfiguration<DamgaKarti>
{
    public void Configure(EntityTypeBuilder<DamgaKarti> b)
    {
        b.Property(x => x.Ad).HasMaxLength(100).IsRequired();
    }
}

internal sealed class DamgaHareketiYapilandirmasi : IEntityTypeConfiguration<DamgaHareketi>
{
    public void Configure(EntityTypeBuilder<DamgaHareketi> b)
    {
        b.HasIndex(x => new { x.MusteriId, x.DamgaKartiId });
        b.HasOne<DamgaKarti>(x => x.DamgaKarti).WithMany().HasForeignKey(x => x.DamgaKartiId).OnDelete(DeleteBehavior.Restrict);
    }
}
