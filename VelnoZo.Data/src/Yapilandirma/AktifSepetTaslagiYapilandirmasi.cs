using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace VelnoZo.Data.Yapilandirma;

// Aktif sepet taslağı konfigürasyonu (v2.3.0). "NOT \"Silindi\"" filtered unique
// (KasaId üzerinde) — UrunBarkodu.Barkod/Personel.KullaniciKodu koruma örüntüsü.
// Özellikle kritik: hiçbir VARLIKTA PostgreSQL'e özel kolon mapping'i yok;
// yapılandırmalar tek noktadan tüketiliyor.
internal sealed class AktifSepetTaslagiYapilandirmasi : IEntityTypeConfiguration<AktifSepetTaslagi>
{
	/// <summary>
	/// One live draft basket per till; a soft-deleted draft does not block a new one.
	/// </summary>
	public void Configure(EntityTypeBuilder<AktifSepetTaslagi> b)
	{
		// Aynı kasanın aktif taslağı tek (filtered unique).
		b.HasIndex(x => x.KasaId).IsUnique().HasFilter("NOT \"Silindi\"");
		b.HasOne(x => x.Kasa).WithMany().HasForeignKey(x => x.KasaId);
		b.HasOne(x => x.Personel).WithMany().HasForeignKey(x => x.PersonelId);
	}
}
