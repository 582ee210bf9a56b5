/*
 * Defines an immutable positional record holding one shift summary: identifiers, register code and
 * name, status, staff, open and close times, and cash amounts.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Raporlar;

/// <summary>
/// Record equality compares all thirteen values; the nullable staff, close-time and cash members
/// may hold null.
/// </summary>
public sealed record VardiyaOzeti(
    Guid VardiyaId, Guid KasaId, string KasaKodu, string KasaAdi, VardiyaDurumu Durum,
    string AcanPersonel, string? KapatanPersonel, DateTime AcilisZamani, DateTime? KapanisZamani,
    long AcilisNakdi, long BeklenenNakit, long? SayilanNakit, long? Fark);
