namespace VelnoZo.Ortak.Denetim;

/// <summary>Bayrak: hangi kural, ne kanıtla.</summary>
public sealed record SupheBayragi(SupheKurali Kural, string Aciklama);

/// <summary>Şüphe eşikleri. Varsayılanlar: %30 indirim, günde 5 indirim, günde 5
/// iptal/iade, 3 kat fiyat sapması ve 5.000.000 kuruşluk tutar.</summary>
public sealed record SupheEsikleri(
    int YuksekIndirimYuzdesi = 30,
    int SikIndirimGunluk = 5,
    int YogunIptalGunluk = 5,
    int FiyatSapmaKati = 3,
    long YuksekTutarKurus = 5_000_000)
{
    /// <summary>
    /// Same values as the parameter defaults, so Varsayilan equals new SupheEsikleri().
    /// </summary>
    public static SupheEsikleri Varsayilan { get; } = new(30, 5, 5, 3, 5_000_000);
}
