/*
 * Record for one help-centre article: code, title, category, audience, summary, steps and
 * keywords, plus an optional tip; ToString prints "Title (Category)".
 */
namespace VelnoZo.Ortak.Yardim;

/// <summary>Yardım merkezi makalesi.</summary>
public sealed record YardimMakalesi(
    string Kod, string Baslik, string Kategori, YardimKitlesi Kitle,
    string Ozet, IReadOnlyList<string> Adimlar, IReadOnlyList<string> AnahtarKelimeler)
{
    /// <summary>Kısa ipucu (isteğe bağlı).</summary>
    public string? Ipucu { get; init; }

    public override string ToString() => Baslik + " (" + Kategori + ")";
}
