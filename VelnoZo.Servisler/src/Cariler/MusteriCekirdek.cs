/*
 * Defines the data shapes for customer records. There are create and update requests with
 * init-only properties, and a list summary that pairs each customer with its balance and derives
 * the unused credit. A small result record reports a saved entry's id and version.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Cariler;

/// <summary>
/// Müşteri oluşturma isteği.
/// </summary>
public sealed class MusteriOlusturIstegi
{
    public Guid IstekId { get; init; }
    public string Ad { get; init; } = string.Empty;
    public string? Telefon { get; init; }
    public string? VknTckn { get; init; }
    public string? Adres { get; init; }
    public long VeresiyeLimiti { get; init; }
    public Guid PersonelId { get; init; }
    public Guid? OnaylayanPersonelId { get; init; }
}

public sealed class MusteriGuncelleIstegi
{
    public Guid IstekId { get; init; }
    public Guid MusteriId { get; init; }
    public long BeklenenSurum { get; init; }
    public string Ad { get; init; } = string.Empty;
    /// <summary>
    /// Defaults to true, so an update built without setting this property leaves the customer
    /// marked active.
    /// </summary>
    public bool Aktif { get; init; } = true;
    public string? Telefon { get; init; }
    public string? VknTckn { get; init; }
    public string? Adres { get; init; }
    public long VeresiyeLimiti { get; init; }
    public Guid PersonelId { get; init; }
    public Guid? OnaylayanPersonelId { get; init; }
}

/// <summary>Listede bakiyesiyle birlikte dönen özet.</summary>
public sealed record MusteriOzeti(
    Guid MusteriId,
    long Surum,
    string Ad,
    string? Telefon,
    string? VknTckn,
    string? Adres,
    long VeresiyeLimiti,
    long Bakiye,
    bool Aktif)
{
    /// <summary>
    /// The limit minus the balance, floored at zero: a limit of 1000 with a balance of 300 gives
    /// 700, while a balance of 1200 gives 0 rather than -200.
    /// </summary>
    public long KalanLimit => Math.Max(0, VeresiyeLimiti - Bakiye);
}

/// <summary>Cari kayıt sonucu: kaydın kimliği, sürümü ve daha önce kayıtlı olup olmadığı.</summary>
public sealed record CariKayitSonucu(Guid Id, long Surum, bool ZatenKayitliydi);
