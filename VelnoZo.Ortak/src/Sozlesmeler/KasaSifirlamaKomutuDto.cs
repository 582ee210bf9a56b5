namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Uzaktan kasa sıfırlama için imzalı istek. Gövde
/// (<see cref="KomutId"/>/<see cref="ZamanUtc"/>/<see cref="Aciklama"/>) kurucu parametreleridir;
/// <see cref="Imza"/> ve <see cref="Kid"/> gövdeden bilerek ayrıdır.
/// </summary>
public sealed record KasaSifirlamaKomutuDto(
    Guid KomutId,
    DateTime ZamanUtc,
    string Aciklama)
{
    /// <summary>
    /// Kept outside the constructor so the signed body stays only KomutId, ZamanUtc and Aciklama;
    /// set it after construction with init.
    /// </summary>
    public string Imza { get; init; }

    /// <summary>
    /// Also outside the signed body; set it after construction with init.
    /// </summary>
    public string Kid { get; init; }
}
