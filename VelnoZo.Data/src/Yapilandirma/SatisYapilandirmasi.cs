using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

// Satış belgesi konfigürasyonu. FisNo benzersiz; tüketiciler indeksin varlığına
// güvenebilsin diye burada açıkça kuruluyor. Kapsam: SatisSatiri + Odeme cascade ile birlikte.
internal sealed class SatisYapilandirmasi : IEntityTypeConfiguration<Satis>
{
	public void Configure(EntityTypeBuilder<Satis> b)
	{
		b.Property(x => x.FisNo).HasMaxLength(32);
		b.Property(x => x.Aciklama).HasMaxLength(500);

		// Receipt numbers are unique across all rows, deleted ones included, because this index
		// has no filter.
		b.HasIndex(x => x.FisNo).IsUnique();
		b.HasIndex(x => x.Tarih);
		b.HasIndex(x => new { x.Durum, x.Tarih });
		// Aynı kaynak satıştan aynı sıraya çift iade engeli.
		b.HasIndex(x => new { x.IadeKaynakSatisId, x.IadeSirasi }).IsUnique();

		// Self-reference: a return sale points at the sale it returns, and that sale lists its
		// returns.
		b.HasOne(x => x.IadeKaynakSatis)
			.WithMany(x => x.Iadeler)
			.HasForeignKey(x => x.IadeKaynakSatisId);
		b.HasOne(x => x.Kasa).WithMany().HasForeignKey(x => x.KasaId);
		b.HasOne(x => x.Vardiya).WithMany(x => x.Satislar).HasForeignKey(x => x.VardiyaId);
		b.HasOne(x => x.Personel).WithMany().HasForeignKey(x => x.PersonelId);
		b.HasOne(x => x.Musteri).WithMany(x => x.Satislar).HasForeignKey(x => x.MusteriId);

		// Deleting a sale row also deletes its lines; payments below follow the same rule.
		b.HasMany(x => x.Satirlar)
			.WithOne(x => x.Satis)
			.HasForeignKey(x => x.SatisId)
			.OnDelete(DeleteBehavior.Cascade);

		b.HasMany(x => x.Odemeler)
			.WithOne(x => x.Satis)
			.HasForeignKey(x => x.SatisId)
			.OnDelete(DeleteBehavior.Cascade);
	}
}
