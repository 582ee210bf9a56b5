namespace VelnoZo.Servisler.Raporlar;

using VelnoZo.Data;

/// <summary>
/// Net Kar / Zarar raporunun detay satırı. Bir döneme (ör. "Nisan 2026") ait
/// gelir, maliyet, gider ve kâr bölümlerini taşır.
/// </summary>
public sealed record KarZararSatiri(
	DateTime DonemBaslangici,
	string Etiket,
	long NetSatis,
	long SatilanMalMaliyeti,
	long Giderler)
{
	/// <summary>Brüt Kâr = Net Satış - Satılan Mal Maliyeti.</summary>
	public long BrutKar => NetSatis - SatilanMalMaliyeti;

	/// <summary>Net Kâr/Zarar = Brüt Kâr - Giderler.</summary>
	public long NetKar => BrutKar - Giderler;
}

/// <summary>
/// Nakit Akışı bölümünün bir kalemi: giriş ve çıkış tutarlarını taşır.
/// </summary>
/// <param name="Kalem">Kalemin etiketi.</param>
/// <param name="Giris">Giriş tutarı.</param>
/// <param name="Cikis">Çıkış tutarı.</param>
public sealed record NakitAkisKalemi(string Kalem, long Giris, long Cikis)
{
	/// <summary>Net Nakit Akışı = Giriş - Çıkış.</summary>
	public long Net => Giris - Cikis;
}

/// <summary>
/// Net Kar/Zarar raporu: dönem satırları, toplam satırı ve Nakit Akışı bölümü
/// birlikte taşınır.
/// </summary>
/// <param name="Donem">Raporun dönem türü.</param>
/// <param name="Donemler">Dönem bazında kâr/zarar satırları.</param>
/// <param name="Toplam">Bütün aralığın tek özeti.</param>
/// <param name="NakitAkisi">"Nakit Akışı" bölümünün kalemleri.</param>
/// <param name="MaliyetsizUrunSayisi">Maliyeti girilmemiş ürünlerin sayısı.</param>
public sealed record KarZararRaporu(
	DateTime BaslangicUtc,
	DateTime BitisUtc,
	KarZararDonemi Donem,
	IReadOnlyList<KarZararSatiri> Donemler,
	KarZararSatiri Toplam,
	IReadOnlyList<NakitAkisKalemi> NakitAkisi,
	int MaliyetsizUrunSayisi)
{
	/// <summary>Nakit Akışı toplam Net Nakit Akışı — UI'da özet satır için.</summary>
	public long NakitAkisNet => NakitAkisi.Sum(k => k.Net);
}

/// <summary>Kâr/zarar raporunun dönem türü; satırlar bu dönemlere göre gruplanır.</summary>
public enum KarZararDonemi
{
	Gunluk,
	Haftalik,
	Aylik
}
