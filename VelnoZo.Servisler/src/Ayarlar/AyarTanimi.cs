/*
 * Describes the schema for one setting key and turns a raw string into a normalized value plus an
 * optional error message. Dogrula checks the trimmed input against AyarTuru. Only when that check
 * passes does it hand the normalized text to EkDogrulama, whose result becomes the error.
 */
using System.Globalization;

namespace VelnoZo.Servisler.Ayarlar;

/// <summary>Bir ayar anahtarının şeması: türü, geçerli aralığı, varsayılanı.</summary>
public sealed record AyarTanimi(
    string Anahtar,
    AyarGrubu Grup,
    AyarTuru Tur,
    string Varsayilan,
    string Etiket,
    IReadOnlyList<string>? Secenekler = null,
    long Asgari = 0,
    long Azami = int.MaxValue,
    int AzamiUzunluk = 120,
    Func<string, string?>? EkDogrulama = null,
    bool BulutaEsitlenir = false)
{
    /// <summary>Ham değeri doğrular ve normalleştirir; (normalize değer, hata — geçerliyse null).</summary>
    public (string Deger, string? Hata) Dogrula(string ham)
    {
        // A null input counts as empty, and trimming happens before every type check, so " 5 " is
        // stored as "5".
        var temiz = (ham ?? string.Empty).Trim();
        switch (Tur)
        {
            case AyarTuru.Mantik:
                if (!bool.TryParse(temiz, out var b)) return (temiz, $"{Etiket}: açık/kapalı olmalıdır.");
                // bool.TryParse ignores case, so "TRUE" is stored in the canonical form "true".
                temiz = b ? "true" : "false";
                break;
            case AyarTuru.Tamsayi:
                if (!long.TryParse(temiz, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n)) return (temiz, $"{Etiket}: sayı olmalıdır.");
                if (n < Asgari || n > Azami) return (temiz, $"{Etiket}: {Asgari} ile {Azami} arasında olmalıdır.");
                // Both bounds are inclusive, and writing back from long normalizes the text, so
                // "+007" becomes "7".
                temiz = n.ToString(CultureInfo.InvariantCulture);
                break;
            case AyarTuru.Secim:
                // Matching ignores case, and the option's own spelling is stored. Secenekler must
                // be set for this type.
                var eslesen = Secenekler!.FirstOrDefault(s => string.Equals(s, temiz, StringComparison.OrdinalIgnoreCase));
                if (eslesen is null) return (temiz, $"{Etiket}: geçersiz seçim '{temiz}'.");
                temiz = eslesen;
                break;
            default:
                if (temiz.Length > AzamiUzunluk) return (temiz, $"{Etiket}: en fazla {AzamiUzunluk} karakter olabilir.");
                break;
        }
        // EkDogrulama receives the normalized text, and any non-null string it returns is the
        // error.
        return (temiz, EkDogrulama?.Invoke(temiz));
    }
}

public enum AyarGrubu
{
    Genel,
    Isletme,
    YaziciFis,
    HizliSatis,
    Kafe,
    UrunVarsayilan,
    Odeme,
    Denetim,
}

public enum AyarTuru
{
    Mantik,
    Tamsayi,
    Secim,
    Metin,
}
