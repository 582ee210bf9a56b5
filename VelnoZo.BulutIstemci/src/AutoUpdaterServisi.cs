/*
 * Checks the server for an update, downloads and verifies the package, unpacks it into a staging
 * folder, and hands the copy into the install folder to a separate updater process. Callers use
 * KontrolAsync first, pass the returned package to IndirVeHazirlaAsync, then pass the staging path
 * it returns to UygulayiciyiBaslat. All three steps share the work folder, which holds the
 * downloaded zip, the "hazirlik-<version>" staging folder and the "uygulayici" copy of the
 * updater. The updater receives the current process id, the staging folder, the install folder and
 * the exe to relaunch as command-line arguments.
 */
using System.Diagnostics;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;
using VelnoZo.Ortak;
using VelnoZo.Ortak.Sozlesmeler;
using Microsoft.Extensions.Logging;

namespace VelnoZo.BulutIstemci;

/// <summary>
/// Otomatik güncelleme akışı: sunucuya sürüm sorar, güncelleme varsa paketi indirip
/// SHA-256 (ve yapılandırılmışsa imza) ile doğrular, bir hazırlık klasörüne açar ve
/// kopyalamayı ayrı bir güncelleyici sürece devreder.
/// <para>
/// <see cref="IBulutApi.GuncellemeKontrolAsync"/>/<see cref="IBulutApi.IndirAsync"/> üzerine
/// ince bir akış katmanıdır.
/// </para>
/// </summary>
public sealed class AutoUpdaterServisi
{
    public const string GuncelleyiciAdi = "VelnoZo.Guncelleyici";

    private readonly IBulutApi _api;
    private readonly string _kurulumKlasoru;
    private readonly string _calismaKlasoru;
    /// <summary>
    /// Optional callback that supplies the device key and hardware id sent with the version check;
    /// when it is null, both are sent as null.
    /// </summary>
    private readonly Func<CancellationToken, Task<(string? CihazAnahtari, string? Hwid)?>>? _cihazKimligi;
    /// <summary>
    /// When null, ImzayiDogrula only logs a warning and packages are checked by SHA-256 alone.
    /// </summary>
    private readonly AnahtarHalkasi? _surumAnahtarlari;
    private readonly ILogger? _gunluk;

    public AutoUpdaterServisi(
        IBulutApi api,
        string? mevcutSurum = null,
        string? kurulumKlasoru = null,
        string? calismaKlasoru = null,
        Func<CancellationToken, Task<(string? CihazAnahtari, string? Hwid)?>>? cihazKimligi = null,
        AnahtarHalkasi? surumAnahtarlari = null,
        ILogger? gunluk = null)
    {
        _surumAnahtarlari = surumAnahtarlari;
        _gunluk = gunluk;
        _cihazKimligi = cihazKimligi;
        _api = api;
        // Without an explicit version, the entry assembly's version is formatted by Surum.Metin;
        // every comparison in KontrolAsync uses this string.
        MevcutSurum = mevcutSurum ?? Surum.Metin(Assembly.GetEntryAssembly()?.GetName().Version);

        // The install folder defaults to the running app's base directory, and the work folder
        // defaults to LocalApplicationData\VelnoZo\Guncelleme.
        _kurulumKlasoru = kurulumKlasoru ?? AppContext.BaseDirectory;
        _calismaKlasoru = calismaKlasoru ??
                          Path.Combine(
                              Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                              "VelnoZo", "Guncelleme");
    }

    public string MevcutSurum { get; }

