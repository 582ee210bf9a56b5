/*
 * EF Core mapping for held receipts: a 200-character description limit plus foreign-key links to
 * Kasa, Personel and Musteri.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

// Bekleyen fiş konfigürasyonu (v2.1.0). Kayıt anında silinmediği için ek filtered
// indeks yok.
internal sealed class BekleyenFisYapilandirmasi : IEntityTypeConfiguration<BekleyenFis>
{
	public void Configure(EntityTypeBuilder<BekleyenFis> b)
	{
		b.Property(x => x.Aciklama).HasMaxLength(200);
		// Each WithMany() here leaves the principal entity without a back-collection.
		b.HasOne(x => x.Kasa).WithMany().HasForeignKey(x => x.KasaId);
		b.HasOne(x => x.Personel).WithMany().HasForeignKey(x => x.PersonelId);
		b.HasOne(x => x.Musteri).WithMany().HasForeignKey(x => x.MusteriId);
	}
}
