using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>Cihaz lisans doğrulama isteği.</summary>
public sealed record LisansDogrulamaIstegi(
    string Eposta,
    string Parola,
    string AktivasyonKodu,
    string Hwid,
    string CihazAdi,
    string UygulamaSurumu,
    string? KasaKodu = null);

/// <summary>Check-in isteği.</summary>
public sealed record LisansKontrolIstegi(
    string CihazAnahtari,
    string Hwid,
    string UygulamaSurumu,
    IReadOnlyList<DonanimBilgisiDto>? Donanim = null,
    string? KasaKodu = null);

/// <summary>Donanım bilgisi DTO.</summary>
public sealed record DonanimBilgisiDto(string Tur, string Ad, string Detay);

/// <summary>
/// Lisans doğrulama isteğine verilen yanıt.
/// </summary>
public sealed record LisansDogrulamaYaniti(
    bool Basarili,
    LisansMuhuru? Muhur,
    LisansHataKodu? HataKodu,
    string? Hata,
    string? KasaKodu = null);

/// <summary>İmzalanmış lisans zarfı.</summary>
public sealed record LisansMuhuru(string Icerik, string Imza, string? Kid = null);
