/*
 * Immutable request carrying a product's QR menu settings, dietary data and staff identifiers.
 */
namespace VelnoZo.Servisler.KatalogVeCari;

public sealed record UrunQrAyariIstegi
{
    public Guid UrunId { get; init; }
    /// <summary>
    /// Defaults to true when an initializer omits it, unlike the other boolean, which defaults to
    /// false.
    /// </summary>
    public bool QrMenudeGoster { get; init; } = true;
    public string? QrAciklama { get; init; }
    public string? AlerjenEtiketleri { get; init; }
    public bool TukendiMi { get; init; }

    // Diyet/Alerjen/İçindekiler/Kalori
    public int Alerjenler { get; init; }
    public int Diyetler { get; init; }
    public string? Icindekiler { get; init; }
    /// <summary>
    /// Nullable, so a missing calorie value stays distinct from zero.
    /// </summary>
    public int? Kalori { get; init; }

    public Guid PersonelId { get; init; }
    public Guid? OnaylayanPersonelId { get; init; }
}
