namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Kurucu profil bilgisi. Şifre ve güvenlik kodu ASLA taşınmaz.
/// </summary>
public sealed record KurucuProfilDto(
    Guid Id,
    string AdSoyad,
    string Eposta,
    bool GuvenlikKoduTanimli,
    DateTime? SonGirisUtc,
    string SonGirisIp);
