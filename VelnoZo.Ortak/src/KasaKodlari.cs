using System.Globalization;

namespace VelnoZo.Ortak;

/// <summary>
/// Kasa kodları: her cihazın <c>K{n}</c> biçiminde (n, 1'den başlayan) kendi sıra numarası.
/// </summary>
public static class KasaKodlari
{
    public const string Varsayilan = "K1";

    public const int AzamiUzunluk = 16;

    /// <summary>
    /// Kodu kırpıp büyük harfe çevirir; boş, çok uzun ya da harf, rakam, '-' ve '_' dışında
    /// karakter içeren kodlar için <c>null</c> döner.
    /// </summary>
    public static string? Normallestir(string? kod)
    {
        var govde = (kod ?? string.Empty).Trim().ToUpperInvariant();
        // The length is checked after trimming, so surrounding spaces do not count toward the
        // limit of 16.
        if (govde.Length is 0 or > AzamiUzunluk)
        {
            return null;
        }

        foreach (var karakter in govde)
        {
            var geçerli = karakter is (>= 'A' and <= 'Z') or (>= '0' and <= '9') or '-' or '_';
            if (!geçerli)
            {
                return null;
            }
        }

        return govde;
    }

    public static int? Numara(string? kod)
    {
        var temiz = Normallestir(kod);
        // Only K followed by a positive decimal number yields a number; NumberStyles.None rejects
        // signs and spaces, so K0, K-1 and K+2 give null.
        return temiz is not null && temiz.Length > 1 && temiz[0] == 'K'
            && int.TryParse(temiz.AsSpan(1), NumberStyles.None, CultureInfo.InvariantCulture, out var n) && n > 0
            ? n
            : null;
    }

    public static string Uret(int numara) => "K" + numara.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Diğer cihazların kodlarına göre sıradaki kodu verir. Kodu olmayan (<c>null</c>) cihazlar
    /// sayılır; sonuç, en büyük numara ile kodsuz cihaz sayısının büyüğünden bir fazladır.
    /// </summary>
    public static string Siradaki(IEnumerable<string?> digerCihazKodlari)
    {
        var enBuyuk = 0;
        var kodsuz = 0;
        foreach (var kod in digerCihazKodlari)
        {
            // Devices without a code each reserve a slot. For example, with codes K1 and K3 and
            // two null codes the result is K4; with K1 and three null codes it is also K4.
            if (kod is null)
            {
                kodsuz++;
            }
            else if (Numara(kod) is { } n && n > enBuyuk)
            {
                enBuyuk = n;
            }
        }

        return Uret(Math.Max(enBuyuk, kodsuz) + 1);
    }
}
