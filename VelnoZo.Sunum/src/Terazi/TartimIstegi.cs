namespace VelnoZo.Sunum.Terazi;

/// <summary>
/// Tartım penceresine geçirilen ürün bilgisi: ad, birim fiyat, ölçü birimi ve terazi kullanımı.
/// </summary>
/// <param name="UrunAdi">Oturumda görünen ürün adı.</param>
/// <param name="BirimFiyat">Birim fiyat.</param>
/// <param name="BirimKisaAd">"kg", "g", "adet" vb. ölçü kısa adı.</param>
/// <param name="TeraziyleTartilir">Miktarın teraziden okunup okunmayacağı; <see cref="Olustur"/>
/// bunu <see cref="AgirlikBirimiMi"/> ile belirler.</param>
public sealed record TartimIstegi(string UrunAdi, long BirimFiyat, string BirimKisaAd, bool TeraziyleTartilir)
{
	/// <summary>Kısa ad bir ağırlık birimi mi (kg, kilogram, g, gr, gram; büyük/küçük harf duyarsız).</summary>
	public static bool AgirlikBirimiMi(string birimKisaAd)
    {
		// A null short name is treated as empty, so it never matches a weight unit and the item is
		// entered by hand.
		string normalize = (birimKisaAd ?? string.Empty).Trim().ToUpperInvariant();
		// Comparison is against upper-invariant forms, so "kg", "Kg" and " KG " all match, while
		// "adet" does not.
		return normalize is "KG" or "KILOGRAM" or "G" or "GR" or "GRAM";
    }

	/// <summary>Fabrika: <see cref="TeraziyleTartilir"/> alanını <see cref="AgirlikBirimiMi"/>
	/// sonucundan türetir.</summary>
	public static TartimIstegi Olustur(string urunAdi, long birimFiyat, string birimKisaAd)
		=> new(urunAdi, birimFiyat, birimKisaAd, AgirlikBirimiMi(birimKisaAd));
}
