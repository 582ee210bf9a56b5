using System;
using System.Collections.Generic;

namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Bir masanın açık adisyonunun anlık (salona yayınlanan) görünümü:
/// kalemler, ödemeler ve tek bakışta kalan.
/// Tutarlar kuruş.
/// </summary>
public sealed record AcikAdisyonDto(
    Guid AdisyonId,
    DateTime AcilisUtc,
    string AcanPersonel,
    long Toplam,
    long Odenen,
    IReadOnlyList<AdisyonKalemiAnlikDto> Kalemler,
    IReadOnlyList<AdisyonOdemesiAnlikDto> Odemeler)
{
    /// <summary>
    /// Computed on every read from Toplam and Odenen, never stored. Both are in kuruş, so Toplam
    /// 12500 with Odenen 5000 gives 7500. It is negative when more has been paid than the total.
    /// </summary>
    public long Kalan => Toplam - Odenen;
}

/// <summary>
/// OdenenMiktar counts units of Miktar that are already paid. It defaults to 0 so callers built
/// before it existed still compile.
/// </summary>
public sealed record AdisyonKalemiAnlikDto(
    string UrunAdi,
    long Miktar,
    long BirimFiyat,
    long Tutar,
    bool Ikram,
    IReadOnlyList<string> Ozellikler,
    string? Not,
    string? Bolum,
    string EkleyenPersonel,
    DateTime EklenmeUtc,
    long OdenenMiktar = 0)
{
    public Guid? KalemId { get; init; }
    public string? Kurs { get; init; }
    public bool MarsBekliyor { get; init; }     // ısmarlandı (kurs) henüz "mutfağa gönder" beklemede
    public string? IkramSebebi { get; init; }   // personelin ikram gerekçesi
}

/// <summary>
/// Salon ekranına giden açık-masa görünümü.
/// </summary>
public sealed record MasaAnlikDto(int No, string Ad, string Bolum, AcikAdisyonDto Adisyon, string? Alan = null)
{
    /// <summary>
    /// Null means the bill has not been requested. Like the other UTC fields, it is converted to
    /// local time only when displayed.
    /// </summary>
    public DateTime? HesapIstendiUtc { get; init; }
    /// <summary>
    /// Garsonun masaya verdiği takma ad.
    /// </summary>
    public string? TakmaAd { get; init; }
    /// <summary>
    /// Salonun "Sonraki Rezervasyon" önizlemesi: bu masanın bir sonraki
    /// rezervasyonunun zamanı, adı ve kişi sayısı.
    /// </summary>
    public DateTime? RezervasyonUtc { get; init; }
    public string? RezervasyonAdi { get; init; }
    public int? RezervasyonKisi { get; init; }
}