    /// <summary>
    /// Sunucuya sürüm sorar. Uygulanabilir bir paket varsa yanıtı olduğu gibi döner; yoksa
    /// "GuncellemeVar" kapatılmış bir kopya döner. Buluta erişilemezse null döner (açılış
    /// engellenmez); diğer hatalar çağırana iletilir.
    /// </summary>
    public async Task<GuncellemeKontrolYaniti?> KontrolAsync(CancellationToken ct = default)
    {
        try
        {
            var cihaz = _cihazKimligi is null ? null : await _cihazKimligi(ct);
            var sonuc = await _api.GuncellemeKontrolAsync(MevcutSurum, cihaz?.CihazAnahtari, cihaz?.Hwid, ct);

            // For a rollback, any package version other than the current one counts, even an older
            // one; otherwise it must be strictly newer. With current 2.1.0, a rollback to 2.0.5 is
            // applicable, but a normal offer of 2.0.5 is not.
            bool uygulanabilir = sonuc.GeriAlma
                ? sonuc.Paket?.Surum != MevcutSurum
                : sonuc.Paket is not null && Surum.DahaYeniMi(sonuc.Paket.Surum, MevcutSurum);

            // The record copy keeps the package and the other fields, but GuncellemeVar is false
            // whenever the server said no, sent no package, or the package is not applicable.
            return sonuc.GuncellemeVar && sonuc.Paket is not null && uygulanabilir
                ? sonuc
                : sonuc with { GuncellemeVar = false };
        }
        catch (BulutErisimHatasi)
        {
            // Only cloud-unreachable errors become null, so null means "could not ask", not "no
            // update".
            return null;
        }
    }

    /// <summary>
    /// Paketi indirir (ilerlemeyi paket boyutuna göre raporlar), SHA-256 özetini doğrular,
    /// geçici bir klasöre zip-slip'e karşı korunarak çıkarır. İmzası ya da özeti tutmayan
    /// paket kurulmaz. Dönen değer hazırlık klasörünün yolu.
    /// </summary>
    public async Task<string> IndirVeHazirlaAsync(
        GuncellemePaketiDto paket,
        IProgress<double>? ilerleme = null,
        CancellationToken ct = default)
    {
        // The version is parsed and re-formatted so the zip and staging names use normalized text;
        // an unparseable version aborts before anything is downloaded.
        var surum = Surum.Coz(paket.Surum)
                    ?? throw new GuncellemeHatasi("Güncelleme paketinin sürüm bilgisi geçersiz. Güncelleme iptal edildi.");
        var surumMetni = Surum.Metin(surum);

        // A SHA-256 digest is 32 bytes, which is 64 hex characters. Letter case does not matter
        // because the later comparison ignores case.
        if (string.IsNullOrWhiteSpace(paket.Sha256) || paket.Sha256.Length != 64 ||
            !paket.Sha256.All(Uri.IsHexDigit))
        {
            throw new GuncellemeHatasi(
                "Güncelleme paketinin doğrulama özeti (SHA-256) eksik ya da geçersiz. Güncelleme iptal edildi.");
        }
        // The signature is checked before the download. It covers the version, hash, size and file
        // name taken from the download address, so the expected hash cannot be swapped on its own.
        ImzayiDogrula(paket);

        Directory.CreateDirectory(_calismaKlasoru);
        var zip = Path.Combine(_calismaKlasoru, $"VelnoZo-{surumMetni}.zip");
        var hazirlik = Path.Combine(_calismaKlasoru, "hazirlik-" + surumMetni);

        await using (var kaynak = await _api.IndirAsync(paket.IndirmeAdresi, ct))
        await using (var hedef = File.Create(zip))
        {
            // The bytes are copied in 80 KB chunks so progress can be reported as they arrive;
            // File.Create truncates a leftover zip of the same version.
            var tampon = new byte[81920];
            long toplam = 0;
            int okunan;
            while ((okunan = await kaynak.ReadAsync(tampon, ct)) > 0)
            {
                await hedef.WriteAsync(tampon.AsMemory(0, okunan), ct);
                toplam += okunan;
                // Progress is reported only when a positive size is known, and it is capped at 1
                // if more bytes arrive than declared. For example, 50,000 of 200,000 bytes reports
                // 0.25.
                if (paket.BoyutBayt > 0)
                {
                    ilerleme?.Report(Math.Min(1, (double)toplam / paket.BoyutBayt));
                }
            }
        }

        string ozet;
        await using (var dosya = File.OpenRead(zip))
        {
            // ToHexString yields uppercase hex, which matches a lowercase manifest value because
            // the comparison is case-insensitive.
            ozet = Convert.ToHexString(await SHA256.HashDataAsync(dosya, ct));
        }
        if (!ozet.Equals(paket.Sha256, StringComparison.OrdinalIgnoreCase))
        {
            // The bad zip is removed; the staging folder has not been touched yet.
            File.Delete(zip);
            throw new GuncellemeHatasi(
                "İndirilen güncelleme paketi doğrulanamadı (SHA-256 uyuşmuyor). Güncelleme iptal edildi.");
        }

        // A staging folder left over from an earlier attempt at the same version is wiped so old
        // files do not mix with the new ones.
        if (Directory.Exists(hazirlik))
        {
            Directory.Delete(hazirlik, true);
        }
        Directory.CreateDirectory(hazirlik);
        // The trailing separator stops a sibling path such as "hazirlik-1.2.3x" from passing the
        // prefix check below.
        var hedefTam = Path.GetFullPath(hazirlik) + Path.DirectorySeparatorChar;

        using (var arsiv = ZipFile.OpenRead(zip))
        {
            foreach (var giris in arsiv.Entries)
            {
                // GetFullPath resolves ".." segments. An entry named "../x.dll" resolves into the
                // work folder itself, fails the prefix check, and aborts the whole extraction.
                var yol = Path.GetFullPath(Path.Combine(hazirlik, giris.FullName));
                if (!yol.StartsWith(hedefTam, StringComparison.OrdinalIgnoreCase))
                    throw new GuncellemeHatasi("Güncelleme paketi geçersiz dosya yolu içeriyor.");

                // Zip directory entries end in "/" and have an empty Name, so they only create a
                // folder.
                if (string.IsNullOrEmpty(giris.Name))
                {
                    Directory.CreateDirectory(yol);
                    continue;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(yol)!);
                giris.ExtractToFile(yol, overwrite: true);
            }
        }
        File.Delete(zip);

        // Açılan paketin içindeki sürüm okunabiliyorsa yayın sürümüyle aynı olmalı;
        // okunamıyorsa denetim atlanır.
        var paketteki = PaketSurumu.KlasordenOku(hazirlik);
        if (paketteki is not null && !PaketSurumu.Ayni(paketteki, paket.Surum))
        {
            Directory.Delete(hazirlik, true);
            throw new GuncellemeHatasi(
                $"Güncelleme paketi hatalı yayınlanmış: paketin içindeki sürüm {paketteki}, yayın sürümü {paket.Surum}. Güncelleme kurulmadı; yöneticinize bildirin.");
        }

        // The final report of 1 signals completion even when BoyutBayt was 0 and no progress was
        // reported during the download.
        ilerleme?.Report(1);
        return hazirlik;
    }

