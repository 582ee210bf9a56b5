using PdfSharpCore.Fonts;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// PdfSharp için yazı tipi seçicisi. Normal, kalın, italik ve kalın-italik
/// stiller için Arial, DejaVu Sans veya Liberation Sans dosyalarını sistem
/// yazı tipi klasörlerinden okur.
/// </summary>
public sealed class PdfYaziTipleri : IFontResolver
{
    private static bool _kayitli;
    private static readonly object Kilit = new();

    /// <summary>Yalnızca PDF üretimi olan her giriş noktasında, bir defa çağrılır.</summary>
    public static void Kaydet()
    {
        // The lock makes concurrent first calls register at most one resolver.
        lock (Kilit)
        {
            // A resolver already set elsewhere is kept, not replaced; PdfSharpCore's own default,
            // which it always supplies, is replaced. The flag still goes true so later calls
            // return early.
            if (_kayitli || GlobalFontSettings.FontResolver is not (null or PdfSharpCore.Utils.FontResolver))
            {
                _kayitli = true;
                return;
            }

            GlobalFontSettings.FontResolver = new PdfYaziTipleri();
            _kayitli = true;
        }
    }

    public string DefaultFontName => "Arial";

    /// <summary>
    /// The family name is ignored, and every family maps to one of four faces, e.g. bold and italic
    /// give "BB-BI".
    /// </summary>
    public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic) =>
        new(bold ? (italic ? "BB-BI" : "BB-B") : (italic ? "BB-I" : "BB-N"));

    public byte[] GetFont(string faceName)
    {
        // Removing the prefix leaves the dictionary key, e.g. "BB-BI" becomes "BI". An unknown key
        // falls back to the regular list.
        var stil = faceName.Replace("BB-", string.Empty);
        var adaylar = Dosyalar.GetValueOrDefault(stil, Dosyalar["N"]);

        // Files are the outer loop, so Arial in any folder wins over DejaVu, and DejaVu over
        // Liberation.
        foreach (var aday in adaylar)
        {
            foreach (var klasor in Klasorler)
            {
                var yol = System.IO.Path.Combine(klasor, aday);
                if (System.IO.File.Exists(yol))
                {
                    return System.IO.File.ReadAllBytes(yol);
                }
            }
        }

        // Thrown when no candidate file exists in any folder.
        throw new System.IO.FileNotFoundException(
            "PDF için yazı tipi bulunamadı (Arial / DejaVu Sans).");
    }

    private static readonly string[] Klasorler =
    [
        System.IO.Path.Combine(
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.Windows),
            "Fonts"),
        "/usr/share/fonts/truetype/dejavu",
        "/usr/share/fonts/truetype/liberation",
    ];

    private static readonly Dictionary<string, string[]> Dosyalar = new()
    {
        ["N"] = ["arial.ttf", "DejaVuSans.ttf", "LiberationSans-Regular.ttf"],
        ["B"] = ["arialbd.ttf", "DejaVuSans-Bold.ttf", "LiberationSans-Bold.ttf"],
        ["I"] = ["ariali.ttf", "DejaVuSans-Oblique.ttf", "LiberationSans-Italic.ttf"],
        ["BI"] = ["arialbi.ttf", "DejaVuSans-BoldOblique.ttf", "LiberationSans-BoldItalic.ttf"],
    };
}
