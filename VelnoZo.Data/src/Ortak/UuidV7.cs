using System.Security.Cryptography;

namespace VelnoZo.Data.Ortak;

/// <summary>
/// RFC 9562 UUID v7: 48 bit Unix milisaniye zaman damgası + 4 bit sürüm (7) +
/// 12 bit tekillik sayacı + 62 bit rastgele alan. Zaman damgası ilk 6 baytta
/// big-endian verildiği için üretilen değerlerin sırası üretim zamanı sırasıyla uyuşur.
/// </summary>
/// <remarks>
/// Aynı milisaniye içinde sayaç bir artırılır; 12 bit sayaç dolunca zaman damgası
/// bir milisaniye ileri alınır.
/// </remarks>
public static class UuidV7
{
    /// <summary>
    /// This lock guards the last timestamp and counter together, so concurrent calls never share a
    /// time-and-counter pair.
    /// </summary>
    private static readonly object Kilit = new();

    private static long _sonZamanMs;
    private static int _sayac;

    public static Guid Yeni() => Yeni(DateTimeOffset.UtcNow);

    public static Guid Yeni(DateTimeOffset zaman)
    {
        long ms = zaman.ToUnixTimeMilliseconds();
        int sayac;
        lock (Kilit)
        {
            if (ms > _sonZamanMs)
            {
                _sonZamanMs = ms;
                // A new millisecond starts the counter at a random value below 0x800. This leaves
                // at least 2048 steps before the 0xFFF limit.
                _sayac = RandomNumberGenerator.GetInt32(0, 0x800);
            }
            else
            {
                // If the clock equals or falls behind the last value, the last timestamp is
                // reused, so ids keep increasing.
                ms = _sonZamanMs;
                _sayac++;
                if (_sayac > 0xFFF)
                {
                    // When the counter passes 12 bits, the next millisecond is borrowed. The
                    // embedded time can then run ahead of the real clock.
                    _sonZamanMs++;
                    ms = _sonZamanMs;
                    _sayac = 0;
                }
            }
            sayac = _sayac;
        }

        Span<byte> ham = stackalloc byte[16];
        RandomNumberGenerator.Fill(ham);
        ham[0] = (byte)(ms >> 40);
        ham[1] = (byte)(ms >> 32);
        ham[2] = (byte)(ms >> 24);
        ham[3] = (byte)(ms >> 16);
        ham[4] = (byte)(ms >> 8);
        ham[5] = (byte)ms;
        // The high nibble 7 marks the version. The low nibble holds counter bits 8 to 11, and
        // ham[7] holds bits 0 to 7.
        ham[6] = (byte)(0x70 | ((sayac >> 8) & 0x0F));
        ham[7] = (byte)sayac;
        // The top two bits 10 mark the RFC variant. The remaining bits keep their random values.
        ham[8] = (byte)((ham[8] & 0x3F) | 0x80);
        // bigEndian keeps the bytes in the order written, so the timestamp bytes lead and ordering
        // follows time.
        return new Guid(ham, bigEndian: true);
    }
}
