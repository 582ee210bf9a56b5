using VelnoZo.Servisler.Ayarlar;

namespace VelnoZo.Sunum.HizliSatis;

/// <summary>Müşteri önündeki ekranın ne göstereceği — ayarlardan okunur.
/// Medya öğesi diskte kullanıcının seçtiği dosya yoluyla belirtilir.</summary>
public sealed record MusteriEkraniAyarlari(bool Acik, int Monitor, string Medya, string MedyaYolu,
    string Kampanya, int SlaytSaniye)
{
    /// <summary>Müşteri ekranında karekod olarak gösterilecek adres.</summary>
    public string QrAdresi { get; init; } = string.Empty;

    /// <summary>QR'ın altında görünen etiket — adresin ne olduğunu söyler.</summary>
    public string QrEtiketi { get; init; } = string.Empty;

    /// <summary>QR yalnızca adres doluysa gösterilir — boş bir karekod tarayana anlamsız görünür.</summary>
    public bool QrVar => !string.IsNullOrWhiteSpace(QrAdresi);

    /// <summary>Video öğesi seçiliyse ve dosyanın yolu doluysa video oynatıcı kullanılır.</summary>
    public bool VideoMu => Medya == "Video" && !string.IsNullOrWhiteSpace(MedyaYolu);

    /// <summary>Slayt öğesi seçiliyse ve klasör doluysa, içindeki görseller döngüyle gösterilir.</summary>
    public bool SlaytMi => Medya == "Slayt" && !string.IsNullOrWhiteSpace(MedyaYolu);

    /// <summary>Medya bunlardan hiçbiri değilse — geçersiz bir değer ya da hiç seçilmemiş yol — resim yerine metin gösterilir, alan boş kalmaz.</summary>
    public bool KampanyaMi => Medya == "Kampanya" || (Medya != "Yok" && !VideoMu && !SlaytMi);

    /// <summary>
    /// Unlike KampanyaMi, this is true for any value other than "Yok", including unknown ones, so
    /// the side area and campaign text appear together.
    /// </summary>
    public bool YanAlanVar => Medya != "Yok";

    /// <summary>Ayarları okur; sayısal değerler geçerli aralıklara sıkıştırılır.</summary>
    public static MusteriEkraniAyarlari Oku(AyarDegerleri d) => new(
            d.Mantik("MusteriEkrani.Acik"),
            // Monitör dizini hatalı olursa pencere ekran dışında kalır — geçerli bir dizine sabitlenir.
            (int)Math.Clamp(d.Sayi("MusteriEkrani.Monitor"), 1, 6),
            d.Metin("MusteriEkrani.Medya"),
            d.Metin("MusteriEkrani.MedyaYolu").Trim(),
            d.Metin("MusteriEkrani.Kampanya"),
            (int)Math.Clamp(d.Sayi("MusteriEkrani.SlaytSaniye"), 2, 120))
        { QrAdresi = d.Metin("MusteriEkrani.QrAdresi").Trim(), QrEtiketi = d.Metin("MusteriEkrani.QrEtiketi").Trim() };

    /// <summary>Slayt klasöründeki resimler — alfabetik, her çalıştırmada aynı sıra.</summary>
    public static IReadOnlyList<string> SlaytResimleri(string klasor)
    {
        // A missing or empty path gives an empty list rather than an exception, so the slideshow
        // can show nothing.
        if (!Directory.Exists(klasor))
            return [];
        // Only these extensions are kept; the comparison is against the lower-cased extension, so
        // ".JPG" also matches.
        string[] uzantilar = [".png", ".jpg", ".jpeg", ".bmp", ".gif"];
        // The sort ignores case, so "b.png" and "A.png" come out as A, b on every run regardless
        // of the file system's enumeration order.
        return [.. Directory.EnumerateFiles(klasor).Where(f => uzantilar.Contains(Path.GetExtension(f).ToLowerInvariant()))
            .OrderBy(f => f, StringComparer.OrdinalIgnoreCase)];
    }
}
