using System;
using System.Collections.Generic;

namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Tam bir destek talebi: özet, ekran detayı, uygulama sürümü, cihaz adı ve mesajlar.
/// Ekran durumu düz metin olarak <see cref="EkranDetayi"/>'na gömülür;
/// DTO değer taşır, parse etmez.
/// </summary>
public sealed record DestekTalebiDto(
    DestekTalebiOzetiDto Ozet,
    string EkranDetayi,
    string UygulamaSurumu,
    string CihazAdi,
    IReadOnlyList<DestekMesajiDto> Mesajlar);

/// <summary>Kurucu özet satırı: hangi isletmeden, kim gönderdi ve kurucu tarafı okunmamış mı.</summary>
public sealed record KurucuDestekSatiriDto(
    DestekTalebiOzetiDto Ozet,
    Guid IsletmeId,
    string IsletmeAdi,
    string GonderenAdi,
    bool KurucuOkunmamis);

/// <summary>Talebi açan üye + lisans/cihaz iletişim bağlamı.</summary>
public sealed record DestekGonderenDto(
    Guid IsletmeId,
    string IsletmeAdi,
    string GonderenAdi,
    string Iletisim,
    string SahipAdi,
    string SahipEposta,
    string Telefon,
    string IletisimEposta,
    string AktivasyonKodu,
    string PaketKodu,
    string LisansDurumu,
    string CihazAdi,
    string Hwid,
    string UygulamaSurumu,
    string EkranDetayi);

/// <summary>Kurucu talep detayı: tam talep + gönderen iletişim bağlamı.</summary>
public sealed record KurucuDestekDetayDto(DestekTalebiDto Talep, DestekGonderenDto Gonderen);

/// <summary>Bir uygulama sürümüne ait release notu.</summary>
public sealed record SurumNotuDto(string Surum, DateTime YayinUtc, string Notlar, bool Zorunlu);
