/*
 * Generates and checks manual activation codes of the form BB-XXXX-XXXX-XXXX. The 12 characters
 * after the prefix are 11 random characters plus one check character, all drawn from a
 * 30-character alphabet. Uret and Normallestir both compute that check character with
 * KontrolKarakteri. Govde, Ayni and GecerliMi all go through Normallestir, so they accept and
 * reject exactly the same inputs.
 */
using System.Security.Cryptography;
using System.Text;

namespace VelnoZo.Ortak;

/// <summary>
/// Manuel aktivasyon kodu: rastgele gövde ve sonunda bir kontrol karakteri.
/// </summary>
public static class AktivasyonKodu
{
    public const string OnEk = "BB";
    private const int GovdeUzunlugu = 11;
    /// <summary>
    /// The length of this alphabet, 30, is the modulus for the check character.
    /// </summary>
    private static readonly char[] Karakterler =
        "23456789ABCDEFGHJKMNPQRSTVWXYZ".ToCharArray();

    public static string Uret()
    {
        Span<char> govde = stackalloc char[GovdeUzunlugu];
        for (var i = 0; i < GovdeUzunlugu; i++)
        {
            govde[i] = Karakterler[RandomNumberGenerator.GetInt32(Karakterler.Length)];
        }

        // The check character is computed from the 11 random characters, which gives the 12
        // characters that the return line slices into three groups of four.
        var hamacda = new string(govde) + KontrolKarakteri(govde);
        return $"{OnEk}-{hamacda[..4]}-{hamacda[4..8]}-{hamacda[8..12]}";
    }

    public static string? Normallestir(string? kod)
    {
        if (string.IsNullOrWhiteSpace(kod))
        {
            return null;
        }

        var parcalar = new StringBuilder();
        // Input is upper-cased, and every separator or space is dropped, so "bb 2345-..." is
        // treated the same as "BB-2345-...".
        var buyuk = kod.ToUpperInvariant();
        foreach (var karakter in buyuk)
        {
            if (char.IsLetterOrDigit(karakter))
            {
                parcalar.Append(karakter);
            }
        }

        var temiz = parcalar.ToString();
        // The prefix is stripped only when the cleaned length is exactly 14. A bare 12-character
        // body that happens to start with "BB" is kept whole.
        if (temiz.Length == OnEk.Length + GovdeUzunlugu + 1 && temiz.StartsWith(OnEk, StringComparison.Ordinal))
        {
            temiz = temiz[OnEk.Length..];
        }

        // A code fails, and null is returned, if it is not 12 characters long, if any character is
        // outside the alphabet, or if the last character does not match the check computed from
        // the first 11.
        if (temiz.Length != 12
            || temiz.Any(c => Array.IndexOf(Karakterler, c) < 0)
            || temiz[^1] != KontrolKarakteri(temiz.AsSpan(0, GovdeUzunlugu)))
        {
            return null;
        }

        return $"{OnEk}-{temiz[..4]}-{temiz[4..8]}-{temiz[8..12]}";
    }

    public static string? Govde(string? kod)
    {
        var temiz = Normallestir(kod);
        // The text before the first dash, the prefix, is dropped, and the remaining dashes are
        // removed, which leaves the 12-character body.
        return temiz is null
            ? null
            : temiz[(temiz.IndexOf('-') + 1)..].Replace("-", string.Empty);
    }

    public static bool Ayni(string? a, string? b)
    {
        var ga = Govde(a);
        // Two invalid codes never count as equal, because a null body returns false.
        return ga is not null && ga == Govde(b);
    }

    public static bool GecerliMi(string? kod) => Normallestir(kod) is not null;

    private static char KontrolKarakteri(ReadOnlySpan<char> govde)
    {
        var toplam = 0;
        for (var i = 0; i < govde.Length; i++)
        {
            // Each position's weight is its alphabet index plus 1, multiplied by the position plus
            // 3. For example, eleven '2's give 1×3 + 1×4 + … + 1×13 = 88, and 88 % 30 = 28, which
            // selects 'Y'.
            toplam += (Array.IndexOf(Karakterler, govde[i]) + 1) * (i + 3);
        }

        return Karakterler[toplam % Karakterler.Length];
    }
}
