/*
 * EF Core mapping for payment rows: the only setting is a 64-character cap on the reference
 * number.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

// Ödeme: bir satışın (bölünmüş) tahsilatlarından biri.
internal sealed class OdemeYapilandirmasi : IEntityTypeConfiguration<Odeme>
{
	public void Configure(EntityTypeBuilder<Odeme> b)
	{
		b.Property(x => x.ReferansNo).HasMaxLength(64);
	}
}
