namespace VelnoZo.Ortak.Platform;

/// <summary>
/// Bir platform siparişinin iç karşılığı.
///
/// Kuralların tamamı <see cref="PlatformSiparisKurallari"/> içinde yaşar.
/// </summary>
public sealed record PlatformSiparisDto(
    string Platform,
    string DisSiparisNo,
    DateTime ZamanUtc,
    string MusteriAdi,
    string Telefon,
    string Adres,
    string AdresTarifi,
    string Not,
    PlatformOdemeTuru OdemeTuru,
    PlatformTeslimatTuru Teslimat,
    long AraToplam,
    long Indirim,
    long TeslimatUcreti,
    long Toplam,
    long? Komisyon,
    IReadOnlyList<PlatformKalemDto> Kalemler)
{
    /// <summary>
    /// Siparişin kısa kodu (en çok 40 karakter).
    /// </summary>
    public string? KisaKod { get; init; }

    /// <summary>
    /// Mevcutsa bu siparişin kendisine ait hazırlık süresi (dakika).
    /// </summary>
    public int? HazirlikDakika { get; init; }
}
