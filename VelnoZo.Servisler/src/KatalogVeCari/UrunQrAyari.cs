namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// SE-06: ürünün QR menü ayarları — "QR Menüde göster", "Açıklama",
/// "Alerjen Etiketleri", "Tükendi mi" ile alerjen, diyet, içindekiler ve
/// kalori bilgileri.
/// </summary>
public sealed record UrunQrAyari(
    Guid UrunId,
    bool QrMenudeGoster,
    string? QrAciklama,
    string? AlerjenEtiketleri,
    bool TukendiMi)
{
    public int Alerjenler { get; init; }
    public int Diyetler { get; init; }
    public string? Icindekiler { get; init; }
    /// <summary>
    /// Nullable, so a missing calorie value stays distinct from zero.
    /// </summary>
    public int? Kalori { get; init; }
}
