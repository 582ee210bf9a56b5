namespace VelnoZo.Donanim;

/// <summary>Okuyucudan gelen ham barkod metnini temizler.</summary>
public static class BarkodMetni
{
    /// <summary>
    /// Baştaki/sondaki boşlukları atar. Boş kalan ya da içinde kontrol karakteri bulunan metin
    /// reddedilir (null).
    /// </summary>
    public static string? Temizle(ReadOnlySpan<char> ham)
    {
        var metin = ham.Trim();
        if (metin.IsEmpty) return null;
        foreach (var c in metin)
            if (char.IsControl(c)) return null;
        return metin.ToString();
    }
}
