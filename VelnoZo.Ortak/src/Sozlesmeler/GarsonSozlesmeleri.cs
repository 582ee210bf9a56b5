using System;
using System.Collections.Generic;

namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>Masadan gelen garson çağrısını temsil eder.</summary>
/// <param name="Id">Çağrı GUID değeridir.</param>
/// <param name="MasaNo">Çağrının kaynak masa numarasıdır.</param>
/// <param name="MasaAdi">Masa adı.</param>
/// <param name="Tur">Çağrının istek türüdür.</param>
/// <param name="ZamanUtc">İsteğin UTC zaman damgasıdır.</param>
public sealed record MasaCagrisiDto(
    Guid Id,
    int MasaNo,
    string MasaAdi,
    string Tur,
    DateTime ZamanUtc
);

/// <summary>Garson siparişindeki tek bir kalemi temsil eder.</summary>
/// <param name="KalemId">Sipariş kalemi benzersiz kimliğidir.</param>
/// <param name="UrunId">Katalog Ürün ID'sidir.</param>
/// <param name="UrunAdi">Ürün adı.</param>
/// <param name="Miktar">Adet sayısıdır.</param>
/// <param name="Not">Kaleme ait opsiyonel not.</param>
public sealed record GarsonKalemiDto(
    Guid KalemId,
    Guid UrunId,
    string UrunAdi,
    long Miktar,
    string Not
)
{
    /// <summary>Varyant özellik GUID'leri.</summary>
    public IReadOnlyList<Guid> OzellikIdleri { get; init; } = Array.Empty<Guid>();

    /// <summary>Varyant özellik adları.</summary>
    public IReadOnlyList<string> OzellikAdlari { get; init; } = Array.Empty<string>();
}

/// <summary>Garsonun aldığı sipariş isteğini temsil eder.</summary>
/// <param name="Id">Sipariş GUID değeridir.</param>
/// <param name="MasaNo">Siparişin kaynak masa numarasıdır.</param>
/// <param name="GarsonAdi">Siparişi alan garsonun adı.</param>
/// <param name="Not">Siparişe genel not.</param>
/// <param name="Kalemler">Sipariş kalemleri listesi.</param>
/// <param name="ZamanUtc">İsteğin UTC zaman damgasıdır.</param>
public sealed record GarsonSiparisiDto(
    Guid Id,
    int MasaNo,
    string GarsonAdi,
    string Not,
    IReadOnlyList<GarsonKalemiDto> Kalemler,
    DateTime ZamanUtc
)
{
    /// <summary>Siparişi alan Garsonun Kesin Kimliği (ID).</summary>
    public Guid? GarsonId { get; init; }
}

/// <summary>Garsonun masada aldığı ödeme sözleşmesi.</summary>
/// <param name="Id">Ödeme GUID değeridir.</param>
/// <param name="MasaNo">Ödemenin alındığı masa numarasıdır.</param>
/// <param name="AdisyonId">Bağlı adisyon GUID'i (varsa).</param>
/// <param name="Tutar">Ödeme tutarı.</param>
/// <param name="Tur">Ödeme türü.</param>
/// <param name="GarsonAdi">Ödemeyi alan garson.</param>
/// <param name="ZamanUtc">Ödemenin UTC zaman damgası.</param>
public sealed record GarsonOdemesiDto(
    Guid Id,
    int MasaNo,
    Guid? AdisyonId,
    long Tutar,
    string Tur,
    string GarsonAdi,
    DateTime ZamanUtc
)
{
    /// <summary>Ödemeyi alan Garsonun Kesin Kimliği (ID).</summary>
    public Guid? GarsonId { get; init; }
}
