namespace VelnoZo.Ortak.Platform;

/// <summary>
/// Bağlantının sırları. <see cref="ToString"/> değerleri göstermez.
/// </summary>
public sealed class PlatformGizliAlanlari
{
    /// <summary>
    /// alan anahtarı → düz değer; anahtarlar ordinal kıyaslanır.
    /// </summary>
    public Dictionary<string, string> Degerler { get; init; } = new(StringComparer.Ordinal);

    public string Platform { get; init; } = string.Empty;

    public Guid? GizliSurum { get; init; }

    /// <summary>
    /// Prints only the platform and the number of fields, e.g. "PlatformGizliAlanlari(x, 2 alan:
    /// [gizli])", never the values.
    /// </summary>
    public override string ToString() => $"PlatformGizliAlanlari({Platform}, {Degerler.Count} alan: [gizli])";
}
