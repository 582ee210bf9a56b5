/*
 * Copies every file of a staged update folder, subfolders included, into the target folder, skips
 * protected paths, and backs up each existing target file before overwriting it. If an IO or
 * access error occurs, the files written so far are undone in reverse order: each is restored from
 * its backup, or deleted when it had none. A failed result is then returned.
 */
namespace VelnoZo.Guncelleyici;

/// <summary>
/// On success DegisenDosya is the number of files written; on failure the count is 0 and Hata holds
/// the exception message.
/// </summary>
internal sealed record UygulamaSonucu(bool Basarili, int DegisenDosya, string? Hata);

/// <summary>
/// Güncelleme dosyalarını hedef klasöre kopyalar; korunan veri dosyalarına dokunmaz,
/// hata olursa yazılan dosyaları yedekten geri alır.
/// </summary>
internal static class GuncellemeUygulayici
{
    /// <summary>
    /// Backups go into a subfolder of this folder inside the target, named by timestamp, so each
    /// run keeps its own copies.
    /// </summary>
    public const string YedekKlasoru = ".guncelleme-yedek";

    /// <param name="goreliYol">kaynak klasöre göre göreli yol</param>
    public static bool KorunuyorMu(string goreliYol, string hedefKlasor)
    {
        string dosya = Path.GetFileName(goreliYol);
        // Only the first path segment is checked: .guncelleme-yedek\x and Gizli\a.txt are
        // protected, while Veri\Gizli\a.txt is not.
        string ilkBolum = goreliYol.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)[0];
        if (ilkBolum.Equals(YedekKlasoru, StringComparison.OrdinalIgnoreCase)
            || ilkBolum.Equals("Gizli", StringComparison.OrdinalIgnoreCase))
            return true;
        // Database files and their WAL and shared-memory companions are never overwritten, in any
        // folder.
        if (dosya.EndsWith(".db", StringComparison.OrdinalIgnoreCase)
            || dosya.EndsWith(".db-wal", StringComparison.OrdinalIgnoreCase)
            || dosya.EndsWith(".db-shm", StringComparison.OrdinalIgnoreCase))
            return true;
        // Hedefte zaten bir appsettings varsa kullanıcının uyarlamalarını ezme
        return dosya.Equals("appsettings.json", StringComparison.OrdinalIgnoreCase)
            && File.Exists(Path.Combine(hedefKlasor, goreliYol));
    }

    public static UygulamaSonucu Uygula(string kaynak, string hedef, Action<string>? gunluk = null)
    {
        // A UTC stamp accurate to the second names this run's backup folder.
        string yedek = Path.Combine(hedef, YedekKlasoru, DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
        var yazilanlar = new List<(string Hedef, string? Yedek)>();
        try
        {
            if (!Directory.Exists(kaynak))
                return new UygulamaSonucu(false, 0, "Güncelleme klasörü bulunamadı.");
            string kok = Path.GetFullPath(kaynak);
            foreach (string dosya in Directory.EnumerateFiles(kok, "*", SearchOption.AllDirectories))
            {
                string goreli = Path.GetRelativePath(kok, dosya);
                // goreli is relative to the source root, so the same relative path locates both
                // the target file and its backup copy.
                if (KorunuyorMu(goreli, hedef)) { gunluk?.Invoke("Korundu: " + goreli); continue; }
                string hedefDosya = Path.Combine(hedef, goreli);
                Directory.CreateDirectory(Path.GetDirectoryName(hedefDosya)!);
                string? yedekDosya = null;
                if (File.Exists(hedefDosya))
                {
                    yedekDosya = Path.Combine(yedek, goreli);
                    Directory.CreateDirectory(Path.GetDirectoryName(yedekDosya)!);
                    File.Copy(hedefDosya, yedekDosya, overwrite: true);
                }
                // The file is recorded before the copy, so a file whose copy fails partway is
                // still restored or removed by the rollback.
                yazilanlar.Add((hedefDosya, yedekDosya));
                File.Copy(dosya, hedefDosya, overwrite: true);
            }
            return new UygulamaSonucu(true, yazilanlar.Count, null);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            // Reverse order undoes the latest writes first; a file that cannot be restored is
            // logged, and the remaining files are still attempted.
            foreach (var (h, y) in yazilanlar.AsEnumerable().Reverse())
            {
                try
                {
                    if (y is not null)
                        File.Copy(y, h, overwrite: true);
                    else if (File.Exists(h))
                        File.Delete(h);
                }
                catch (Exception geri) when (geri is IOException or UnauthorizedAccessException)
                {
                    gunluk?.Invoke($"Geri alınamadı: {h} ({geri.Message})");
                }
            }
            return new UygulamaSonucu(false, 0, ex.Message);
        }
    }
}
