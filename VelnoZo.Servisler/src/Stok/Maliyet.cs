namespace VelnoZo.Servisler.Stok;

/// <summary>
/// Stok maliyetlerinin hesaplanması.
/// Yuvarlama AwayFromZero.
/// </summary>
public static class Maliyet
{
    /// <summary>Ağırlıklı ortalama maliyet: (mevcut_stok*ortalama + giren*giriş) / (mevcut+giren).
    /// Giriş yoksa mevcut ortalama aynen döner; mevcut stok veya ortalama ≤ 0 ise
    /// girişin kendi maliyeti döner.</summary>
    public static long AgirlikliOrtalama(long mevcutStok, long mevcutOrtalama, long giren, long girisMaliyeti)
    {
        // A zero or negative intake leaves the average unchanged, so a return or correction never
        // moves the cost.
        if (giren <= 0)
        {
            // Giriş yok: ortalama aynı kalır
            return mevcutOrtalama;
        }
        if (mevcutStok <= 0 || mevcutOrtalama <= 0)
        {
            // Stok veya ortalama sıfır/negatif: ortalama = girişin kendi maliyeti
            return girisMaliyeti;
        }
        // Decimal keeps stock times cost from overflowing long; e.g. 10 at 100 plus 5 at 130 gives
        // 1650 / 15 = 110.
        decimal d = (decimal)mevcutStok * mevcutOrtalama + (decimal)giren * girisMaliyeti;
        decimal yuzde = (decimal)mevcutStok + giren;
        // AwayFromZero rounds an exact half upward, so 10.5 becomes 11, not 10.
        return (long)System.Math.Round(d / yuzde, System.MidpointRounding.AwayFromZero);
    }
    /// <summary>Bir tüketimin birim maliyeti: ortalama maliyet > 0 ise o, değilse alış fiyatı.</summary>
    public static long BirimMaliyet(long ortalamaMaliyet, long alisFiyati) =>
        ortalamaMaliyet > 0 ? ortalamaMaliyet : alisFiyati;
}
