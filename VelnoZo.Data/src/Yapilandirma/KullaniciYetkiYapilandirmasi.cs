/*
 * Maps roles, role permissions and staff for EF Core. Role names, permission pairs and user codes
 * are unique among rows that are not soft-deleted, a role owns its permission rows, and each staff
 * member links to a role.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

/// <summary>Rol, rol yetkisi ve personel.</summary>
internal sealed class RolYapilandirmasi : IEntityTypeConfiguration<Rol>
{
    public void Configure(EntityTypeBuilder<Rol> b)
    {
        b.Property(x => x.Ad).HasMaxLength(50);
        b.Property(x => x.Aciklama).HasMaxLength(200);
        b.HasIndex(x => x.Ad).IsUnique().HasFilter("NOT \"Silindi\"");
        // Deleting a role cascades to its permission rows, while the staff link keeps the default
        // delete behavior that EF chooses for that key.
        b.HasMany(x => x.Yetkiler).WithOne(x => x.Rol)
            .HasForeignKey(x => x.RolId).OnDelete(DeleteBehavior.Cascade);
        b.HasMany(x => x.Personeller).WithOne(x => x.Rol)
            .HasForeignKey(x => x.RolId);
    }
}

/// <summary>Rol bazlı alt-yetki; bir rolde aynı yetki yalnız bir kez yer alır.</summary>
internal sealed class RolYetkisiYapilandirmasi : IEntityTypeConfiguration<RolYetkisi>
{
    public void Configure(EntityTypeBuilder<RolYetkisi> b)
    {
        b.HasIndex(x => new { x.RolId, x.Yetki }).IsUnique().HasFilter("NOT \"Silindi\"");
    }
}

internal sealed class PersonelYapilandirmasi : IEntityTypeConfiguration<Personel>
{
    public void Configure(EntityTypeBuilder<Personel> b)
    {
        b.Property(x => x.AdSoyad).HasMaxLength(100);
        b.Property(x => x.KullaniciKodu).HasMaxLength(20);
        b.Property(x => x.PinHash).HasMaxLength(256);
        // A user code must be unique among active staff, so a soft-deleted person's code can be
        // given to someone new.
        b.HasIndex(x => x.KullaniciKodu).IsUnique().HasFilter("NOT \"Silindi\"");
    }
}
