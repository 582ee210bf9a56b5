/*
 * Immutable records nest a favourites screen: its UTC update time, its tabs, and each tab's tiles
 * with their product, label and image fields.
 */
using System;
using System.Collections.Generic;

namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>Favori ekranı — kasiyerin parmağının altında hangi ürün var.</summary>
public sealed record FavoriEkraniDto(
    DateTime GuncellemeZamaniUtc,
    IReadOnlyList<FavoriEkraniSekmeDto> Sekmeler)
{
    public string? Kullanici { get; init; }
}

public sealed record FavoriEkraniSekmeDto(
    Guid Id,
    string Ad,
    string? Renk,
    IReadOnlyList<FavoriEkraniDosemeDto> Dosemeler);

public sealed record FavoriEkraniDosemeDto(
    Guid Id,
    Guid UrunId,
    string Etiket)
{
    public bool OzelResim { get; init; }

    /// <summary>
    /// Ozet counts a tile as having an image when this equals ResimAyarla (1) or OzelResim is true.
    /// </summary>
    public int ResimIslemi { get; init; }

    public string? Resim { get; init; }
}