    /// <summary>
    /// With no key ring, the method warns and allows the package; with a key ring, a missing or
    /// non-verifying signature throws before any download.
    /// </summary>
    private void ImzayiDogrula(GuncellemePaketiDto paket)
    {
        if (_surumAnahtarlari is null)
        {
            _gunluk?.LogWarning(
                "Sürüm imza anahtarı yapılandırılmamış: {Surum} güncellemesi yalnız SHA-256 ile doğrulanıyor (imza denetlenmedi).",
                paket.Surum);
            return;
        }

        if (string.IsNullOrWhiteSpace(paket.Imza))
            throw new GuncellemeHatasi(
                "Güncelleme paketi imzasız. Güvenlik nedeniyle kurulmadı; yöneticinize bildirin.");

        if (!SurumImzasi.Dogrula(
                paket.Surum,
                paket.Sha256,
                paket.BoyutBayt,
                SurumImzasi.DosyaAdi(paket.IndirmeAdresi),
                paket.Imza,
                _surumAnahtarlari))
            throw new GuncellemeHatasi(
                "Güncelleme paketinin imzası doğrulanamadı. Güvenlik nedeniyle kurulmadı; yöneticinize bildirin.");
    }

    /// <summary>
    /// Güncelleyicinin dosyalarını (<see cref="GuncelleyiciDosyalari"/>) ayrı bir çalışma
    /// klasörüne kopyalar ve güncelleyiciyi bu klasörden ayrı bir süreçte başlatır.
    /// Güncelleyici hemen çıkarsa hata fırlatılır.
    /// </summary>
    public void UygulayiciyiBaslat(string hazirlikKlasoru, string baslatilacakExe = "VelnoZo.exe")
    {
        // Güncelleyici kurulum klasöründen değil kopyasından başlatılır; böylece kurulum
        // klasöründeki kendi dosyaları da güncellenebilir.
        var geciciDizin = Path.Combine(_calismaKlasoru, "uygulayici");
        // A previous updater copy is removed so stale files from an older updater do not sit next
        // to the new ones.
        if (Directory.Exists(geciciDizin))
        {
            Directory.Delete(geciciDizin, true);
        }
        Directory.CreateDirectory(geciciDizin);

        // GuncelleyiciDosyalari throws before any copy is made if no usable updater exists.
        foreach (var dosya in GuncelleyiciDosyalari(_kurulumKlasoru))
        {
            File.Copy(dosya, Path.Combine(geciciDizin, Path.GetFileName(dosya)), overwrite: true);
        }

        var exe = Path.Combine(geciciDizin, "VelnoZo.Guncelleyici.exe");

        // A self-contained exe is run directly; otherwise the framework-dependent dll is run
        // through the "dotnet" host, with the dll path as the first argument.
        var psi = File.Exists(exe)
            // Doğrudan çalışan EXE.
            ? new ProcessStartInfo(exe)
            // EXE yoksa framework-bağımlı dll "dotnet" ile başlatılır.
            : new ProcessStartInfo("dotnet")
            {
                ArgumentList = { Path.Combine(geciciDizin, "VelnoZo.Guncelleyici.dll") }
            };
        // The arguments are appended after any dll path, so the updater sees the same options in
        // both launch modes.
        psi.ArgumentList.Add("--pid");
        psi.ArgumentList.Add(Environment.ProcessId.ToString());
        psi.ArgumentList.Add("--kaynak");
        psi.ArgumentList.Add(hazirlikKlasoru);
        psi.ArgumentList.Add("--hedef");
        psi.ArgumentList.Add(_kurulumKlasoru);
        psi.ArgumentList.Add("--baslat");
        psi.ArgumentList.Add(baslatilacakExe);
        psi.UseShellExecute = false;
        psi.CreateNoWindow = true;
        using var surec = Process.Start(psi)
                          ?? throw new GuncellemeHatasi("Güncelleyici başlatılamadı.");

        // Güncelleyici kısa süre içinde çıktıysa güncelleme uygulanmamıştır.
        if (surec.WaitForExit(1500))
        {
            // ExitCode is readable here because the process has already exited; if the updater is
            // still running after 1.5 seconds, the method returns normally.
            throw new GuncellemeHatasi(
                $"Güncelleyici başlatılamadı (çıkış kodu {surec.ExitCode}). Lütfen VelnoZo'u son kurulum dosyasıyla yeniden kurun.");
        }
    }

