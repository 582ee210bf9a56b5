using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

// Reçete satırı konfigürasyonu (v2.0.0). Mamul -> malzeme çoktan çoğ ilişkisi.
//
// Bilinçli kararlar:
//   - (UrunId, MalzemeUrunId) ÇİFT alanı üzerinde filtered unique indeks:
//     "NOT \"Silindi\"" — aynı mamulde aynı malzemeyi ikinci kez eklemeyi
//     engeller, ama soft-delete + revize kaydetme akışında çakışma üretmez.
//   - MalzemeUrunId ayrı indeks: üst malzemeden "bu hangi mamullerde
//     kullanılıyor?" sorgusu (silme engeli) hızlı çalışsın.
//   - Hiçbir varlık katmanına/yapılandırmaya PostgreSQL'e özel kolon
//     mapping'i eklenmez (v1.3.1 dersi).
internal sealed class UrunRecetesiYapilandirmasi : IEntityTypeConfiguration<UrunRecetesi>
{
	public void Configure(EntityTypeBuilder<UrunRecetesi> b)
	{
		b.HasOne(x => x.Urun)
			.WithMany()
			.HasForeignKey(x => x.UrunId);

		b.HasOne(x => x.MalzemeUrun)
			.WithMany()
			.HasForeignKey(x => x.MalzemeUrunId);

		// Unique only among rows not soft-deleted, so a removed ingredient row can stay while the
		// same ingredient is added again; the quoted column name in the filter must match the
		// mapped column exactly.
		b.HasIndex(x => new { x.UrunId, x.MalzemeUrunId })
			.IsUnique()
			.HasFilter("NOT \"Silindi\"");

		// Separate index for lookups starting from the ingredient side.
		b.HasIndex(x => x.MalzemeUrunId);
	}
}
