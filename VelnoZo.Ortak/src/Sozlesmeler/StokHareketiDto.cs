using System;

namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// KaynakBelgeId sits outside the positional parameters, so deconstruction omits it, yet record
/// equality still compares it.
/// </summary>
public sealed record StokHareketiDto(
    Guid Id,
    Guid UrunId,
    string Tur,
    long Miktar,
    DateTime TarihUtc,
    string Aciklama)
{
    /// <summary>
    /// Bu stokHareketi yereldeki bir satış fişinin satışından mı geliyor?
    /// Kaynak belge yoksa null.
    /// </summary>
    public Guid? KaynakBelgeId { get; init; }
}
