using System.IO.Compression;
using System.Text.Json;

namespace VelnoZo.Ortak;

/// <summary>
/// Paket sürümünü, zip'i diske açmadan kökündeki <c>VelnoZo.deps.json</c> dosyasından okur.
/// </summary>
public static class PaketSurumu
{
    /// <summary>Sürümün okunduğu dosyanın adı.</summary>
    public const string DepsDosyasi = "VelnoZo.deps.json";

    /// <summary>deps.json içindeki kütüphane girdisinin öneki.</summary>
    private const string KutuphaneOneki = "VelnoZo/";

    /// <summary>deps.json içeriğinde <c>targets</c> altındaki ilk kütüphane girdisinin sürümü; bulunamazsa ya da
    /// JSON bozuksa <c>null</c>.</summary>
    public static string? DepsJsondanOku(Stream deps)
    {
        // Only JsonException is caught; any other failure while reading the stream reaches the
        // caller.
        try
        {
            using var belge = JsonDocument.Parse(deps);

            if (!belge.RootElement.TryGetProperty("targets", out var hedefler))
                return null;

            // The first matching entry in document order wins; later targets are not consulted.
            foreach (var hedef in hedefler.EnumerateObject())
                foreach (var girdi in hedef.Value.EnumerateObject())
                    if (girdi.Name.StartsWith(KutuphaneOneki, StringComparison.Ordinal))
                        return Surum.Coz(girdi.Name[KutuphaneOneki.Length..])?.ToString();
            // An entry whose suffix fails Surum.Coz also ends here as null, without trying the
            // next entry.
            return null;
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>Paket zip'inin kökündeki deps dosyasından sürüm. Deps dosyası yoksa ya da zip bozuksa
    /// <c>null</c>.</summary>
    public static string? ZiptenOku(Stream zip)
    {
        try
        {
            // leaveOpen keeps the caller's stream usable after the archive is disposed; the caller
            // still owns it.
            using var arsiv = new ZipArchive(zip, ZipArchiveMode.Read, leaveOpen: true);
            // Matching the full name means only the root copy counts; a deps file inside a
            // subfolder is ignored.
            var dosya = arsiv.Entries.FirstOrDefault(e => string.Equals(e.FullName, DepsDosyasi, StringComparison.OrdinalIgnoreCase));
            if (dosya == null)
                return null;

            using var akis = dosya.Open();
            return DepsJsondanOku(akis);
        }
        catch (InvalidDataException)
        {
            return null;
        }
    }

    /// <summary>
    /// Unlike the zip path, a malformed file still yields null, but IO errors while opening are not
    /// caught.
    /// </summary>
    public static string? KlasordenOku(string klasor)
    {
        var yol = Path.Combine(klasor, DepsDosyasi);
        if (!File.Exists(yol))
            return null;

        using var akis = File.OpenRead(yol);
        return DepsJsondanOku(akis);
    }

    /// <summary>İki sürüm de çözülebiliyor ve eşitse <c>true</c>.</summary>
    public static bool Ayni(string? a, string? b)
    {
        // Parsed comparison makes "v2.3" and "2.3.0+x" equal; two unparsable strings are never
        // equal, even if identical.
        if (Surum.Coz(a) is { } x && Surum.Coz(b) is { } y)
            return x == y;

        return false;
    }
}
