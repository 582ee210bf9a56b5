using System;
using System.Collections.Generic;

namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Masa komutu govdesi: masa no + kalem/odeme. Adisyon sunucuda acilir.
/// </summary>
public sealed record WebMasaKomutuDto(
    int MasaNo,
    Guid? AdisyonId)
{
    /// <summary>
    /// Defaults to an empty list, so a body that omits the items still reads as zero items rather
    /// than null.
    /// </summary>
    public IReadOnlyList<GarsonKalemiDto> Kalemler { get; init; } = Array.Empty<GarsonKalemiDto>();

    public string? Kurs { get; init; }

    /// <summary>
    /// Baska masaya aktar/birlestir icin hedef masa no.
    /// </summary>
    public int? HedefMasaNo { get; init; }

    /// <summary>
    /// Iptal / ikram / esitle islemlerinin uygulanacagi kalem miktarlari.
    /// </summary>
    public IReadOnlyList<WebKalemMiktariDto> SecilenKalemler { get; init; } = Array.Empty<WebKalemMiktariDto>();

    /// <summary>
    /// Iptal / ikram icin serbest neden metni.
    /// </summary>
    public string? Sebep { get; init; }

    /// <summary>
    /// Odeme dagilimi.
    /// </summary>
    public WebOdemeDto? Odeme { get; init; }

    /// <summary>
    /// Girilen kupon kodu.
    /// </summary>
    public string? KuponKodu { get; init; }

    /// <summary>
    /// Nullable, so an omitted value stays null rather than becoming an all-zero Guid.
    /// </summary>
    public Guid? DamgaKartiId { get; init; }

    public Guid? MusteriId { get; init; }

    public bool Istendi { get; init; }

    /// <summary>
    /// Adisyonun takma adi.
    /// </summary>
    public string? TakmaAd { get; init; }

    /// <summary>
    /// Nullable, so an omitted value is null and distinct from zero.
    /// </summary>
    public int? EsitBolum { get; init; }
}

/// <summary>
/// Secilen kalem ve miktari.
/// </summary>
public sealed record WebKalemMiktariDto(
    Guid KalemId,
    long Miktar);
