/*
 * Sets EF Core mapping rules for special payment types, currency rates, bank accounts and business
 * expenses. It caps text lengths and keeps names or codes unique among rows that are not
 * soft-deleted. Expenses get a date index and a restricted link to their bank account.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

/// <summary>Özel ödeme türü (Yemek kartı, BKM vb.).</summary>
internal sealed class OzelOdemeTuruYapilandirmasi : IEntityTypeConfiguration<OzelOdemeTuru>
{
    public void Configure(EntityTypeBuilder<OzelOdemeTuru> b)
    {
        b.Property(x => x.Ad).HasMaxLength(50);
        // This filtered unique index stops two active payment types from sharing a name, but a
        // soft-deleted type does not block reusing its name.
        b.HasIndex(x => x.Ad).IsUnique().HasFilter("NOT \"Silindi\"");
    }
}

/// <summary>Döviz kuru (para birimi kodu ve kur kaynağı).</summary>
internal sealed class DovizKuruYapilandirmasi : IEntityTypeConfiguration<DovizKuru>
{
    public void Configure(EntityTypeBuilder<DovizKuru> b)
    {
        // Three characters fit an ISO currency code such as USD. The filtered unique index below
        // allows only one active rate row per code.
        b.Property(x => x.Kod).HasMaxLength(3);
        b.Property(x => x.Kaynak).HasMaxLength(40);
        b.HasIndex(x => x.Kod).IsUnique().HasFilter("NOT \"Silindi\"");
    }
}

/// <summary>Banka/cari mutabakatı için kayıtlı hesaplar.</summary>
internal sealed class BankaHesabiYapilandirmasi : IEntityTypeConfiguration<BankaHesabi>
{
    public void Configure(EntityTypeBuilder<BankaHesabi> b)
    {
        b.Property(x => x.Ad).HasMaxLength(100);
        b.Property(x => x.Banka).HasMaxLength(100);
        b.Property(x => x.Iban).HasMaxLength(34);
        b.Property(x => x.ParaBirimi).HasMaxLength(3);
    }
}

/// <summary>Manuel işletme giderleri (kira/maaş).</summary>
internal sealed class IsletmeGideriYapilandirmasi : IEntityTypeConfiguration<IsletmeGideri>
{
    public void Configure(EntityTypeBuilder<IsletmeGideri> b)
    {
        b.Property(x => x.Kategori).HasMaxLength(60);
        b.Property(x => x.Aciklama).HasMaxLength(500);
        // The date index supports listing or totaling expenses over a date range.
        b.HasIndex(x => x.Tarih);
        // Bağlı gideri olan banka hesabı silinemez; giderler geçmişte kalır.
        b.HasOne<BankaHesabi>(x => x.BankaHesabi).WithMany()
         .HasForeignKey(x => x.BankaHesabiId).OnDelete(DeleteBehavior.Restrict);
    }
}
