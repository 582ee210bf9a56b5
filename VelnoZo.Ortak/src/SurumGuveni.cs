namespace VelnoZo.Ortak;

/// <summary>
/// Sürüm imzalarının doğrulanmasında güvenilen açık anahtarlar.
/// </summary>
public static class SurumGuveni
{
    /// <summary>
    /// Güvenilen açık anahtarlar.
    /// </summary>
    public static readonly IReadOnlyList<string> GuvenilenAcikAnahtarlar = [];

    /// <summary>Güvenilen anahtar yoksa <c>null</c>.</summary>
    public static AnahtarHalkasi? Halka { get; } = GuvenilenAcikAnahtarlar.Count == 0
        ? null
        : new AnahtarHalkasi(GuvenilenAcikAnahtarlar);
}
