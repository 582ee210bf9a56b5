using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.WebPos;

namespace VelnoZo.Servisler.Kampanyalar;

/// <summary>
/// Kupon iş kuralları saf hesap fonksiyonları, yan etkisiz, deterministik.
/// İndirim formülü WebPos'taki aynı isimdeki fonksiyonla paylaşılır kuralın tek kaynağı.
/// </summary>
public static class KuponKurallari
{
    /// <summary>Kupon kodunu normalize eder.</summary>
    public static string Normallestir(string kod) => SepetHesabi.KuponNormallestir(kod);

    /// <summary>Bir kuponun sepet ara toplamından düşireceği tutar (minor birim, ör. kuruş).</summary>
    public static long IndirimHesapla(KuponTanimi k, long sepetNet)
        => SepetHesabi.KuponIndirimi(
            (int)k.Tur,
            k.Deger,
            k.AzamiIndirim,
            sepetNet);

    /// <summary>
    /// Kupon tanımının geçerlilik hatasını döner, hatasızsa null.
    /// </summary>
    public static string? TanimHatasi(KuponTanimi k)
    {
        if (k.Kod!.Length is < 3 or > 30) return "Kupon kodu 3–30 harf / rakam olmalıdır.";
        // Only ASCII letters, digits, '-' and '_' pass. The message repeats the length error, so
        // both failures read the same to the user.
        if (!k.Kod.All(c => char.IsAsciiLetterOrDigit(c) || c is '-' or '_'))
            return "Kupon kodu 3–30 harf / rakam olmalıdır.";
        if (k.Deger <= 0) return "Kupon değeri sıfırdan büyük olmalıdır.";
        // Percentages are stored in hundredths, so 10000 is 100%.
        if (k.Tur == KuponTuru.Yuzde && k.Deger > 10000) return "Yüzde %100'ü aşamaz.";
        // Zero is allowed for these limits and means no minimum, no cap or no usage limit.
        if (k.AsgariSepet < 0 || k.AzamiIndirim < 0 || k.KullanimSiniri < 0)
            return "Sınırlar negatif olamaz.";
        // Equal start and end dates pass, and a missing date skips the check.
        if (k.GecerlilikBaslangic is { } b && k.GecerlilikBitis is { } e && e < b)
            return "Bitiş tarihi başlangıçtan önce olamaz.";
        return null;
    }
}
