/*
 * Runs as a separate helper process that installs a staged update into the application folder and
 * then restarts the application. Main parses the arguments and waits for the process given by
 * --pid to exit. It then waits for, or kills, any remaining processes with the launch exe's name
 * that run from the target folder, so their files are free before GuncellemeUygulayici.Uygula
 * copies over them. The update result decides the exit code and the argument passed to the
 * restarted exe, and each step is appended to guncelleme.log under local application data.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace VelnoZo.Guncelleyici;

/// <summary>
/// Ayrı yardımcı exe: güncelleme dosyalarını uygulama kapandıktan sonra yerleştirir ve uygulamayı yeniden başlatır.
/// </summary>
internal static class GuncelleyiciGirisi
{
    /// <summary>
    /// Fallback exe name that BaslatilacakExe picks when the requested --baslat file is absent from
    /// the target folder.
    /// </summary>
    internal const string YeniExeAdi = "VelnoZo.exe";

    private static int Main(string[] args)
    {
        string gunluk = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "VelnoZo", "guncelleme.log");
        // Local logger; an IOException while creating the log folder or appending to the file is
        // swallowed, so a logging problem never stops the update itself.
        void Yaz(string m)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(gunluk)!);
                File.AppendAllText(gunluk,
                    $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {m}{Environment.NewLine}");
            }
            catch (IOException) { }
        }

        var parse = Argumanlar.Coz(args);
        // Null means --kaynak or --hedef is missing or blank; exit code 2 keeps this case apart
        // from a rolled-back update, which returns 1.
        if (parse is null)
        {
            Yaz("Eksik argüman: " + string.Join(' ', args));
            return 2;
        }
        Yaz($"Güncelleme başladı: {parse.Kaynak} → {parse.Hedef}");

        // Pid 0 (an absent or unparsable --pid) skips the wait. On timeout the update goes ahead
        // anyway, and an ArgumentException from GetProcessById means no process with that id is
        // running.
        if (parse.Pid > 0)
        {
            try
            {
                using var p = Process.GetProcessById(parse.Pid);
                if (!p.WaitForExit(TimeSpan.FromSeconds(60)))
                    Yaz("Uyarı: VelnoZo 60 sn içinde kapanmadı; yine de denenecek.");
            }
            catch (ArgumentException) { /* çoktan kapanmış */ }
        }

        // Runs after the pid wait, so other instances started from the same folder also release
        // their files before copying begins.
        DigerSurecleriKapat(parse.Hedef, parse.Baslat, Yaz);

        var sonuc = GuncellemeUygulayici.Uygula(parse.Kaynak, parse.Hedef, Yaz);
        Yaz(sonuc.Basarili
            ? $"Güncelleme tamamlandı ({sonuc.DegisenDosya} dosya)."
            : $"Güncelleme GERİ ALINDI: {sonuc.Hata}");

        // The application is relaunched even after a rollback, with an argument that tells it
        // which outcome occurred; nothing is started if the chosen exe does not exist.
        string baslatilacak = BaslatilacakExe(parse.Hedef, parse.Baslat);
        if (File.Exists(baslatilacak))
        {
            Process.Start(new ProcessStartInfo(baslatilacak)
            {
                UseShellExecute = true,
                WorkingDirectory = parse.Hedef,
                Arguments = sonuc.Basarili ? "--guncellendi" : "--guncelleme-basarisiz",
            });
        }

        return sonuc.Basarili ? 0 : 1;
    }

    /// <summary>
    /// İstenen exe hedefte yoksa ve yeni ad varsa yeni adı, aksi halde istenen exe'yi döndürür.
    /// </summary>
    internal static string BaslatilacakExe(string hedef, string istenen)
    {
        string yeni = Path.Combine(hedef, YeniExeAdi);
        string istenenYol = Path.Combine(hedef, istenen);
        // Example: if "Eski.exe" was requested but only VelnoZo.exe exists in the folder,
        // VelnoZo.exe is returned.
        return !File.Exists(istenenYol) && File.Exists(yeni) ? yeni : istenenYol;
    }

    /// <summary>
    /// Hedef klasörden çalışan aynı adlı süreçlerin kapanmasını 30 sn bekler; hâlâ açık olanları kapatır.
    /// </summary>
    internal static void DigerSurecleriKapat(string hedef, string exeAdi, Action<string> yaz)
    {
        string ad = Path.GetFileNameWithoutExtension(exeAdi);
        // Ending the folder with exactly one separator keeps the prefix match exact: for hedef
        // C:\App, a process at C:\AppOld\VelnoZo.exe does not start with C:\App\ and is left
        // alone.
        string klasor = Path.GetFullPath(hedef).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

        List<Process> Bul() => [.. Process.GetProcessesByName(ad).Where(p =>
        {
            try
            {
                // When reading MainModule throws one of the caught exceptions, the process is
                // treated as outside the folder and ignored.
                string? yol = p.MainModule?.FileName;
                return yol is not null && Path.GetFullPath(yol).StartsWith(klasor, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex) when (ex is Win32Exception or InvalidOperationException) { return false; }
        })];

        // Polls every 500 ms for up to 30 seconds, so running instances get a chance to exit on
        // their own before any of them are killed.
        var son = DateTime.UtcNow.AddSeconds(30);
        var surecler = Bul();
        while (surecler.Count > 0 && DateTime.UtcNow < son)
        {
            Thread.Sleep(500);
            surecler = Bul();
        }
        foreach (var p in surecler)
        {
            try
            {
                yaz($"Uyarı: hâlâ açık VelnoZo süreci ({p.Id}) kapatılıyor.");
                // Child processes are killed too, and the wait is capped at 5 seconds; a failure
                // is logged and the next process is still handled.
                p.Kill(entireProcessTree: true);
                p.WaitForExit(5000);
            }
            catch (Exception ex) when (ex is Win32Exception or InvalidOperationException)
            {
                yaz($"Süreç {p.Id} kapatılamadı: {ex.Message}");
            }
        }
    }
}

/// <summary>
/// Komut satırı: --kaynak &lt;gecici&gt; --hedef &lt;uygulama&gt; [--pid N] [--baslat exe]
/// </summary>
internal sealed record Argumanlar(int Pid, string Kaynak, string Hedef, string Baslat)
{
    /// <summary>
    /// Each value is the token right after the first occurrence of its flag, and a flag that is the
    /// last token yields null. Example: --kaynak C:\tmp --hedef C:\App gives Pid 0 and Baslat
    /// VelnoZo.exe.
    /// </summary>
    public static Argumanlar? Coz(string[] args)
    {
        static string? Al(string ad, string[] a)
        {
            int i = Array.IndexOf(a, ad);
            return i >= 0 && i + 1 < a.Length ? a[i + 1] : null;
        }
        string? kaynak = Al("--kaynak", args);
        string? hedef = Al("--hedef", args);
        if (string.IsNullOrWhiteSpace(kaynak) || string.IsNullOrWhiteSpace(hedef)) return null;
        return new Argumanlar(
            int.TryParse(Al("--pid", args), out int pid) ? pid : 0,
            kaynak,
            hedef,
            Al("--baslat", args) ?? "VelnoZo.exe");
    }
}
