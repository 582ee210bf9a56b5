using VelnoZo.Ortak;

namespace VelnoZo.Ortak.Platform;

/// <summary>
/// Platform bağlantısının <b>herkese açık</b> alanları ile <b>gizli</b> alanları
/// ayrı taşınır.
/// </summary>
public sealed class PlatformBaglantiYukleme
{
    /// <summary>Platform kanalının herkese açık yapılandırması.</summary>
    public required PlatformBaglantiDto Baglanti { get; init; }

    /// <summary>
    /// Bağlantının <b>gizli</b> alanları. İçerik <see cref="ToString"/>'e
    /// basılmaz, yalnız platform yazılır.
    /// </summary>
    public required PlatformGizliAlanlari Gizliler { get; init; }

    /// <summary>
    /// Only the platform is printed so the secrets in Gizliler never reach logs through this
    /// override.
    /// </summary>
    public override string ToString() => $"PlatformBaglantiYukleme({Baglanti.Platform})";
}
