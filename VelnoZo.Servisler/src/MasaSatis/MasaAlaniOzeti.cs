/*
 * Holds a table area's list row and the save request, which carries the area's fields, the saving
 * staff member and an optional approver.
 */
namespace VelnoZo.Servisler.MasaSatis;

/// <summary>Bir masa alanının (bahçe, teras) liste satırı.</summary>
public sealed record MasaAlaniOzeti(
    Guid AlanId,
    string Ad,
    int SiraNo,
    bool Aktif,
    int MasaSayisi)
{
    /// <summary>
    /// For example, Ad "Teras" with MasaSayisi 6 prints "Teras · 6 masa".
    /// </summary>
    public override string ToString() => $"{Ad} · {MasaSayisi} masa";
}

public sealed class MasaAlaniKaydetIstegi
{
    public Guid? AlanId { get; init; }

    public string Ad { get; init; } = string.Empty;

    public int SiraNo { get; init; }

    public bool Aktif { get; init; } = true;

    public Guid PersonelId { get; init; }

    public Guid? OnaylayanPersonelId { get; init; }
}
