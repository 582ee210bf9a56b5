using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

// TedarikciHareketi konfigürasyonu (v3.2.0).
//
// Bilinçli kararlar:
//   - İki kayıt tipi:
//     1. Alış kaydı: AlisBelgesiId dolu, KasaHareketiId null.
//     2. Tahsilat kaydı: AlisBelgesiId null, KasaHareketiId dolu.
//   - AlisBelgesiId Filtered Unique İndeksi: WHERE NOT Silindi → aynı alış
//     belgesi için tek tedarikçi hareketi (çift kayıt engeli).
//   - Soft delete YALNIZCA.
//   - PostgreSQL'e özel kolon mapping'i YOK.
internal sealed class TedarikciHareketiYapilandirmasi : IEntityTypeConfiguration<TedarikciHareketi>
{
	/// <summary>
	/// A movement carries either AlisBelgesiId (purchase) or KasaHareketiId (payment), not both.
	/// </summary>
	public void Configure(EntityTypeBuilder<TedarikciHareketi> b)
	{
		b.Property(x => x.Aciklama).HasMaxLength(500);

		// İndeks: Tedarikçi hareketleri tarih sıralı (bakiye defteri için)
		b.HasIndex(x => new { x.TedarikciId, x.OlusturmaZamani });

		// Filtered Unique İndeksi: Aynı alış belgesi için tek hareket.
		b.HasIndex(x => x.AlisBelgesiId)
			.IsUnique()
			.HasFilter("\"AlisBelgesiId\" IS NOT NULL AND NOT \"Silindi\"");

		// FK
		b.HasOne(x => x.Tedarikci).WithMany().HasForeignKey(x => x.TedarikciId);
		// AlisBelgesiId, VardiyaId and KasaHareketiId may be null depending on the record type.
		b.HasOne(x => x.AlisBelgesi).WithMany().HasForeignKey(x => x.AlisBelgesiId);
		b.HasOne(x => x.Vardiya).WithMany().HasForeignKey(x => x.VardiyaId);
		b.HasOne(x => x.KasaHareketi).WithMany().HasForeignKey(x => x.KasaHareketiId);
		b.HasOne(x => x.Personel).WithMany().HasForeignKey(x => x.PersonelId);
	}
}
