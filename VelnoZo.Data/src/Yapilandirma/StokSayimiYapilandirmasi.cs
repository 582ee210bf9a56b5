using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

// Stok Sayımı konfigürasyonu (v3.3.0).
//
// Fark satır kaydı DEĞİL + hesaplanan özellik DB kolonu DEĞİL (PostgreSQL
// computed column ile EF mapping uyumsuzluğu). Fark = SayilanMiktar - SistemMiktari
// çalışma anında hesaplanır; SayimSatiri yapılandırmasında yok sayılır.
internal sealed class StokSayimiYapilandirmasi : IEntityTypeConfiguration<StokSayimi>
{
	/// <summary>
	/// Deleting a count deletes its lines; the difference column is never stored.
	/// </summary>
	public void Configure(EntityTypeBuilder<StokSayimi> b)
	{
		b.Property(x => x.Ad).HasMaxLength(100);
		b.Property(x => x.Aciklama).HasMaxLength(500);

		b.HasOne(x => x.Personel).WithMany().HasForeignKey(x => x.PersonelId);

		b.HasMany(x => x.Satirlar)
			.WithOne(x => x.StokSayimi)
			.HasForeignKey(x => x.StokSayimiId)
			.OnDelete(DeleteBehavior.Cascade);
	}
}
