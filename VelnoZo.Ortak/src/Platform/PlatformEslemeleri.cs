/*
 * Parses raw platform JSON and hands it to the mapper for that platform, which turns it into order
 * DTOs. Bul normalises the platform code and takes the first matching mapper from Tumu. SiparisCoz
 * and ListeCoz parse with a depth cap of 32, pass the root element to that mapper, and wrap parse
 * and shape errors in PlatformEslemeHatasi.
 */
using System.Text.Json;

namespace VelnoZo.Ortak.Platform;

/// <summary>Platform tanınmadı ya da platform yükü beklenen biçimde değil.</summary>
public sealed class PlatformEslemeHatasi(string mesaj) : Exception(mesaj);

/// <summary>Platform eşleştiricilerinin listesi ve platform yüklerini çözen yardımcılar.</summary>
public static class PlatformEsleyicileri
{
    /// <summary>
    /// Bul takes the first mapper whose Platform matches, so an earlier entry wins if two entries
    /// share a code.
    /// </summary>
    public static IReadOnlyList<IPlatformEsleyici> Tumu { get; } =
    [
        new YemeksepetiEsleyici(),
        new GetirYemekEsleyici(),
        new TrendyolYemekEsleyici(),
        new GenelEsleyici("MigrosYemek", GenelSema.Migros),
        new GenelEsleyici("TiklaGelsin", GenelSema.TiklaGelsin),
        new GenelEsleyici("Fuudy", GenelSema.Fuudy),
        new KanonikEsleyici(),
    ];

    public static IPlatformEsleyici Bul(string platform) =>
        Tumu.FirstOrDefault(e => e.Platform == PlatformKodlari.Coz(platform))
            ?? throw new PlatformEslemeHatasi("Platform tanınmadı.");

    public static PlatformSiparisDto SiparisCoz(string platform, string json)
    {
        try
        {
            // Nesting deeper than 32 levels fails as a JsonException. The document is disposed on
            // return, so the mapper must finish reading the root element before then.
            using var doc = JsonDocument.Parse(json, new JsonDocumentOptions { MaxDepth = 32 });
            return Bul(platform).Siparis(doc.RootElement);
        }
        catch (JsonException)
        {
            throw new PlatformEslemeHatasi("Sipariş yükü JSON değil.");
        }
        catch (Exception ex)
            when (ex is InvalidOperationException or FormatException or OverflowException or KeyNotFoundException)
        {
            // Only these four exception types are translated; any others pass through unchanged,
            // including the unrecognised-platform error from Bul.
            throw new PlatformEslemeHatasi("Sipariş yükü beklenen biçimde değil.");
        }
    }

    public static IReadOnlyList<PlatformSiparisDto> ListeCoz(string platform, string json)
    {
        try
        {
            using var doc = JsonDocument.Parse(json, new JsonDocumentOptions { MaxDepth = 32 });
            return Bul(platform).Liste(doc.RootElement);
        }
        catch (JsonException)
        {
            throw new PlatformEslemeHatasi("Yoklama yanıtı JSON değil.");
        }
        catch (Exception ex)
            when (ex is InvalidOperationException or FormatException or OverflowException or KeyNotFoundException)
        {
            throw new PlatformEslemeHatasi("Yoklama yanıtı beklenen biçimde değil.");
        }
    }
}
