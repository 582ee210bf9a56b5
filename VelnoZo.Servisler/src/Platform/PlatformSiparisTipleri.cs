using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Platform;

namespace VelnoZo.Servisler.Platform;

/// <summary>
/// Platform sipariş işlem sonucu: Durum = yeni durum, FisNo = satış bağı (varsa).
/// </summary>
public sealed record PlatformAsamaSonucu(
    PlatformSiparisDurumu Durum, string? FisNo, string? BildirimHatasi, string? Uyari);

/// <summary>
/// Platform bazlı mutabakat özeti: platform toplamı ile kasa toplamı karşılaştırması.
/// Net = PlatformToplami - Komisyon, Fark = PlatformToplami - KasaToplami.
/// </summary>
public sealed record PlatformMutabakatSatiri(
    string Platform,
    int Gelen, int Kabul, int Teslim, int RedIptal,
    long PlatformToplami, long KasaToplami,
    long Online, long KapidaNakit, long KapidaKart,
    long Komisyon)
{
    public string Ad => PlatformKatalogu.Ad(Platform);
    /// <summary>
    /// Komisyon is subtracted from the platform total, not the till total, so Net can differ from
    /// KasaToplami.
    /// </summary>
    public long Net => PlatformToplami - Komisyon;
    /// <summary>
    /// Positive when the platform reports more than the till recorded, negative when the till is
    /// higher; zero means the two agree. Example: PlatformToplami 12000, KasaToplami 11500 gives
    /// Fark 500.
    /// </summary>
    public long Fark => PlatformToplami - KasaToplami;
}

/// <summary>Kanal bazında fiş sayısı ve ciro raporu satırı.</summary>
public sealed record KanalRaporSatiri(string Kanal, int FisSayisi, long Ciro);

/// <summary>Platform servisi iş kuralı hatası; YetkiYok=true ise yetki yok denmiş.</summary>
public sealed class PlatformIslemException(string mesaj, bool yetkiYok = false) : Exception(mesaj)
{
    /// <summary>
    /// Callers check this flag to tell a permission denial apart from other rule failures; it
    /// defaults to false.
    /// </summary>
    public bool YetkiYok { get; } = yetkiYok;
}
