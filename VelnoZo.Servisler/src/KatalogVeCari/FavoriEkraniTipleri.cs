/*
 * Immutable positional records that only carry data and hold no logic; their generated value
 * equality compares the list and byte-array members by reference, not by content.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;

namespace VelnoZo.Servisler.KatalogVeCari
{
    public sealed record FavoriEkraniSekmesi(
        Guid SekmeId,
        string Ad,
        string? Renk,
        int SiraNo,
        IReadOnlyList<FavoriUrun> Dosemeler);

    public sealed record FavoriDuzenSekmesi(
        Guid SekmeId,
        string Ad,
        string? Renk,
        IReadOnlyList<FavoriDuzenDosemesi> Dosemeler);

    /// <summary>
    /// Etiket may be null beside a non-null VarsayilanEtiket, and both images are optional; nothing
    /// here chooses between them.
    /// </summary>
    public sealed record FavoriDuzenDosemesi(
        Guid DosemeId,
        Guid UrunId,
        string UrunAdi,
        string KategoriAdi,
        long SatisFiyati,
        string? Etiket,
        string VarsayilanEtiket,
        bool UrunAktif,
        byte[]? OzelResim,
        byte[]? UrunResmi,
        string? KategoriRengi);

    /// <summary>
    /// KategoriId may be null while KategoriAdi is still non-null, and SatisFiyati is a
    /// whole-number long.
    /// </summary>
    public sealed record FavoriUrunSecenegi(
        Guid UrunId,
        string Ad,
        string? KisaAd,
        Guid? KategoriId,
        string KategoriAdi,
        long SatisFiyati,
        string? Barkod,
        string VarsayilanEtiket);
}
