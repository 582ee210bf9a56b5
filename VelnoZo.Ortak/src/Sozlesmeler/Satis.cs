/*
 * Immutable records for a simulated purchase and for reporting a license: the request carries the
 * package code, payment method and card fields, the reply returns the order id, activation code
 * and expiry, and a license carries its status, validity window, device limit and device list.
 */
using System.Text.Json.Serialization;

namespace VelnoZo.Ortak.Sozlesmeler;

// -------- Satin alma (simulasyon) --------

/// <summary>Istemci taraf ozeti; onaylanan siparis sunucu tarafinda uretilir.</summary>
public sealed record SatinAlmaIstegi(
    string PaketKodu,
    OdemeYontemi Yontem,
    string KartSahibi,
    string KartNumarasi,
    string SonKullanma,
    string Cvc);

/// <summary>
/// OdenenKurus is a whole number of minor currency units held in a long, so 125.50 travels as
/// 12550.
/// </summary>
public sealed record SatinAlmaYaniti(
    Guid SiparisId,
    string AktivasyonKodu,
    string PaketKodu,
    long OdenenKurus,
    DateTime LisansBitisUtc);

// -------- Lisansin sektirilmemis temsili --------

public sealed record CihazDto(
    string Hwid,
    string CihazAdi,
    DateTime IlkAktivasyonUtc,
    DateTime SonGorulmeUtc,
    string UygulamaSurumu);

/// <summary>
/// Cihazlar is exposed as a read-only list, so consumers of the record cannot add or remove devices
/// through it.
/// </summary>
public sealed record LisansDto(
    Guid Id,
    string AktivasyonKodu,
    string PaketKodu,
    string PaketAdi,
    LisansDurumu Durum,
    DateTime BaslangicUtc,
    DateTime BitisUtc,
    int CihazLimiti,
    IReadOnlyList<CihazDto> Cihazlar);
