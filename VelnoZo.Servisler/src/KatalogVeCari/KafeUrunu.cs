using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Kafede satılan bir ürünün, ızgarada gösterildiği haliyle.
/// </summary>
public sealed record KafeUrunu(
    Guid UrunId,
    string Etiket,
    long SatisFiyati,
    string BirimKisaAd,
    bool TeraziliMi,
    byte[]? Resim,
    string? Renk,
    bool OzellikVar);
