/*
 * Parses, validates and writes back the quick-quantity button list kept as text on a stock card.
 * Coz turns the text into a list or returns null with a message, Gecerli checks an already parsed
 * list against the same limits, and Metin joins a list into comma text that Coz can read again.
 */
namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Stok kartındaki hızlı miktar tuşları — kart alanında virgülle ayrılmış 1–100.000 aralığındaki
/// en fazla altı tam sayı (ör. <c>10,20,50,100</c>).
/// </summary>
public static class StokHizliMiktarKurali
{
    public const int AzamiAdet = 6;
    public const long AzamiDeger = 100_000;

    /// <summary>Varsayılan tuş listesi (boş/ geçersiz metin yerine).</summary>
    public static readonly IReadOnlyList<long> Varsayilan = [10, 20, 50, 100];

    public static bool Gecerli(IReadOnlyList<long> miktarlar)
    {
        // A null list, an empty list or more than six entries all fail.
        if (miktarlar is null || miktarlar.Count is < 1 or > AzamiAdet)
            return false;
        return miktarlar.All(m => m is >= 1 and <= AzamiDeger);
    }

    public static IReadOnlyList<long>? Coz(string? metin, out string? hata)
    {
        // Null text becomes empty and yields zero parts, so it gets the count message; "10;
        // 20,,50" yields 10, 20 and 50.
        string[] parcalar = (metin ?? string.Empty)
            .Split([',', ';', ' '], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (parcalar.Length is < 1 or > AzamiAdet)
        {
            hata = "Hızlı adet tuşları: 1 ile 6 arasında değer girin (ör. 10, 20, 50, 100).";
            return null;
        }

        var liste = new List<long>();
        foreach (var p in parcalar)
        {
            // NumberStyles.None rejects signs, decimal points and group separators, so "-5" or
            // "1.000" fail, and the first bad part ends parsing.
            if (!long.TryParse(p, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out var v)
                || v is < 1 or > AzamiDeger)
            {
                hata = "Hızlı adet tuşları: 1 ile 100.000 arasında tam sayılar olmalıdır.";
                return null;
            }
            liste.Add(v);
        }

        hata = null;
        return liste;
    }

    public static string Metin(IEnumerable<long> miktarlar) =>
        string.Join(",", miktarlar.Select(m => m.ToString(System.Globalization.CultureInfo.InvariantCulture)));
}
