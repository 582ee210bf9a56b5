/*
 * EF Core model setup for purchase document lines; this file configures only the link to the
 * product.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

// Alış Belgesi Satırı konfigürasyonu (v3.2.0).
internal sealed class AlisBelgeSatiriYapilandirmasi : IEntityTypeConfiguration<AlisBelgeSatiri>
{
	public void Configure(EntityTypeBuilder<AlisBelgeSatiri> b)
	{
		// WithMany() gives the product entity no collection of these lines.
		b.HasOne(x => x.Urun).WithMany().HasForeignKey(x => x.UrunId);
	}
}
