using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

// StokHareketi konfigürasyonu. Yalnızca (non-unique) SORGU indeksleri —
// mükerrer kayıt engeli YOK (stok fişi geri alma ters hareket kaydıyla
// eklenebilir). Filtered/unique indeks paterni burada uygulanmadı.
internal sealed class StokHareketiYapilandirmasi : IEntityTypeConfiguration<StokHareketi>
{
	/// <summary>
	/// Duplicate movements are allowed on purpose; an undo is written as a reverse movement, not a
	/// deletion.
	/// </summary>
	public void Configure(EntityTypeBuilder<StokHareketi> b)
	{
		b.Property(x => x.Sebep).HasMaxLength(60);
		b.Property(x => x.Aciklama).HasMaxLength(500);

		// Ürünün stok defteri, zaman sırasını hızlı okuma
		b.HasIndex(x => new { x.UrunId, x.Tarih });
		// Bir kaynak belgedeki satırları hızlı bulma
		b.HasIndex(x => new { x.KaynakBelgeTuru, x.KaynakBelgeId });

		b.HasOne(x => x.Kasa).WithMany().HasForeignKey(x => x.KasaId);
		b.HasOne(x => x.Personel).WithMany().HasForeignKey(x => x.PersonelId);
	}
}
