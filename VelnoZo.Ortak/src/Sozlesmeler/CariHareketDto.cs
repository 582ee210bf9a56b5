/*
 * Immutable record of one account movement: customer, type, amount and UTC timestamp.
 */
using System;

namespace VelnoZo.Ortak.Sozlesmeler;

public sealed record CariHareketDto(
    Guid Id,
    Guid MusteriId,
    string Tur,
    long Tutar,
    DateTime TarihUtc,
    string Aciklama);
