namespace VelnoZo.Ortak.Belgeler;

/// <summary>
/// Görselin içindeki belirli bir alanın vurgulu kutusu ve açıklaması.
/// </summary>
public sealed record KilavuzIsareti(string Hedef, string Ad, string Aciklama);

/// <summary>
/// Bölüme ait bir ekran görüntüsü. <see cref="Dosya"/> "wpf-" ile başlıyorsa
/// masaüstü görüntüsüdür.
/// </summary>
public sealed record KilavuzGorseli(
    string Dosya,
    string Altyazi,
    IReadOnlyList<KilavuzIsareti> Isaretler)
{
    /// <summary>
    /// Ordinal and case-sensitive, so "WPF-" or a culture-specific match never counts as a desktop
    /// image; a null Dosya throws here.
    /// </summary>
    public bool MasaustuMu => Dosya.StartsWith("wpf-", StringComparison.Ordinal);
}

/// <summary>
/// Kılavuzdaki bir başlık ve görsel topluluğu.
/// </summary>
public sealed record KilavuzBolumu(
    string Baslik,
    string Giris,
    IReadOnlyList<KilavuzGorseli> Gorseller)
{
    /// <summary>
    /// Defaults to an empty array so readers can enumerate without null checks when the initializer
    /// is omitted.
    /// </summary>
    public IReadOnlyList<string> Adimlar { get; init; } = Array.Empty<string>();

    /// <summary>
    /// Null means the section has no tip.
    /// </summary>
    public string? Ipucu { get; init; }

    public IReadOnlyList<string> Ilgili { get; init; } = Array.Empty<string>();
}

/// <summary>
/// Aynı başlığın altında duran bölüm dizisi.
/// </summary>
public sealed record KilavuzKismi(string Baslik, IReadOnlyList<KilavuzBolumu> Bolumler);
