/*
 * Carries a catalog snapshot stamped with a UTC time, which a till can read from a local copy:
 * campaigns, coupons, stamp cards, payment types, reasons, favorites, suppliers and goods-receipt
 * documents. The record is immutable through init-only properties, and each list defaults to an
 * empty array, so an omitted list reads as zero items instead of null.
 */
using System;
using System.Collections.Generic;

namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Kasa katalog özeti: POS'un kampanya/kupon/damga/müşteri-damga motorlarının
/// kasa cihazında yerel yedekten okunabilmesi için sunucunun yayınladığı özünü
/// taşıyan zarf.
/// </summary>
public sealed record KasaKatalogDto(DateTime ZamanUtc)
{
    /// <summary>
    /// Record equality compares these lists by reference, so two catalogs with identical contents
    /// but separate list instances are not equal.
    /// </summary>
    public IReadOnlyList<KampanyaOzetDto> Kampanyalar { get; init; } = Array.Empty<KampanyaOzetDto>();

    public IReadOnlyList<KuponOzetDto> Kuponlar { get; init; } = Array.Empty<KuponOzetDto>();

    public IReadOnlyList<DamgaKartiOzetDto> DamgaKartlari { get; init; } = Array.Empty<DamgaKartiOzetDto>();

    public IReadOnlyList<MusteriDamgaDto> MusteriDamgalari { get; init; } = Array.Empty<MusteriDamgaDto>();

    public IReadOnlyList<string> OdemeTurleri { get; init; } = Array.Empty<string>();

    public IReadOnlyList<OzelOdemeTuruDto> OzelOdemeTurleri { get; init; } = Array.Empty<OzelOdemeTuruDto>();

    public IReadOnlyList<string> IkramSebepleri { get; init; } = Array.Empty<string>();

    public IReadOnlyList<string> IptalSebepleri { get; init; } = Array.Empty<string>();

    /// <summary>
    /// With no initializer, both flags are false unless set.
    /// </summary>
    public bool SebepZorunlu { get; init; }

    public bool MarsAcik { get; init; }

    public IReadOnlyList<string> Kurslar { get; init; } = Array.Empty<string>();

    public IReadOnlyList<Guid> Favoriler { get; init; } = Array.Empty<Guid>();

    /// <summary>
    /// Each tab holds its own Guid list, separate from the flat Favoriler list.
    /// </summary>
    public IReadOnlyList<FavoriSekmesiDto> FavoriSekmeleri { get; init; } = Array.Empty<FavoriSekmesiDto>();

    public IReadOnlyList<long> StokHizliMiktarlar { get; init; } = Array.Empty<long>();

    public IReadOnlyList<TedarikciOzetDto> Tedarikciler { get; init; } = Array.Empty<TedarikciOzetDto>();

    public IReadOnlyList<MalKabulBelgesiDto> MalKabulBelgeleri { get; init; } = Array.Empty<MalKabulBelgesiDto>();
}

/// <summary>Kasa favori sekmesi (<see cref="KasaKatalogDto.FavoriSekmeleri"/>).</summary>
public sealed record FavoriSekmesiDto(string Ad, string Renk, IReadOnlyList<Guid> Urunler);
