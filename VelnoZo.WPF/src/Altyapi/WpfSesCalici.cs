/*
 * Plays short feedback sounds for each SesTuru. Cal checks the master and per-sound switches and
 * turns the volume into a ratio. It then plays either a user WAV file scaled by SeviyeUygula or a
 * tone sequence synthesized by Wav. File bytes are cached per path, so later edits to a file are
 * not seen. SoundPlayer.Play starts playback and returns without waiting for it to finish.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Media;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.Ortak;
using Microsoft.Extensions.Logging;

namespace VelnoZo.WPF.Altyapi;

/// <summary>Ayarlara göre seçilen sesi çalar: özel WAV dosyası varsa o, yoksa üretilen tonlar.</summary>
internal sealed class WpfSesCalici : ISesCalici
{
    private readonly AyarYayini _ayarlar;
    /// <summary>
    /// Paths are compared case-insensitively, so differently cased spellings of one path share an
    /// entry.
    /// </summary>
    private readonly ConcurrentDictionary<string, byte[]> _onbellek = new(StringComparer.OrdinalIgnoreCase);

    public WpfSesCalici(AyarYayini ayarlar) => _ayarlar = ayarlar;

    /// <summary>WAV örneklerini seviyeyle ölçekler; yalnız PCM 16-bit veri parçası işlenir, RIFF değilse null döner.</summary>
    internal static byte[] SeviyeUygula(byte[] wav, double seviye)
    {
        // Input shorter than a 44-byte header or lacking the RIFF tag yields null, and Cal then
        // falls back to tones.
        if (wav.Length < 44 || wav[0] != 'R' || wav[1] != 'I' || wav[2] != 'F' || wav[3] != 'F') return null!;
        var cikti = (byte[])wav.Clone();
        // At full level the copy is returned unscaled; the cached source array is never modified.
        if (seviye >= 0.999) return cikti;
        var bits = 0;
        // Chunk walking starts after the 12-byte RIFF header (tag, size, WAVE).
        var konum = 12;
        while (konum + 8 <= cikti.Length)
        {
            var parca = System.Text.Encoding.ASCII.GetString(cikti, konum, 4);
            var boyut = BitConverter.ToInt32(cikti, konum + 4);
            // A negative chunk size stops parsing and returns the copy unscaled.
            if (boyut < 0) return cikti;
            if (parca == "fmt " && konum + 23 <= cikti.Length)
            {
                // Format tag 1 means PCM; other formats are returned unscaled. Bits per sample sit
                // 22 bytes into the fmt chunk.
                if (BitConverter.ToInt16(cikti, konum + 8) != 1) return cikti;
                bits = BitConverter.ToInt16(cikti, konum + 22);
            }
            else if (parca == "data")
            {
                // A data chunk before any fmt chunk leaves bits at 0 and so is also returned
                // unscaled.
                if (bits != 16) return cikti;
                // Clamped to the array length so truncated files do not read past the end.
                var son = Math.Min(cikti.Length, konum + 8 + boyut);
                for (var k = konum + 8; k + 1 < son; k += 2)
                {
                    // A sample of 10000 at level 0.5 becomes 5000 and is written back low byte
                    // first.
                    var ornek = (short)(BitConverter.ToInt16(cikti, k) * seviye);
                    cikti[k] = (byte)(ornek & 0xFF);
                    cikti[k + 1] = (byte)((ornek >> 8) & 0xFF);
                }
                return cikti;
            }
            // Chunks are padded to even length, so an odd size skips one extra byte.
            konum += 8 + boyut + (boyut & 1);
        }
        return cikti;
    }

    /// <summary>
    /// Synthesizes mono 16-bit PCM at 22050 Hz, one sine tone per (Hz, Ms) pair, played in
    /// sequence.
    /// </summary>
    internal static byte[] Wav(IReadOnlyList<(double Hz, int Ms)> notalar, double seviye)
    {
        const int ornekHizi = 22050;
        var ornekler = new List<short>();
        foreach (var (f, ms) in notalar)
        {
            // A 70 ms note gives 22050*70/1000 = 1543 samples after integer division.
            var n = ornekHizi * ms / 1000;
            for (var k = 0; k < n; k++)
            {
                // Yumuşak kenar
                var zarf = Math.Min(1.0, Math.Min(k, n - k) / (ornekHizi * 0.005));
                // Peak amplitude is 60% of full scale times the level.
                ornekler.Add((short)(Math.Sin(2 * Math.PI * f * k / ornekHizi) * short.MaxValue * 0.6 * seviye * zarf));
            }
        }
        using var wavAkisi = new MemoryStream();
        using (var w = new BinaryWriter(wavAkisi))
        {
            // The RIFF size 36 + data is the file length minus 8. The fmt chunk is 16 bytes: PCM,
            // one channel, byte rate rate*2, block align 2, 16 bits.
            var veri = ornekler.Count * 2;
            w.Write("RIFF"u8);
            w.Write(36 + veri);
            w.Write("WAVE"u8);
            w.Write("fmt "u8);
            w.Write(16); w.Write((short)1); w.Write((short)1);
            w.Write(ornekHizi); w.Write(ornekHizi * 2); w.Write((short)2); w.Write((short)16);
            w.Write("data"u8);
            w.Write(veri);
            foreach (var o in ornekler) w.Write(o);
        }
        // MemoryStream.ToArray still works after the writer has closed the stream.
        return wavAkisi.ToArray();
    }

    /// <summary>
    /// Maps each sound type to its on/off key, custom file key and fallback tones; any other value
    /// uses the sale-completed set.
    /// </summary>
    internal static (string SesAnahtari, string DosyaAnahtari, (double Hz, int Ms)[] Tonlar) Eslesme(SesTuru tur) => tur switch
    {
        SesTuru.BarkodOkundu => ("Ses.BarkodOkundu", "Ses.Dosya.BarkodOkundu", new[] { (1800.0, 70) }),
        SesTuru.BarkodHatasi => ("Ses.BarkodHatasi", "Ses.Dosya.BarkodHatasi", new[] { (300.0, 160), (220.0, 220) }),
        SesTuru.GarsonBildirimi => ("Garson.BildirimSesi", "Garson.BildirimSesDosyasi", new[] { (1320.0, 110), (990.0, 110), (1320.0, 180) }),
        SesTuru.SiparisGeldi => ("Ses.SiparisGeldi", "Ses.Dosya.SiparisGeldi", new[] { (1568.0, 90), (1568.0, 90), (2093.0, 160) }),
        SesTuru.OdemeOnaylandi => ("Ses.OdemeOnaylandi", "Ses.Dosya.OdemeOnaylandi", new[] { (988.0, 80), (1319.0, 140) }),
        _ => ("Ses.SatisTamamlandi", "Ses.Dosya.SatisTamamlandi", new[] { (880.0, 90), (1175.0, 90), (1568.0, 160) }),
    };

    /// <summary>Ses ayarları açıksa seçilen sesi arka planda çalar.</summary>
    public void Cal(SesTuru tur)
    {
        var d = _ayarlar.Guncel;
        if (!d.Mantik("Ses.Etkin")) return;
        var (sesAnahtari, dosyaAnahtari, tonlar) = Eslesme(tur);
        if (!d.Mantik(sesAnahtari)) return;
        // Seviye 0-100 aralığına sıkıştırılıp orana çevrilir.
        var seviye = Math.Clamp(d.Sayi("Ses.Seviye"), 0, 100) / 100.0;
        if (seviye <= 0) return;
        // Only IO, invalid-operation and timeout errors are swallowed; others reach the caller.
        try
        {
            var dosya = d.Metin(dosyaAnahtari);
            // A custom file is used only when its path is set and exists.
            var tamp = dosya.Length > 0 && File.Exists(dosya)
                ? SeviyeUygula(_onbellek.GetOrAdd(dosya, File.ReadAllBytes), seviye) : null;
            new SoundPlayer(new MemoryStream(tamp ?? Wav(tonlar, seviye))).Play();
        }
        catch (Exception ex) when (ex is IOException or InvalidOperationException or TimeoutException)
        {
            // Ses cihazı meşgul ya da erişilemezse çalma atlanır.
        }
    }
}
