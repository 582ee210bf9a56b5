using System;

namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>Destek talebinin önceliği.</summary>
public enum DestekOnceligi { Dusuk, Normal, Yuksek, Acil }

/// <summary>Talebin bulut taraflı durumu.</summary>
public enum DestekDurumu { Acik, Yanitlandi, Kapandi }

/// <summary>
/// İstemci → sunucu: yeni destek talebi. <c>IstekId</c> istemci tarafından üretilir.
/// </summary>
public sealed record DestekTalebiIstegi(
    Guid IstekId,
    string Konu,
    DestekOnceligi Oncelik,
    string Mesaj,
    string? EkranDetayi = null,
    string? UygulamaSurumu = null,
    string? CihazAdi = null,
    string? GonderenAdi = null,
    string? Iletisim = null);

/// <summary>
/// İstemci → sunucu: açık talebe yeni mesaj.
/// </summary>
public sealed record DestekYanitIstegi(string Mesaj, string? GonderenAdi = null);

/// <summary>
/// Sunucu → istemci: destek mesajı.
/// </summary>
public sealed record DestekMesajiDto(Guid Id, bool KurucuMu, string YazanAdi, string Mesaj, DateTime ZamanUtc);

/// <summary>
/// Sunucu → istemci: destek talebi özeti. <c>YeniYanit</c> yeni bir yanıt olup olmadığını,
/// <c>MesajSayisi</c> ise talebin toplam mesaj adedini verir.
/// </summary>
public sealed record DestekTalebiOzetiDto(
    Guid Id,
    string No,
    string Konu,
    DestekOnceligi Oncelik,
    DestekDurumu Durum,
    string? Kanal,
    DateTime OlusturmaUtc,
    DateTime SonGuncellemeUtc,
    bool YeniYanit,
    int MesajSayisi);
