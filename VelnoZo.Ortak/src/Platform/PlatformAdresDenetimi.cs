using System.Net;

namespace VelnoZo.Ortak.Platform;

/// <summary>
/// Taban adres sınamasının tek yeri; ayar ekranı ile çekirdek aynı kuralı kullanır.
/// </summary>
public static class PlatformAdresDenetimi
{
    /// <summary>Taban adresin en fazla uzunluğu.</summary>
    public const int EnUzunAdres = 300;

    /// <summary>
    /// Taban adresi sınar; geçerliyse <c>null</c>, değilse sebebini anlatan mesaj döner.
    /// Boş adres geçersiz sayılır.
    /// </summary>
    public static string? Dogrula(PlatformTanimi tanim, string? adres)
    {
        ArgumentNullException.ThrowIfNull(tanim);
        var ad = adres?.Trim();
        if (string.IsNullOrEmpty(ad)) return "Taban adres boş.";
        if (ad.Length > EnUzunAdres) return "Taban adres çok uzun.";

        // İzinli alan adı tanımlanmamış platformlar taban adres kullanmaz.
        if (tanim.IzinliAlanAdlari.Count == 0)
        return tanim.Ad + " taban adres kullanmaz.";

        // Taban adres her zaman https:// ile başlamalı.
        if (!Uri.TryCreate(ad, UriKind.Absolute, out var uri)
            || uri.Scheme != Uri.UriSchemeHttps) return "Taban adres https:// ile başlamalı.";

        // Kullanıcı bilgisi, sorgu ya da # parçası olan adres kabul edilmez.
        if (!string.IsNullOrEmpty(uri.UserInfo) || !string.IsNullOrEmpty(uri.Query) || !string.IsNullOrEmpty(uri.Fragment))
            return "Taban adreste kullanıcı bilgisi, sorgu ya da # parçası olamaz.";

        // Varsayılan porttan başka bir port kabul edilmez.
        if (!uri.IsDefaultPort)
        return "Taban adres yalnız varsayılan https bağlantı noktasını (443) kullanabilir.";

        // IDN alan adları IdnHost ile ASCII (punycode) biçimde sınanır.
        var host = uri.IdnHost.ToLowerInvariant();
        // A bracketed IPv6 host or a dotted IPv4 host fails here, so no numeric address reaches
        // the name checks or the allow-list below.
        if (uri.HostNameType != UriHostNameType.Dns || IPAddress.TryParse(host.Trim('[', ']'), out _))
            return "Taban adres IP adresi olamaz; platformun alan adı girilmeli.";

        // A single-label name such as "intranet", or a trailing dot that makes the name absolute,
        // could resolve to a local machine, so a dot inside the name is required.
        if (host == "localhost" || host.EndsWith(".localhost", StringComparison.Ordinal) || !host.Contains('.', StringComparison.Ordinal) || host.EndsWith('.'))
            return "Taban adres yerel bir ad olamaz; platformun alan adı girilmeli.";

        if (!IzinliAlanMi(tanim, host))
            return $"Taban adres {tanim.Ad} alan adlarından biri olmalı ({string.Join(", ", tanim.IzinliAlanAdlari)}).";

        return null;
    }

    /// <summary><see cref="Dogrula"/> hata döndürmediyse <c>true</c>.</summary>
    public static bool GecerliMi(PlatformTanimi tanim, string? adres) => Dogrula(tanim, adres) is null;

    /// <summary>Adres, izin verilmiş bir alan adıdır (alt alan adları girer).</summary>
    public static bool IzinliAlanMi(PlatformTanimi tanim, string host)
    {
        // The trailing dot is dropped so "example.com." matches the entry "example.com". The "."
        // prefix in the suffix test stops "evilexample.com" from passing as a subdomain of
        // "example.com".
        var h = host.Trim().TrimEnd('.').ToLowerInvariant();
        return tanim.IzinliAlanAdlari.Any(alan => h == alan || h.EndsWith("." + alan, StringComparison.Ordinal));
    }

    /// <summary>
    /// Boş taban adreste platformun varsayılan adresini, değilse girilen adresi sondaki eğik çizgiler
    /// atılmış olarak döner. Doğrulama yapmaz.
    /// </summary>
    public static string? EtkinTaban(PlatformTanimi tanim, string? taban)
    {
        ArgumentNullException.ThrowIfNull(tanim);
        // A blank or whitespace-only entry falls back to the platform default, and only an entry
        // that is not blank is trimmed.
        var ad = string.IsNullOrWhiteSpace(taban) ? tanim.TabanAdres : taban.Trim();
        ad = ad?.TrimEnd('/');
        // An address made only of slashes, or an empty default, becomes null rather than an empty
        // string.
        return string.IsNullOrEmpty(ad) ? null : ad;
    }

    /// <summary>
    /// İki taban adresin etkin halleri (büyük/küçük harf ayrımı gözetmeden) farklıysa <c>true</c>.
    /// </summary>
    public static bool TabanDegisti(PlatformTanimi tanim, string? eski, string? yeni) =>
        !string.Equals(EtkinTaban(tanim, eski), EtkinTaban(tanim, yeni), StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Adres yerel, özel, ayrılmış ya da çok noktaya yayın aralığındaysa <c>true</c>; bilinmeyen
    /// adres ailesi de özel sayılır.
    /// </summary>
    public static bool OzelAdresMi(IPAddress ip)
    {
        ArgumentNullException.ThrowIfNull(ip);
        // IPv4 eşlemeli IPv6 adresleri IPv4 olarak sınanır.
        if (ip.IsIPv4MappedToIPv6)
            ip = ip.MapToIPv4();
        if (IPAddress.IsLoopback(ip))
            return true;
        if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
        {
            var b = ip.GetAddressBytes();
            // Checks the first octet and then the following ones, e.g. 100.64–127 is shared
            // address space, 169.254 is link-local, 172.16–31 and 192.168 are private, 198.18–19
            // is benchmarking, and 224 and up is multicast or reserved.
            return b[0] switch
            {
                0 or 10 or 127 => true,
                100 => b[1] is >= 64 and <= 127,
                169 => b[1] == 254,
                172 => b[1] is >= 16 and <= 31,
                192 => b[1] == 168 || (b[1] == 0 && b[2] == 0),
                198 => b[1] is 18 or 19,
                >= 224 => true,
                _ => false,
            };
        }
        if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
        {
            if (ip.Equals(IPAddress.IPv6Any) || ip.Equals(IPAddress.IPv6None))
                return true;
            if (ip.IsIPv6LinkLocal || ip.IsIPv6SiteLocal || ip.IsIPv6Multicast || ip.IsIPv6UniqueLocal)
                return true;
            // fc00::/7 is caught by masking the low bit of the first byte, so both 0xFC and 0xFD
            // give true.
            return (ip.GetAddressBytes()[0] & 0xFE) == 0xFC;
        }
        // Any other address family is treated as private, so it cannot pass as a public address.
        return true;
    }
}
