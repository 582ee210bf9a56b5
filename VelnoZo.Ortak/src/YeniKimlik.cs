using System.Security.Cryptography;

namespace VelnoZo.Ortak;

/// <summary>
/// Zaman damgalı (ilk 48 bit milisaniye) sürüm 7 Guid üretir; üretilme sırasına göre sıralanabilir.
/// </summary>
public static class YeniKimlik
{
    public static Guid V7()
        => V7(DateTimeOffset.UtcNow);

    public static Guid V7(DateTimeOffset zaman)
    {
        // All 16 bytes start random; the timestamp, version and variant bits then overwrite their
        // positions, leaving 74 random bits.
        Span<byte> b = stackalloc byte[16];
        RandomNumberGenerator.Fill(b);

        // Only the low 48 bits are stored, enough until the year 10889; dates before 1970 give
        // negative values and break the ordering.
        var ms = zaman.ToUnixTimeMilliseconds();
        b[0] = (byte)(ms >> 40);
        b[1] = (byte)(ms >> 32);
        b[2] = (byte)(ms >> 24);
        b[3] = (byte)(ms >> 16);
        b[4] = (byte)(ms >> 8);
        b[5] = (byte)ms;

        b[6] = (byte)(0x70 | (b[6] & 0x0F)); // sürüm 7
        b[8] = (byte)(0x80 | (b[8] & 0x3F)); // RFC 4122 variant

        // bigEndian keeps byte 0 most significant in the string form, so text ordering follows
        // time; ids in the same millisecond are ordered randomly.
        return new Guid(b, bigEndian: true);
    }
}
