/*
 * Describes legal documents as records and renders them as plain text. DuzMetin writes the
 * uppercase title and a version and effective-date line, then the summary and each section,
 * filling placeholders in the summary and every paragraph through YasalMetinler.Doldur with a
 * YasalKimlik.
 */
namespace VelnoZo.Ortak.Yasal;

/// <summary>Belgelerdeki yer tutucuları dolduran kimlik bilgileri.</summary>
public sealed record YasalKimlik(
    string Unvan, string Adres, string Eposta, string MersisNo,
    string KepAdresi, string Site, string SunucuKonumu)
{
    /// <summary>
    /// Its bracketed values make EksikMi true. Only Unvan, Adres, Eposta and MersisNo are checked,
    /// so the KEP address, site and server location may keep their defaults.
    /// </summary>
    public static YasalKimlik Varsayilan { get; } = new(
        "[Ticari unvan]", "[Açık adres]", "[kvkk e-posta adresi]", "[MERSİS no]",
        "[KEP adresi]", "velnozo.example", "Türkiye");

    /// <summary>Unvan, adres, e-posta ya da MERSİS no boşsa veya yer tutucuysa <c>true</c>.</summary>
    public bool EksikMi => new[] { Unvan, Adres, Eposta, MersisNo }
        .Any(d => string.IsNullOrWhiteSpace(d) || d.StartsWith('['));
}

public sealed record YasalBolum(string Baslik, IReadOnlyList<string> Paragraflar);

public sealed record YasalBelge(
    string Kod, string Baslik, string Surum, string YururlukTarihi,
    string Ozet, IReadOnlyList<YasalBolum> Bolumler)
{
    public string DuzMetin(YasalKimlik kimlik)
    {
        var s = new System.Text.StringBuilder();
        s.AppendLine(Baslik.ToUpperInvariant());
        s.AppendLine($"Sürüm {Surum} — Yürürlük: {YururlukTarihi}");
        s.AppendLine();
        s.AppendLine(YasalMetinler.Doldur(Ozet, kimlik));

        // Section titles are written as they are and only paragraphs are filled; a blank line
        // precedes each section.
        foreach (var b in Bolumler)
        {
            s.AppendLine();
            s.AppendLine(b.Baslik);
            foreach (var p in b.Paragraflar)
                s.AppendLine(YasalMetinler.Doldur(p, kimlik));
        }

        return s.ToString();
    }
}
