using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

// Satış satırı: silinmemiş satırlar arasında bir (SatisId, SiraNo) bir kez — aynı
// SiraNo hem çakışma noktası hem iade idempotansı için güvence.
internal sealed class SatisSatiriYapilandirmasi : IEntityTypeConfiguration<SatisSatiri>
{
	public void Configure(EntityTypeBuilder<SatisSatiri> b)
	{
		b.Property(x => x.UrunAdi).HasMaxLength(200);
		b.Property(x => x.OkutulanBarkod).HasMaxLength(64);
		b.Property(x => x.OzelliklerJson).HasMaxLength(4000);
		b.Property(x => x.KampanyaAdi).HasMaxLength(100);

		// At most one live line per (SatisId, SiraNo); soft-deleted lines keep their number
		// without blocking a new line that reuses it.
		b.HasIndex(x => new { x.SatisId, x.SiraNo })
			.IsUnique()
			.HasFilter("NOT \"Silindi\"");
		// Plain SatisId index alongside the composite one, for reads keyed on the sale alone.
		b.HasIndex(x => x.SatisId);

		b.HasOne(x => x.Urun).WithMany().HasForeignKey(x => x.UrunId);
		b.HasOne(x => x.IadeKaynakSatir)
			.WithMany(x => x.IadeSatirlari)
			.HasForeignKey(x => x.IadeKaynakSatirId);
	}
}
