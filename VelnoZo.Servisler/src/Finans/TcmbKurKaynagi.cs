/*
 * Downloads the TCMB today.xml feed and turns the ForexSelling rate of each currency listed in
 * FinansServisi.Dovizler into a per-unit value scaled by 10000 and stored as a long. GetirAsync
 * streams and loads the document, then passes it to the static Cozumle, which can also be called
 * directly with an already loaded XDocument.
 */
using System.Net.Http;
using System.Xml.Linq;

namespace VelnoZo.Servisler.Finans;

/// <summary>
/// TCMB Today.XML kur kaynağı. Sadece <c>FinansServisi.Dovizler</c> içindeki
/// para birimlerinin kurlarını döndürür.
/// </summary>
public sealed class TcmbKurKaynagi : IKurKaynagi
{
    public const string Adres = "https://www.tcmb.gov.tr/kurlar/today.xml";

    private readonly HttpClient _http;

    public TcmbKurKaynagi(HttpClient http)
    {
        _http = http;
    }

    public string Ad => "TCMB";

    public async Task<IReadOnlyDictionary<string, long>> GetirAsync(CancellationToken ct = default)
    {
        await using var akis = await _http.GetStreamAsync(Adres, ct);
        var d = await XDocument.LoadAsync(akis, LoadOptions.None, ct);
        return Cozumle(d);
    }

    /// <summary>Today.XML → para birimi kodu (büyük harf) → 10000 li birim kuru.</summary>
    public static IReadOnlyDictionary<string, long> Cozumle(XDocument xml)
    {
        // The comparer makes key lookups ignore case, and stored keys are upper-cased.
        var sonuc = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
        foreach (var el in xml.Descendants("Currency"))
        {
            var kod = (string?)el.Attribute("CurrencyCode");
            if (kod == null ||
                !FinansServisi.Dovizler.Contains(kod, StringComparer.OrdinalIgnoreCase))
            {
                // A Currency element is skipped if it has no CurrencyCode or its code is not in
                // FinansServisi.Dovizler.
                continue;
            }

            // Unit (ör. JPY=100 → kur 100 birim içindir) → 1 birim kura indir
            var birim = int.TryParse((string?)el.Element("Unit"), out var u) && u > 0 ? u : 1;
            if (decimal.TryParse((string?)el.Element("ForexSelling"),
                    System.Globalization.NumberStyles.Number,
                    System.Globalization.CultureInfo.InvariantCulture,
                    out var satis) && satis > 0)
            {
                // For example, JPY with Unit 100 and ForexSelling 25.5 gives 25.5/100*10000 =
                // 2550. A later duplicate code overwrites the earlier one. Rates that fail to
                // parse or are not positive are left out.
                sonuc[kod.ToUpperInvariant()] =
                    (long)Math.Round(satis / birim * 10000m, MidpointRounding.AwayFromZero);
            }
        }
        return sonuc;
    }
}
