using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

// Alış Belgesi konfigürasyonu (v3.2.0).
//
// Bilinçli kararlar:
//   - Filtered Unique İndeks: (TedarikciId, BelgeNo) WHERE NOT Silindi → tedarikçi +
//     belge no çifti benzersiz (her tedarikçi kendi sıralı belgesini girer).
//   - Soft delete YALNIZCA — fiziksel silme YOK.
//   - PostgreSQL'e özel kolon mapping'i YOK.
internal sealed class AlisBelgesiYapilandirmasi : IEntityTypeConfiguration<AlisBelgesi>
{
	/// <summary>
	/// Document numbers only need to be unique within one supplier, among live rows.
	/// </summary>
	public void Configure(EntityTypeBuilder<AlisBelgesi> b)
	{
		b.Property(x => x.BelgeNo).HasMaxLength(50);
		b.Property(x => x.Aciklama).HasMaxLength(500);

		// Filtered Unique İndeks: (TedarikciId, BelgeNo) ama Silindi değilse.
		b.HasIndex(x => new { x.TedarikciId, x.BelgeNo })
			.IsUnique()
			.HasFilter("NOT \"Silindi\"");

		b.HasIndex(x => x.BelgeTarihi);

		// FK
		b.HasOne(x => x.Personel).WithMany().HasForeignKey(x => x.PersonelId);

		// Alış Belgesi Satırları
		b.HasMany(x => x.Satirlar)
			.WithOne(x => x.AlisBelgesi)
			.HasForeignKey(x => x.AlisBelgesiId)
			.OnDelete(DeleteBehavior.Cascade);
	}
}
