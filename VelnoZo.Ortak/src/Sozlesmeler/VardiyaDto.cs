/*
 * Immutable record of one cash-register shift; closing time, counted cash and difference are
 * nullable.
 */
using System;

namespace VelnoZo.Ortak.Sozlesmeler;

public sealed record VardiyaDto(
    Guid Id,
    string KasaKodu,
    DateTime AcilisUtc,
    DateTime? KapanisUtc,
    long AcilisNakdi,
    long BeklenenNakit,
    long? SayilanNakit,
    long? Fark,
    long SatisToplami,
    long IadeToplami,
    int FisSayisi);
