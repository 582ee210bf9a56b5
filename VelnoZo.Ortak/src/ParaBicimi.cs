using System.Globalization;

namespace VelnoZo.Ortak;

/// <summary>Kuruş tutarlarını <c>decimal</c> ile tr-TR biçiminde yazar.</summary>
public static class ParaBicimi
{
    /// <summary>
    /// Cached culture instance; N2 gives two decimals with '.' grouping and ',' decimals, e.g.
    /// 123456 → "1.234,56".
    /// </summary>
    public static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>Kuruş → "0,65".</summary>
    public static string Sayi(long kurus) => (kurus / 100m).ToString("N2", Tr);

    /// <summary>Kuruş → "0,65 ₺".</summary>
    public static string Tl(long kurus) => Sayi(kurus) + " ₺";
}
