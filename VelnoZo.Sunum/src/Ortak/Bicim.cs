using System.Globalization;
using VelnoZo.Ortak;

namespace VelnoZo.Sunum.Ortak;

/// <summary>
/// Ekranlarda para, miktar ve sayıların tr-TR biçimiyle yazılıp okunması. Tutarlar kuruş,
/// miktarlar binde (1000 = 1 birim) olarak tutulur.
/// </summary>
public static class Bicim
{
    /// <summary>Ekranlarda kullanılan kültür (tr-TR).</summary>
    public static CultureInfo Tr => ParaBicimi.Tr;

    /// <summary>Kuruş → "1.234,56 ₺".</summary>
    public static string Para(long kurus) => ParaBicimi.Tl(kurus);

    /// <summary>Binde miktar → "1,5" (ondalıklı) ya da "2" (adet).</summary>
    public static string Miktar(long binde, bool ondalikli)
        => (binde / 1000m).ToString(ondalikli ? "#,##0.###" : "#,##0", Tr);

    /// <summary>"1.234,56", "12,5", "12.50 ₺" gibi metni kuruşa çevirir; okunamazsa null.</summary>
    public static long? TutarCoz(string? metin)
        => Sayi(metin) is { } d ? (long)Math.Round(d * 100m, MidpointRounding.AwayFromZero) : null;

    /// <summary>Pozitif miktarı bindeye çevirir; sıfır, eksi ya da ondalıklı olmayan birimde kesirli değer null.</summary>
    public static long? MiktarCoz(string? metin, bool ondalikli)
    {
        if (Sayi(metin) is not { } d || d <= 0) return null;
        if (!ondalikli && d != Math.Truncate(d)) return null;
        var binde = (long)Math.Round(d * 1000m, MidpointRounding.AwayFromZero);
        return binde > 0 ? binde : null;
    }

    /// <summary>"3" ya da "2,5" gibi pozitif çarpanı okur; okunamazsa null.</summary>
    public static decimal? CarpanCoz(string? metin)
        => Sayi(metin) is { } d && d > 0 ? d : null;

    /// <summary>
    /// Virgül ya da nokta ondalık ayırıcı olabilir: ikisi birlikteyse sondaki ondalıktır; yalnız
    /// nokta varsa ardından tam üç hane gelmesi binlik ayırıcı sayılır ("1.250" = 1250).
    /// </summary>
    private static decimal? Sayi(string? metin)
    {
        var s = (metin ?? string.Empty).Replace("₺", string.Empty).Replace("TL", string.Empty, StringComparison.OrdinalIgnoreCase)
            .Replace(" ", string.Empty).Replace("\u00A0", string.Empty).Trim();
        if (s.Length == 0) return null;
        int virgul = s.LastIndexOf(','), nokta = s.LastIndexOf('.');
        if (virgul >= 0 && nokta >= 0)
        {
            var ondalik = virgul > nokta ? ',' : '.';
            s = s.Replace(ondalik == ',' ? "." : ",", string.Empty).Replace(ondalik, '.');
        }
        else if (virgul >= 0)
            s = s.Replace(',', '.');
        else if (nokta >= 0 && s.Count(c => c == '.') == 1 && s.Length - nokta - 1 == 3 && nokta > 0)
            s = s.Replace(".", string.Empty);
        else if (s.Count(c => c == '.') > 1)
            s = s.Replace(".", string.Empty);
        return decimal.TryParse(s, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
            CultureInfo.InvariantCulture, out var d) ? d : null;
    }
}
