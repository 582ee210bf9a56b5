using System;
using System.Linq;

namespace VelnoZo.Ortak.Fisler;

/// <summary>Parakende fişini herkese açık bağlantıyla paylaşma yanıtı: belirteç ve
/// bağlantının sona erdiği an (UTC).</summary>
public sealed record FisPaylasimYaniti(string Belirtec, DateTime BitisUtc);

/// <summary>
/// Builds public receipt links and checks the shape of their tokens; it does not check whether a
/// token exists or has expired.
/// </summary>
public static class FisPaylasimi
{
    /// <summary>Bağlantının geçerlilik süresi (gün).</summary>
    public const int GecerlilikGunu = 90;

    public const string ApiRotasi = "/api/fis/paylas";

    public static string SayfaAdresi(string webSitesi, string belirtec)
        => webSitesi.TrimEnd('/') + "/fis/" + Uri.EscapeDataString(belirtec);

    /// <summary>Belirteç BİÇİMİNİ doğrular: URL-güvenli base64 ile kodlanmış 32 bayt →
    /// tam 43 karakter (harf, rakam, '-' ve '_').</summary>
    public static bool BelirtecGecerliMi(string? b)
        => b is not null && b.Length == 43 && b.All(c => char.IsAsciiLetterOrDigit(c) || c == '-' || c == '_');
}
