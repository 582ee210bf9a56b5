/*
 * Holds one print job's fields as an immutable record and derives Turkish display text for its
 * type, target, status and creation time.
 */
using VelnoZo.Data.Varliklar;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.Yazdirma;

/// <summary>
/// Yazdırma listesindeki tek işin arayüz için kısa özeti.
/// </summary>
public sealed record YazdirmaIsiOzeti(
    Guid Id,
    YazdirmaTuru Tur,
    string? Hedef,
    string Baslik,
    YazdirmaDurumu Durum,
    int Deneme,
    string? SonHata,
    DateTime OlusturmaZamani,
    DateTime? SonDenemeZamani,
    bool YedekKullanildi)
{
    /// <summary>
    /// Any type other than Hazirlik shows as "Fiş".
    /// </summary>
    public string TurMetni => Tur == YazdirmaTuru.Hazirlik ? "Hazırlık" : "Fiş";

    /// <summary>
    /// A null target means the main printer.
    /// </summary>
    public string HedefMetni => Hedef ?? "Ana yazıcı";

    /// <summary>
    /// Deneme 3 while pending gives "Bekliyor (3. deneme)"; unmatched statuses show "İptal".
    /// </summary>
    public string DurumMetni => Durum switch
    {
        YazdirmaDurumu.Bekliyor => $"Bekliyor ({Deneme}. deneme)",
        YazdirmaDurumu.Basarisiz => "Basılamadı",
        YazdirmaDurumu.Basildi => YedekKullanildi ? "Basıldı (yedek yazıcı)" : "Basıldı",
        _ => "İptal"
    };

    /// <summary>
    /// Converts to local time before formatting with Bicim.Tr; the year is omitted.
    /// </summary>
    public string ZamanMetni => OlusturmaZamani.ToLocalTime().ToString("dd.MM HH:mm:ss", Bicim.Tr);
}