    /// <summary>
    /// Kurulum klasöründeki güncelleyici dosyaları. Ne EXE ne dll bulunursa ya da
    /// kurulumda hostfxr.dll ile birlikte güncelleyici dll'i varsa hata fırlatılır.
    /// </summary>
    public static IReadOnlyList<string> GuncelleyiciDosyalari(string kurulumKlasoru)
    {
        // The pattern matches every "VelnoZo.Guncelleyici.*" file, such as the exe, dll and any
        // side files, and all of them are copied.
        var dosyalar = Directory.EnumerateFiles(kurulumKlasoru, "VelnoZo.Guncelleyici.*")
            .ToList();

        bool exeVar = dosyalar.Any(d => d.EndsWith(".exe", StringComparison.OrdinalIgnoreCase));
        bool dllVar = dosyalar.Any(d => d.EndsWith(".dll", StringComparison.OrdinalIgnoreCase));
        if (!exeVar && !dllVar)
        {
            throw new GuncellemeHatasi("Güncelleyici bulunamadı. Lütfen VelnoZo'u son kurulum dosyasıyla yeniden kurun.");
        }

        // If hostfxr.dll is present in the install folder together with an updater dll, the
        // install is rejected and must be reinstalled.
        if (File.Exists(Path.Combine(kurulumKlasoru, "hostfxr.dll")) && dllVar)
        {
            throw new GuncellemeHatasi(
                "Bu kurulumdaki güncelleyici eski biçimde ve kendi kendine çalışamıyor. Lütfen VelnoZo'u son kurulum dosyasıyla yeniden kurun.");
        }

        return dosyalar;
    }
}
