using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.Ozellikler;

/// <summary>
/// Bir gruptan seçilmiş ürün özelliği. <see cref="EkFiyat"/> bu özelliğin
/// satır fiyatına eklediği (ya da indirimse düştüğü) tutardır.
/// </summary>
public sealed record SepetOzelligi(Guid Id, string GrupAdi, string Ad, long EkFiyat)
{
    /// <summary>
    /// Görünür ad — ekran listelerindeki etiketle aynı biçimde: ücretliyse
    /// " (+...)", indirimliyse " (−...)", değilse sade ad.
    /// </summary>
    public string Etiket => EkFiyat > 0 ? $"{Ad} (+{Bicim.Para(EkFiyat)})"
        : EkFiyat < 0 ? $"{Ad} (−{Bicim.Para(-EkFiyat)})"
        : Ad;
}
