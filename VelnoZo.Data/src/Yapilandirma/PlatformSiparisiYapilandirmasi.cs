/*
 * Defines EF Core storage for orders that arrive from external platforms, for each platform's
 * connection settings, and for the mapping from a platform's product codes to local products. Most
 * text columns get length caps. Unique indexes stop one platform order or one platform product
 * code from being stored twice, and other indexes serve lookups by status and arrival time,
 * BulutId and AdisyonId.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

/// <summary>Platform siparişleri.</summary>
internal sealed class PlatformSiparisiYapilandirmasi :
    IEntityTypeConfiguration<PlatformSiparisi>
{
    public void Configure(EntityTypeBuilder<PlatformSiparisi> b)
    {
        b.Property(x => x.Platform).HasMaxLength(60);
        b.Property(x => x.DisSiparisNo).HasMaxLength(80);
        b.Property(x => x.MusteriAdi).HasMaxLength(120);
        b.Property(x => x.Adres).HasMaxLength(500);
        b.Property(x => x.Not).HasMaxLength(500);
        b.Property(x => x.RedSebebi).HasMaxLength(200);
        b.Property(x => x.KisaKod).HasMaxLength(40);
        b.Property(x => x.Telefon).HasMaxLength(40);
        b.Property(x => x.AdresTarifi).HasMaxLength(300);
        b.Property(x => x.KabulEdenKasa).HasMaxLength(100);
        b.Property(x => x.BildirimHatasi).HasMaxLength(300);
        b.Property(x => x.Kaynak).HasMaxLength(20);
        // Aynı platformdan aynı harici sipariş iki kez kaydedilmez
        b.HasIndex(x => new { x.Platform, x.DisSiparisNo }).IsUnique();
        // This composite index suits queries that pick orders in a given status and then filter or
        // sort them by arrival time.
        b.HasIndex(x => new { x.Durum, x.GelisZamani });
        b.HasIndex(x => x.BulutId);
        b.HasIndex(x => x.AdisyonId);
    }
}

//  -- Platform bağlantısı · ürün/seçenek eşlemesi

internal sealed class PlatformBaglantisiYapilandirmasi : IEntityTypeConfiguration<PlatformBaglantisi>
{
    public void Configure(EntityTypeBuilder<PlatformBaglantisi> b)
    {
        b.Property(x => x.Platform).HasMaxLength(60);
        b.Property(x => x.TabanAdres).HasMaxLength(300);
        b.Property(x => x.AcikAlanlarJson).HasMaxLength(4000);
        // GizliAlanlarSifreli gets a 16000-character cap, four times the cap on AcikAlanlarJson.
        b.Property(x => x.GizliAlanlarSifreli).HasMaxLength(16000);
        b.Property(x => x.SonTestSonucu).HasMaxLength(300);
        b.Property(x => x.WebhookAdresi).HasMaxLength(300);
        // Only one connection row is allowed per platform. This index has no filter, so any
        // existing row for a platform blocks a second one, whatever that row's state.
        b.HasIndex(x => x.Platform).IsUnique();
    }
}

internal sealed class PlatformUrunEslemesiYapilandirmasi :
    IEntityTypeConfiguration<PlatformUrunEslemesi>
{
    public void Configure(EntityTypeBuilder<PlatformUrunEslemesi> b)
    {
        b.Property(x => x.Platform).HasMaxLength(60);
        b.Property(x => x.DisUrunKodu).HasMaxLength(120);
        b.Property(x => x.DisUrunAdi).HasMaxLength(200);
        // Option mappings are kept as JSON text of up to 8000 characters in the same row as the
        // product mapping.
        b.Property(x => x.SecenekEslemeleriJson).HasMaxLength(8000);
        // Bir platform ürün kodu yalnız bir kez eşlenir
        b.HasIndex(x => new { x.Platform, x.DisUrunKodu }).IsUnique();
        // Eşlemesi olan ürün silinemez
        b.HasOne<Urun>().WithMany().HasForeignKey(x => x.UrunId)
         .OnDelete(DeleteBehavior.Restrict);
    }
}
