namespace VelnoZo.Servisler.MasaSatis;

/// <summary>
/// Masayı tek hareketle kapatma sonucu; <see cref="HesapKapatIstegi"/> karşılığı.
/// </summary>
public sealed record HesapKapatSonucu(
    Guid? SatisId,
    string? FisNo,
    long GenelToplam,
    bool ZatenKapaliydi,
    IReadOnlyList<string> Uyarilar);
