using System.Globalization;

namespace VelnoZo.Servisler.Ayarlar;

/// <summary>
/// Hazırlanma bölümü (Mutfak, Bar…) ve kurs listeleri ile "Bölüm=Yazıcı; …" eşlemelerinin
/// okunması. Bölüm adları Türkçe kurallarla, büyük/küçük harf ayırt edilmeden karşılaştırılır.
/// </summary>
public static class SiparisBolumleri
{
    public static StringComparer Karsilastirici { get; } =
        StringComparer.Create(CultureInfo.GetCultureInfo("tr-TR"), ignoreCase: true);

    /// <summary>Boş ya da yalnız boşluksa null; değilse kırpılmış ad.</summary>
    public static string? Normallestir(string? ad) =>
        string.IsNullOrWhiteSpace(ad) ? null : ad.Trim();

    /// <summary>Virgülle ayrılmış liste; boş parçalar atlanır, tekrarlar bir kez alınır.</summary>
    public static IReadOnlyList<string> Listele(string? metin) =>
        (metin ?? string.Empty)
            .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Distinct(Karsilastirici)
            .ToList();

    /// <summary>"Bölüm=Yazıcı; Bölüm2=Yazıcı2" → bölüm → yazıcı. Bozuk parçalar atlanır.</summary>
    public static IReadOnlyDictionary<string, string> YaziciEslemesi(string? metin)
    {
        var sonuc = new Dictionary<string, string>(Karsilastirici);
        foreach (var (bolum, yazici) in Parcalar(metin))
            if (bolum.Length > 0 && yazici.Length > 0)
                sonuc.TryAdd(bolum, yazici);
        return sonuc;
    }

    /// <summary>Eşleme biçimi geçerliyse null, değilse mesaj. Boş eşleme geçerlidir.</summary>
    public static string? YaziciEslemesiHatasi(string? metin)
    {
        var gorulen = new HashSet<string>(Karsilastirici);
        foreach (var (bolum, yazici) in Parcalar(metin))
        {
            if (bolum.Length == 0 || yazici.Length == 0)
                return "Bölüm yazıcıları: her parça Bölüm=Yazıcı biçiminde olmalıdır (ör. Mutfak=Mutfak Yazıcısı; Bar=Bar).";
            if (!gorulen.Add(bolum))
                return $"Bölüm yazıcıları: '{bolum}' bölümü birden fazla kez yazılmış.";
        }
        return null;
    }

    private static IEnumerable<(string Bolum, string Yazici)> Parcalar(string? metin)
    {
        foreach (var parca in (metin ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            var i = parca.IndexOf('=');
            yield return i < 0 ? (parca, string.Empty) : (parca[..i].Trim(), parca[(i + 1)..].Trim());
        }
    }
}

/// <summary>Virgülle girilen sebep listeleri (iptal, ikram, fire).</summary>
public static class SebepListeleri
{
    public static IReadOnlyList<string> Ayristir(string? metin) =>
        (metin ?? string.Empty)
            .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Distinct(StringComparer.CurrentCultureIgnoreCase)
            .ToList();
}

/// <summary>Bir hazırlanma bölümünün siparişi nereye düştüğü: yazıcı, mutfak ekranı ya da ikisi.</summary>
[Flags]
public enum BolumCiktiModu
{
    Yazici = 1,
    Ekran = 2,
    IkiSi = Yazici | Ekran,
}
