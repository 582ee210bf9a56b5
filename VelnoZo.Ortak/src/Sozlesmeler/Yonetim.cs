/*
 * Immutable records for business details, API error replies with an optional code, and packages
 * with price, duration, device limit and features.
 */
using System;
using System.Collections.Generic;

namespace VelnoZo.Ortak.Sozlesmeler;

public sealed record IsletmeDto(Guid Id, string Ad, string? Telefon, DateTime KayitTarihiUtc);

public sealed record ApiHata(string? Kod, string Mesaj);

/// <summary>
/// The price is held as a whole-number long, not a decimal.
/// </summary>
public sealed record PaketDto(string Kod, string Ad, long UcretKurus, int SureGun, int CihazLimiti, IReadOnlyList<string> Ozellikler);
