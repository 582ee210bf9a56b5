namespace VelnoZo.Ortak.Platform;

/// <summary>
/// Şube yönetim panelindeki platform sekmesinin okuduğu / kaydettiği nesne.
///
/// Sırlar bu nesnede düz olarak yer almaz; yalnız maskeleri (<see cref="GizliMaskeler"/>) ve
/// <see cref="GizliSurum"/> görünür.
/// </summary>
public sealed record PlatformBaglantiDto(
    string Platform,
    bool Aktif,
    bool TestModu,
    bool OtomatikKabul,
    int HazirlikDakika,
    string TabanAdres,
    IReadOnlyDictionary<string, string> AcikAlanlar,
    IReadOnlyDictionary<string, string> GizliMaskeler,
    Guid? GizliSurum,
    DateTime? SonTemasUtc,
    DateTime GuncellemeUtc)
{
    /// <summary>
    /// Bounds for HazirlikDakika, 1 to 180 minutes; this record does not enforce them itself.
    /// </summary>
    public const int EnAzHazirlik = 1;

    public const int EnCokHazirlik = 180;

    /// <summary>
    /// Kept outside the positional parameters, so it stays optional and is set with an initializer.
    /// </summary>
    public string? WebhookAdresi { get; init; }
}
