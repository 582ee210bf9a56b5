/*
 * Defines the data shapes for supplier records. There are create and update requests, a list
 * summary carrying each supplier's balance, and a payment request naming a payment type, an amount
 * and an optional register id. All properties are init-only, so each object's values are fixed
 * once its initializer finishes.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Cariler;

public sealed class TedarikciOlusturIstegi
{
    public Guid IstekId { get; init; }
    public string Ad { get; init; } = string.Empty;
    public string? YetkiliKisi { get; init; }
    public string? Telefon { get; init; }
    public string? Eposta { get; init; }
    public string? VergiDairesi { get; init; }
    public string? VergiNo { get; init; }
    public string? Adres { get; init; }
    public Guid PersonelId { get; init; }
    public Guid? OnaylayanPersonelId { get; init; }
}

public sealed class TedarikciGuncelleIstegi
{
    public Guid IstekId { get; init; }
    public Guid TedarikciId { get; init; }
    public long BeklenenSurum { get; init; }
    public string Ad { get; init; } = string.Empty;
    public string? YetkiliKisi { get; init; }
    public string? Telefon { get; init; }
    public string? Eposta { get; init; }
    public string? VergiDairesi { get; init; }
    public string? VergiNo { get; init; }
    public string? Adres { get; init; }
    /// <summary>
    /// Defaults to true, so an update that omits this property keeps the supplier marked active.
    /// </summary>
    public bool Aktif { get; init; } = true;
    public Guid PersonelId { get; init; }
    public Guid? OnaylayanPersonelId { get; init; }
}

/// <summary>Listede bakiyesiyle birlikte dönen özet.</summary>
public sealed record TedarikciOzeti(
    Guid TedarikciId,
    long Surum,
    string Ad,
    string? YetkiliKisi,
    string? Telefon,
    string? Eposta,
    string? VergiDairesi,
    string? VergiNo,
    string? Adres,
    bool Aktif,
    long Bakiye)
{
    /// <summary>
    /// Returning only the name means formatting a summary through ToString or string interpolation
    /// shows just the supplier's name.
    /// </summary>
    public override string ToString() => Ad;
}

public sealed class TedarikciOdemeIstegi
{
    public Guid IstekId { get; init; }
    public Guid TedarikciId { get; init; }
    public OdemeTuru Tur { get; init; }
    /// <summary>
    /// Held as a long integer, so amounts here carry no fractional part.
    /// </summary>
    public long Tutar { get; init; }
    /// <summary>
    /// Nullable, so a payment can be built without naming any register.
    /// </summary>
    public Guid? KasaId { get; init; }
    public string? Aciklama { get; init; }
    public Guid PersonelId { get; init; }
    public Guid? OnaylayanPersonelId { get; init; }
}
