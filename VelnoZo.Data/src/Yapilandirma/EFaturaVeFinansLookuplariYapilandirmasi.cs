/*
 * Maps received e-invoice records and their line items for EF Core. It caps text lengths, stores
 * status as text and ties each line to its invoice.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

/// <summary>Alınan e-fatura/e-arşiv kaydı.</summary>
internal sealed class EFaturaYapilandirmasi : IEntityTypeConfiguration<EFatura>
{
    public void Configure(EntityTypeBuilder<EFatura> b)
    {
        b.Property(x => x.Ettn).HasMaxLength(64);
        b.Property(x => x.FaturaNo).HasMaxLength(32);
        b.Property(x => x.GondericiVkn).HasMaxLength(11);
        b.Property(x => x.GondericiUnvan).HasMaxLength(250);
        b.Property(x => x.Kaynak).HasMaxLength(16);
        // Status is written as its string form, capped at 20 characters, so renaming a value
        // changes what new rows hold while older rows keep the old text.
        b.Property(x => x.Durum).HasConversion<string>().HasMaxLength(20);
        // ETTN tekil; soft-silinmiş kayıtlar eşsizlik kısıtına takılmaz
        b.HasIndex(x => x.Ettn).IsUnique()
            .HasFilter("NOT \"Silindi\"");
        // Deleting an invoice also removes its line items, both for tracked entities and through
        // the foreign key.
        b.HasMany(x => x.Kalemler).WithOne(x => x.EFatura)
            .HasForeignKey(x => x.EFaturaId).OnDelete(DeleteBehavior.Cascade);
    }
}

internal sealed class EFaturaKalemiYapilandirmasi : IEntityTypeConfiguration<EFaturaKalemi>
{
    public void Configure(EntityTypeBuilder<EFaturaKalemi> b)
    {
        b.Property(x => x.UrunAdi).HasMaxLength(250);
        b.Property(x => x.SaticiKodu).HasMaxLength(64);
        b.Property(x => x.Barkod).HasMaxLength(32);
    }
}
