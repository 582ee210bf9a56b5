namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Yönetici hesabı. Şifre hash'i ASLA DTO'ya konmaz.
/// </summary>
public sealed record YoneticiDto(
    Guid Id,
    string AdSoyad,
    string Eposta,
    DateTime KayitTarihiUtc,
    DateTime? SonGirisUtc);
