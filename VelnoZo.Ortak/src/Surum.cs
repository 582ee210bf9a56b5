namespace VelnoZo.Ortak;

/// <summary>
/// Sürüm dizgilerini (<c>2.3.2</c>, <c>v2.3.2</c>, <c>2.3.2+abc123</c>) çözer ve karşılaştırır. Bir ile dört
/// arası bileşen kabul edilir; eksik bileşenler 0 sayılır.
/// </summary>
public static class Surum
{
    public static Version? Coz(string? metin)
    {
        if (string.IsNullOrWhiteSpace(metin))
            return null;

        // TrimStart removes every leading 'v' or 'V', so "vv2.0" is accepted as well.
        var temiz = metin.Trim().TrimStart('v', 'V');

        // Prerelease and build suffixes are dropped, so "2.3.2-rc" equals "2.3.2" and is not
        // older.
        var arti = temiz.IndexOfAny(['+', '-']);
        if (arti >= 0)
            temiz = temiz[..arti];

        var parcalar = temiz.Split('.');
        if (parcalar.Length is < 1 or > 4)
            return null;

        var sayilar = new int[4]; // eksik bileşenler 0 kalır
        // NumberStyles.None rejects signs and spaces, so components are never negative; overflow
        // above int.MaxValue returns null.
        for (var i = 0; i < parcalar.Length; i++)
            if (!int.TryParse(parcalar[i], System.Globalization.NumberStyles.None, null, out sayilar[i]))
                return null;

        return new Version(sayilar[0], sayilar[1], sayilar[2], sayilar[3]);
    }

    /// <summary>Çözülemeyen bir taraf varsa cevap hayır.</summary>
    public static bool DahaYeniMi(string? aday, string? mevcut) =>
        Coz(aday) is { } a && Coz(mevcut) is { } m && a > m;

    /// <summary>Üç bileşen; revizyon sıfırdan büyükse dört bileşen. <c>null</c> → "0.0.0".</summary>
    public static string Metin(Version? v) => v switch
    {
        { } s when s.Revision > 0 => s.ToString(4),
        { } s => s.ToString(3),
        _ => "0.0.0",
    };
}
