using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

// Sayım Satırı konfigürasyonu (v3.3.0).
//
// İki kritik karar:
//   - Fark SATIR KAYDI DEĞİL (veri şişmesi riski). Fark çalışma anında
//     hesaplanır; EF mapping konfigürasyonunda yok, Ignore ile görünmez kılındı.
//   - PostgreSQL'e özel kolon mapping'i YOK (v1.3.1 dersi).
internal sealed class SayimSatiriYapilandirmasi : IEntityTypeConfiguration<SayimSatiri>
{
	/// <summary>
	/// Each product appears once per live count; a soft-deleted line lets the product be counted
	/// again.
	/// </summary>
	public void Configure(EntityTypeBuilder<SayimSatiri> b)
	{
		// İki kolon benzersiz — ürün filtered unique.
		b.HasIndex(x => new { x.StokSayimiId, x.UrunId })
			.IsUnique()
			.HasFilter("NOT \"Silindi\"");

		b.HasOne(x => x.Urun).WithMany().HasForeignKey(x => x.UrunId);

		// Fark expression-bodied property — EF konfigürasyonunda yok sayılsın.
		b.Ignore(x => x.Fark);
	}
}
