/*
 * Reads course-hold rules from settings and answers, for each course name, whether it waits, where
 * it ranks and its canonical spelling, matching names through the shared order-section comparer.
 */
using VelnoZo.Servisler.Ayarlar;

namespace VelnoZo.Servisler.MasaSatis;

public sealed record MarsKurallari(
    bool Acik,
    IReadOnlyList<string> Kurslar,
    IReadOnlyList<string> HemenGidenler)
{
    public const string VarsayilanKurslar = "İçecek,Başlangıç,Ara Sıcak,Ana Yemek,Tatlı";
    public const string VarsayilanHemenGidenler = "İçecek,Başlangıç";

    public static StringComparer Karsilastirici => SiparisBolumleri.Karsilastirici;

    public static MarsKurallari Oku(AyarDegerleri d)
        => new(d.Mantik("Mars.Acik"),
               SiparisBolumleri.Listele(d.Metin("Mars.Kurslar")),
               SiparisBolumleri.Listele(d.Metin("Mars.HemenGidenler")));

    /// <summary>
    /// Swaps the normalized name for its listed spelling when one matches; unlisted names pass
    /// through unchanged, and a null normalization gives null.
    /// </summary>
    public static string? Normallestir(string? kurs, MarsKurallari k)
        => SiparisBolumleri.Normallestir(kurs) is { } v
            ? k.Kurslar.FirstOrDefault(x => Karsilastirici.Equals(x, v)) ?? v
            : null;

    /// <summary>
    /// Holds a course only when the rules are on and the course is neither sent at once nor already
    /// fired.
    /// </summary>
    public bool Bekletilir(string kurs, IReadOnlySet<string> atesliKurslar)
        => Acik && kurs is not null
           && !HemenGidenler.Contains(kurs, Karsilastirici)
           && !atesliKurslar.Contains(kurs);

    public int Sira(string kurs)
    {
        for (int sira = 0; sira < Kurslar.Count; sira++)
        {
            if (Karsilastirici.Equals(Kurslar[sira], kurs))
                return sira;
        }
        // Unlisted courses rank after every listed one.
        return int.MaxValue;
    }
}

public sealed record MarsSonucu(
    string Kurs,
    IReadOnlyList<YonlendirilecekKalem> Kalemler,
    AdisyonDetayi Adisyon);
