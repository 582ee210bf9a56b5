namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// POST /api/senkron/gonder yanıtı.
/// </summary>
/// <param name="YeniFis">Bu istekle sunucuya düşen yeni fiş sayısı.</param>
/// <param name="GuncellenenKart">Gelen ürün+müşteri kart sayısı.</param>
/// <param name="YeniHareket">Gelen stok+cari hareket sayısı.</param>
/// <param name="SunucuZamaniUtc">Sunucu saati (UTC).</param>
public sealed record SenkronGonderYaniti(
    int YeniFis,
    int GuncellenenKart,
    int YeniHareket,
    DateTime SunucuZamaniUtc)
{
    /// <summary>Opsiyonel QR menü ayarları.</summary>
    public QrMenuAyarDto? QrMenu { get; init; }
}
