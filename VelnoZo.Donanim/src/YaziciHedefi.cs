/*
 * Classifies a printer target string as a serial port, an IPv4 address with an optional port, or
 * else a Windows queue name. It returns a copy of the base options with the matching connection
 * type and fields set, and returns the base unchanged for null or blank input.
 */
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace VelnoZo.Donanim;

/// <summary>
/// Yazıcı hedef dizgisini (Windows kuyruk adı, <c>192.168.1.87</c>, <c>192.168.1.87:9100</c> veya
/// <c>COM3</c>) çözümler; boş dizgide taban ayarları olduğu gibi döndürür.
/// </summary>
public static partial class YaziciHedefi
{
    [GeneratedRegex("^COM\\d{1,3}$", RegexOptions.IgnoreCase)]
    private static partial Regex ComDeseni();

    public static YaziciSecenekleri Coz(string? hedef, YaziciSecenekleri taban)
    {
        ArgumentNullException.ThrowIfNull(taban);
        var h = (hedef ?? string.Empty).Trim();
        if (h.Length == 0)
            return taban;

        // Matches COM1 to COM999 in any letter case and stores the name upper-cased.
        if (ComDeseni().IsMatch(h))
            return taban with { Tur = YaziciBaglantiTuru.SeriPort, SeriPortAdi = h.ToUpperInvariant() };

        string adres = h;
        int port = 9100;
        var sonIkiNokta = h.LastIndexOf(':');
        // NumberStyles.None rejects signs and spaces. A colon at position 0, or a port outside 1
        // to 65535, leaves the whole string as the address with port 9100.
        if (sonIkiNokta > 0 && int.TryParse(h[(sonIkiNokta + 1)..], NumberStyles.None, CultureInfo.InvariantCulture, out var p)
            && p is > 0 and < 65536)
        {
            adres = h[..sonIkiNokta];
            port = p;
        }

        // The three-dot check stops short forms such as "10.1", which IPAddress accepts, from
        // counting as addresses.
        if (IPAddress.TryParse(adres, out var ip) && ip.AddressFamily == AddressFamily.InterNetwork
            && adres.Count(c => c == '.') == 3)
        {
            return taban with { Tur = YaziciBaglantiTuru.Ag, Adres = adres, Port = port };
        }

        // Anything else, including a name with a port suffix like "Kasa:5", becomes the Windows
        // queue name exactly as trimmed.
        return taban with { Tur = YaziciBaglantiTuru.Windows, YaziciAdi = h };
    }
}
