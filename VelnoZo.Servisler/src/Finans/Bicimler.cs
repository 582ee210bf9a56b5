using System.Globalization;

namespace VelnoZo.Servisler.Finans;

/// <summary>Rapor/tablo biçimi için ortak tr-TR kültürü.</summary>
internal static class Bicimler
{
    /// <summary>
    /// Shared tr-TR culture for formatting report numbers and dates.
    /// </summary>
    public static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");
}
