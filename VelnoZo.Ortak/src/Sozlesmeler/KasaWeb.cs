/*
 * Defines the string constants for web command types and their processing states, and turns them
 * into Turkish display labels. Gecerli accepts a type only if it appears in Hepsi, so a new
 * constant must also be added there.
 */
namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>Web tarafından gelen komutların tür sabitleri.</summary>
public static class WebKomutTurleri
{
    public const string HizliSatis = "HizliSatis";
    public const string MasaSiparis = "MasaSiparis";
    public const string MarsVer = "MarsVer";
    public const string MasaTasi = "MasaTasi";
    public const string MasaBirlestir = "MasaBirlestir";
    public const string KalemTasi = "KalemTasi";
    public const string KalemIkram = "KalemIkram";
    public const string KalemIptal = "KalemIptal";
    public const string MasaOdeme = "MasaOdeme";
    public const string HesapKapat = "HesapKapat";
    public const string HesapIstendi = "HesapIstendi";
    public const string TakmaAd = "TakmaAd";
    public const string MasaTanimi = "MasaTanimi";

    /// <summary>
    /// Holds all thirteen type constants and is the only list Gecerli checks against.
    /// </summary>
    public static readonly IReadOnlyList<string> Hepsi = [HizliSatis, MasaSiparis, MarsVer, MasaTasi, MasaBirlestir, KalemTasi, KalemIkram, KalemIptal, MasaOdeme, HesapKapat, HesapIstendi, TakmaAd, MasaTanimi];

    /// <summary>
    /// Null gives false, and the match is case-sensitive, so "hizlisatis" is rejected.
    /// </summary>
    public static bool Gecerli(string? tur) => tur is not null && Hepsi.Contains(tur);

    /// <summary>
    /// Unknown types are shown as they are, so "Xyz" gives "Xyz" and null gives "?".
    /// </summary>
    public static string Ad(string? tur) => tur switch
    {
        HizliSatis => "Hızlı satış",
        MasaSiparis => "Sipariş",
        MarsVer => "Marş",
        MasaTasi => "Masa taşıma",
        MasaBirlestir => "Masa birleştirme",
        KalemTasi => "Ürün taşıma",
        KalemIkram => "İkram",
        KalemIptal => "İptal",
        MasaOdeme => "Ödeme",
        HesapKapat => "Hesap kapatma",
        HesapIstendi => "Hesap istendi",
        MasaTanimi => "Masa tanımı",
        TakmaAd => "Takma ad",
        _ => tur ?? "?"
    };
}

/// <summary>Web komutlarının işlenme durumu sabitleri.</summary>
public static class WebKomutDurumlari
{
    public const string Bekliyor = "Bekliyor";
    public const string Uygulandi = "Uygulandi";
    public const string Reddedildi = "Reddedildi";

    /// <summary>
    /// Any value other than the two matched states, including unknown ones, is shown as Bekliyor.
    /// </summary>
    public static string Ad(string durum) => durum switch
    {
        Uygulandi => "Uygulandı",
        Reddedildi => Reddedildi,
        _ => Bekliyor
    };
}
