/*
 * Holds one product-search result and builds its display line, with price and stock text produced
 * through the shared formatting helpers.
 */
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.UrunArama;

/// <summary>
/// Ürün arama ekranındaki bir satır.
/// </summary>
public sealed record UrunAramaSatiri(
    Guid UrunId,
    string Ad,
    string? Barkod,
    long SatisFiyati,
    long MevcutStok,
    string BirimKisaAd,
    bool OndalikliMi)
{
    public override string ToString() => $"{Ad} · {FiyatMetni} · stok {StokMetni}";

    public string FiyatMetni => Bicim.Para(SatisFiyati);
    /// <summary>
    /// The decimal flag travels with the raw stock value so one formatter serves whole and
    /// fractional units before the unit name is appended.
    /// </summary>
    public string StokMetni => $"{Bicim.Miktar(MevcutStok, OndalikliMi)} {BirimKisaAd}";
}
