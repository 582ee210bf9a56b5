using VelnoZo.Ortak.Sozlesmeler;

namespace VelnoZo.Ortak;

/// <summary>
/// Bir lisans mührünün doğrulanma sonucu.
/// </summary>
public sealed record MuhurDogrulamaSonucu(MuhurSorunu Sorun, LisansMuhurIcerigi? Icerik)
{
    /// <summary>Sorun <see cref="MuhurSorunu.Yok"/> ise mühür geçerlidir.</summary>
    public bool Gecerli => Sorun == MuhurSorunu.Yok;
}
