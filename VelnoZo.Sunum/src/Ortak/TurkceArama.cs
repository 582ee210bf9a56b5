using System.Globalization;

namespace VelnoZo.Sunum.Ortak;

/// <summary>Türkçe harf farkında (İ/i, I/ı) arama ve sıralama.</summary>
public static class TurkceArama
{
    /// <summary>tr-TR kültürü.</summary>
    public static CultureInfo Turkce { get; } = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>Büyük/küçük harf duyarsız tr-TR sıralayıcı.</summary>
    public static StringComparer Siralayici { get; } = StringComparer.Create(Turkce, ignoreCase: true);

    /// <summary>Baştaki/sondaki boşluğu atıp tr-TR küçük harfe çevirir.</summary>
    public static string Normallestir(string? metin) => (metin ?? string.Empty).Trim().ToLower(Turkce);

    /// <summary>Aranan metin (harf duyarsız) kaynağın içinde geçiyor mu.</summary>
    public static bool Icerir(string? kaynak, string? aranan)
        => Normallestir(kaynak).Contains(Normallestir(aranan), StringComparison.Ordinal);

    /// <summary>Arananın boşlukla ayrılmış her kelimesi kaynakta geçiyor mu (sırası önemsiz).</summary>
    public static bool TumKelimelerIcinde(string? kaynak, string? aranan)
    {
        var k = Normallestir(kaynak);
        return Normallestir(aranan).Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .All(kelime => k.Contains(kelime, StringComparison.Ordinal));
    }
}
