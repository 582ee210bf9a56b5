namespace VelnoZo.Ortak.Platform;

/// <summary>
/// Gizli alanları ekrana yansıtırken uygulanan maskeleme. En az 8 karakterlik
/// değerlerde son 4 karakter gösterilir, öncesi en çok 12 noktayla örtülür;
/// daha kısa değerler yalnız 8 noktayla gösterilir.
/// </summary>
public static class GizliMaske
{
    public static string Maskele(string? deger)
    {
        if (string.IsNullOrEmpty(deger)) return string.Empty;
        if (deger.Length >= 8)
        {
            // For example, 20 characters give 12 dots plus the last 4 characters. A 10 character
            // value gives 6 dots plus 4 characters.
            var yildiz = new string('•', Math.Min(12, deger.Length - 4));
            string sondakiler = deger[^4..];
            return yildiz + sondakiler;
        }
        // Shorter values show no characters at all, so their length is not revealed.
        return new string('•', 8);
    }

    /// <summary>
    /// Any value holding the mask dot counts as masked, even a real value that happens to contain
    /// one.
    /// </summary>
    public static bool MaskeMi(string? deger)
        => !string.IsNullOrEmpty(deger) && deger.Contains('•');
}
