/*
 * Records for a login request, with an optional security code defaulting to null, and its reply:
 * token, UTC expiry and user data.
 */
using System;

namespace VelnoZo.Ortak.Sozlesmeler;

public sealed record GirisIstegi(string Eposta, string Parola, string? GuvenlikKodu = null);

public sealed record KullaniciDto(Guid Id, string AdSoyad, string Eposta, KullaniciRolu Rol, Guid? IsletmeId, string? IsletmeAdi);

public sealed record OturumYaniti(string Token, DateTime GecerlilikUtc, KullaniciDto Kullanici);
