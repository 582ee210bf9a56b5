using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

// Tedarikçi konfigürasyonu (v3.1.0).
//
// Bilinçli kararlar:
//   - Filtered unique indeks YOK — Ad mükerrer olabilir (farklı şubeler aynı
//     tedarikçi adında kayıtlı olabilir).
//   - Fiziksel silme YOK — soft-delete yalnızca.
//   - Hiçbir varlık katmanına/yapılandırmaya PostgreSQL'e özel kolon mapping'i
//     eklenmez (v1.3.1 dersi).
internal sealed class TedarikciYapilandirmasi : IEntityTypeConfiguration<Tedarikci>
{
	/// <summary>
	/// Suppliers are only soft-deleted, and the name may repeat, so the Ad index is not unique.
	/// </summary>
	public void Configure(EntityTypeBuilder<Tedarikci> b)
	{
		b.Property(x => x.Ad).HasMaxLength(200);
		b.Property(x => x.YetkiliKisi).HasMaxLength(100);
		b.Property(x => x.Telefon).HasMaxLength(20);
		b.Property(x => x.Eposta).HasMaxLength(150);
		b.Property(x => x.VergiDairesi).HasMaxLength(100);
		// Eleven characters leaves room for both the ten-digit tax number and the eleven-digit
		// personal identity number.
		b.Property(x => x.VergiNo).HasMaxLength(11);
		b.Property(x => x.Adres).HasMaxLength(500);

		b.HasIndex(x => x.Ad);

		// Tedarikçi → AlisBelgeleri
		b.HasMany(x => x.AlisBelgeleri)
			.WithOne(x => x.Tedarikci)
			.HasForeignKey(x => x.TedarikciId);
	}
}
