/*
 * Shared limits, image-action codes and checks for the favourites screen, plus a content digest.
 * Ozet projects tabs and tiles into anonymous objects, serialises them as web-style JSON, and
 * returns the uppercase hex SHA-256 of the UTF-8 bytes. Image bytes and the update time are left
 * out of the digest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>Favori ekranının kuralları — makine ve bulut aynı sayıyı bilsin diye burada.</summary>
public static class FavoriEkraniKurallari
{
    public const int AzamiSekme          = 60;
    public const int AzamiDoseme         = 500;
    public const int AzamiSekmeAdi       = 40;
    public const int AzamiEtiket         = 30;
    /// <summary>
    /// 512 * 1024 = 524288 bytes.
    /// </summary>
    public const int AzamiResimBayti     = 512 * 1024;

    public const int ResimKoru    = 0;
    public const int ResimAyarla  = 1;
    public const int ResimKaldir  = 2;

    /// <summary>
    /// Accepts only '#' followed by exactly six hex digits, such as #1a2B3c; three-digit or alpha
    /// forms fail.
    /// </summary>
    private static readonly Regex RenkDeseni = new(@"^#[0-9A-Fa-f]{6}$", RegexOptions.Compiled);
    public static bool RenkGecerli(string? renk) => renk is not null && RenkDeseni.IsMatch(renk);

    public static string? ResimTuru(ReadOnlySpan<byte> veri)
    {
        // Needs at least four bytes, then matches the JPEG or PNG leading bytes; anything else
        // returns null.
        if (veri.Length > 3 && veri[0] == 0xFF && veri[1] == 0xD8 && veri[2] == 0xFF) return "image/jpeg";
        if (veri.Length > 3 && veri[0] == 0x89 && veri[1] == 0x50 && veri[2] == 0x4E && veri[3] == 0x47) return "image/png";
        return null;
    }

    /// <summary>Ekran içeriğinin özeti: JSON'un SHA-256 değeri, onaltılık.</summary>
    public static string Ozet(IReadOnlyList<FavoriEkraniSekmeDto> sekmeler)
    {
        var icerik = sekmeler.Select(s => new
        {
            s.Id,
            s.Ad,
            Renk = s.Renk?.ToUpperInvariant(),
            Dosemeler = s.Dosemeler.Select(d => new
            {
                d.Id,
                d.UrunId,
                d.Etiket,
                Resim = d.OzelResim || d.ResimIslemi == ResimAyarla,
            }),
        });
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(icerik, Json))));
    }

    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);
}
