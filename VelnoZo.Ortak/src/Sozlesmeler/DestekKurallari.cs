namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Destek talebi form ve sunucu doğrulama sınırları ile önceliğin ve durumun Türkçe etiketleri.
/// </summary>
public static class DestekKurallari
{
    /// <summary>Talep konusu alt sınırı.</summary>
    public const int KonuEnKisa = 3;

    /// <summary>Talep konusu üst sınırı.</summary>
    public const int KonuEnUzun = 150;

    /// <summary>Talep veya yanıt mesajı alt sınırı.</summary>
    public const int MesajEnKisa = 5;

    /// <summary>Talep veya yanıt mesajı üst sınırı.</summary>
    public const int MesajEnUzun = 4000;

    /// <summary>Ekran/bağlam açıklamasının üst sınırı.</summary>
    public const int EkranDetayiEnUzun = 1000;

    /// <summary>Gönderen adı üst sınırı.</summary>
    public const int GonderenEnUzun = 150;

    /// <summary>İletişim bilgisi (e-posta/telefon) üst sınırı.</summary>
    public const int IletisimEnUzun = 200;

    /// <summary>Saatlik en çok talep.</summary>
    public const int SaatlikTalepSiniri = 10;

    /// <summary>Saatlik en çok mesaj/yanıt.</summary>
    public const int SaatlikMesajSiniri = 30;

    /// <summary>Önceliğin Türkçe etiketi.</summary>
    public static string OncelikAdi(DestekOnceligi o) => o switch
    {
        DestekOnceligi.Dusuk => "Düşük",
        DestekOnceligi.Normal => "Normal",
        DestekOnceligi.Yuksek => "Yüksek",
        DestekOnceligi.Acil => "Acil",
        _ => o.ToString()
    };

    /// <summary>Durumun Türkçe etiketi.</summary>
    public static string DurumAdi(DestekDurumu d) => d switch
    {
        DestekDurumu.Acik => "Açık",
        DestekDurumu.Yanitlandi => "Yanıtlandı",
        DestekDurumu.Kapandi => "Kapandı",
        _ => d.ToString()
    };

    /// <summary>
    /// Metni temizler: satır sonu <c>\r\n</c> → <c>\n</c> normalize edilir, <c>\n</c> ve <c>\t</c> dışındaki
    /// denetim karakterleri atılır ve baş-son boşluk kırpılır. Boş veya null metin için boş dize döner.
    /// </summary>
    public static string Temizle(string metin)
    {
        // Null and empty both return an empty string, so callers never receive null.
        if (string.IsNullOrEmpty(metin))
            return string.Empty;
        // Capacity is the input length because the output can only be equal or shorter.
        var sb = new System.Text.StringBuilder(metin.Length);
        // CRLF is folded before filtering because '\r' is a control character and would be dropped
        // anyway; doing it first keeps a lone '\r' dropped too, so "a\r\nb" becomes "a\nb" and
        // "a\rb" becomes "ab".
        var birlesik = metin.Replace("\r\n", "\n");
        foreach (var ch in birlesik)
            if (ch is '\n' or '\t' || !char.IsControl(ch)) sb.Append(ch);
        // Trimming happens after filtering, so text made only of whitespace or control characters
        // ends up as an empty string, and length checks against the minimums should run on this
        // result.
        return sb.ToString().Trim();
    }
}
