/*
 * Implements the system-services contract for the WPF shell. It delegates to the license gate,
 * sync engine, cloud settings store, updater and a database context factory, and turns most
 * outcomes into Turkish messages for the user. Dialogs, the clipboard and shell launches run on
 * the calling thread, so those methods belong on the UI thread. SQLite backups use SQLite's backup
 * API off the UI thread. A restore is staged as a side file that the static
 * BekleyenGeriYuklemeyiUygula swaps in at the next start, before the database is opened.
 * PostgreSQL setups get a message instead of a backup or a restore.
 */
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Controls;
using VelnoZo.BulutIstemci;
using VelnoZo.Data;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.WPF.Pencereler.Bulut;
using VelnoZo.WPF.Kurulum;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Win32;

namespace VelnoZo.WPF.Altyapi;

internal sealed class WpfSistemHizmetleri : ISistemHizmetleri
{
    private readonly LisansKapisi _kapi; private readonly SenkronMotoru _senkron;
    private readonly BulutAyarDeposu _depo; private readonly AutoUpdaterServisi _guncelleyici;
    private readonly BulutIstemciAyarlari _bulut;
    private readonly IDbContextFactory<PosDbContext> _fabrika;
    private readonly UygulamaAyarlari _ayarlar;

    public WpfSistemHizmetleri(LisansKapisi kapi, SenkronMotoru senkron, BulutAyarDeposu depo,
        AutoUpdaterServisi guncelleyici, BulutIstemciAyarlari bulut, IDbContextFactory<PosDbContext> fabrika,
        UygulamaAyarlari ayarlar)
    { _kapi = kapi; _senkron = senkron; _depo = depo; _guncelleyici = guncelleyici; _bulut = bulut;
      _fabrika = fabrika; _ayarlar = ayarlar; }

    public async Task<DateTime?> SonBulutYedegiAsync(CancellationToken ct = default)
        => DateTime.TryParse(await _depo.OkuAsync("Bulut.SonYedekUtc", ct),
               null, System.Globalization.DateTimeStyles.RoundtripKind, out var t) ? t : null;

    public string Surum => _guncelleyici.MevcutSurum;
    public string DestekBilgisi => $"Destek: destek@kasa-destek.example · {WebKoku}";

    /// <summary>Web sitesi adresinin kök kısmı (şema ve sunucu); adres çözülemezse olduğu gibi döner.</summary>
    private string WebKoku
        => Uri.TryCreate(_bulut.WebSitesi, UriKind.Absolute, out var u) ? u.GetLeftPart(UriPartial.Authority) : _bulut.WebSitesi;

    // ── Yazıcılar / seri portlar ──
    public IReadOnlyList<string> YaziciAdlari()
    {
        try
        {
            // Windows'un hafızadaki "Aygıtlar ve Yazıcılar" listesi — print server'a bağlantı açmaz.
            using var k = Microsoft.Win32.Registry.CurrentUser
                .OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\Devices");
            // A missing key gives null, which becomes an empty list; printer names are the
            // registry value names, sorted with the current culture.
            return (k?.GetValueNames() ?? Array.Empty<string>()).OrderBy(a => a, StringComparer.CurrentCulture).ToList();
        }
        catch (Exception ex) when (ex is System.Security.SecurityException or IOException or UnauthorizedAccessException)
        { return Array.Empty<string>(); }
    }

    /// <summary>SerialPort.GetPortNames() "COM1..COM255"; sıraya göre yerleştirmek gerekiyor.</summary>
    public IReadOnlyList<string> SeriPortlar()
    {
        // Sorting by length first gives numeric order without parsing: COM2 (4 characters) comes
        // before COM10 (5), where ordinal order alone would put COM10 first.
        try { return [.. SerialPort.GetPortNames().OrderBy(p => p.Length).ThenBy(p => p, StringComparer.Ordinal)]; }
        catch (System.ComponentModel.Win32Exception) { return Array.Empty<string>(); }
    }

    // ── Lisans ──
    public async Task<LisansKarti> LisansAsync(CancellationToken ct = default)
    {
        var gelistirici = LisansKapisi.GelistiriciAtlamasiEtkin(_bulut);
        var durum = await _kapi.YerelDurumAsync(ct);
        // When the local state carries sealed license content, the card is filled from it along
        // with the current validity and message.
        if (durum.Icerik is LisansMuhurIcerigi i)
            return new LisansKarti(i.IsletmeAdi, i.PaketKodu, i.AktivasyonKodu, i.VerilisUtc, i.LisansBitisUtc,
                i.Hwid, durum.Gecerli, durum.Mesaj, gelistirici);

        // Without license content every field shows a dash; the hardware id comes from the second
        // item of the device identity, or a dash when that is null.
        var cihaz = await _kapi.CihazKimligiAsync(ct);
        return new LisansKarti("—", "—", "—", null, null, cihaz?.Item2 ?? "—", gelistirici,
            durum.Mesaj ?? "Bu bilgisayarda lisans yok.", gelistirici);
    }

    public async Task<string> LisansDogrulaAsync(CancellationToken ct = default)
    {
        var s = await _kapi.YenileAsync(ct);
        // Each refresh outcome maps to one message. The offline case appends the server's note, if
        // any, and for a loopback server address adds a hint to enter the server's IP. Any other
        // state is reported as no license on this machine.
        return s.Durum switch
        {
            LisansYenilemeDurumu.Yenilendi => "Lisans sunucuyla doğrulandı ve yenilendi.",
            LisansYenilemeDurumu.Cevrimdisi =>
                $"Sunucuya ({_bulut.Adres}) ulaşılamadı; çevrimdışı süre içinde çalışmaya devam ediliyor."
                + (s.Mesaj is null ? "" : $" ({s.Mesaj})")
                + (SunucuYerelMi ? " Bu kasa sunucudan farklı bir bilgisayardaysa Ayarlar → Hesap & Lisans'tan sunucu adresine 'localhost' yerine sunucunun IP adresini yazın." : ""),
            LisansYenilemeDurumu.Reddedildi => "Sunucu lisansı reddetti: " + (s.Mesaj ?? "lisans geçersiz."),
            _ => "Bu bilgisayarda lisans kaydı yok. \"Lisans Anahtarını Değiştir\" ile etkinleştirin."
        };
    }

    public Task<bool> LisansDegistirAsync()
    {
        // The owner is the currently active window, or none when no window is active. ShowDialog
        // blocks until the window closes, and only an explicit true counts as a change, returned
        // as an already completed task.
        var p = new AktivasyonPenceresi(new(_kapi, _bulut.WebSitesi))
        { Owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) };
        return Task.FromResult(p.ShowDialog() == true);
    }

    public void WebPaneliniAc() => Ac($"{WebKoku}/panel/ayarlar");
    /// <summary>
    /// A leading slash is added when missing, so "panel" and "/panel" open the same page under the
    /// site root.
    /// </summary>
    public void WebSayfasiAc(string yol) => Ac(WebKoku + (yol.StartsWith('/') ? yol : "/" + yol));
    public void DisAdresAc(string adres)
    {
        // Only absolute http or https addresses are opened; anything else is ignored without a
        // message.
        if (Uri.TryCreate(adres, UriKind.Absolute, out var u) && (u.Scheme == Uri.UriSchemeHttps || u.Scheme == Uri.UriSchemeHttp))
            Ac(u.AbsoluteUri);
    }
    public void DosyaAc(string yol)
    {
        if (File.Exists(yol)) Ac(yol);
    }

    public string SunucuAdresi => _bulut.Adres;
    public string WebSitesiAdresi => WebKoku + "/";

    /// <summary>Sunucu adresi bu bilgisayarın kendisine (localhost) işaret ediyorsa true; kasa
    /// sunucudan farklı bir bilgisayardaysa böyle bir adres sunucuya ulaşmaz.</summary>
    private bool SunucuYerelMi => Uri.TryCreate(_bulut.Adres, UriKind.Absolute, out var u) && u.IsLoopback;

    // ── Ayarlar dosyası ──
    /// <summary>appsettings.json'daki Bulut:Adres / Bulut:WebSitesi'ni değiştirir; değişikliğin
    /// geçerli olması için programın yeniden açılması gerekir — kullanıcıya da mesajda söylenir.</summary>
    public async Task<string> SunucuAdresiDegistirAsync(string sunucu, string web)
    {
        // The settings file next to the executable is read as a JSON object. A missing file, or a
        // root that is not an object, starts from an empty object, and malformed JSON throws
        // before anything is written.
        var yol = Path.Combine(AppContext.BaseDirectory, "appsettings.json");
        var kok = File.Exists(yol)
            ? (JsonNode.Parse(await File.ReadAllTextAsync(yol)) as JsonObject ?? new JsonObject())
            : new JsonObject();
        // appsettings.json'da "Bulut" bölümü yoksa oluşturulur.
        var bulut = kok["Bulut"] as JsonObject;
        if (bulut is null) kok["Bulut"] = bulut = new JsonObject();
        // Both addresses get a trailing slash, and the web address also gets "paketler": an input
        // of "site" is stored as "site/paketler".
        bulut["Adres"] = sunucu.EndsWith('/') ? sunucu : sunucu + "/";
        bulut["WebSitesi"] = (web.EndsWith('/') ? web : web + "/") + "paketler";
        // The previous file is kept as appsettings.json.bak, overwritten on every save, before the
        // new indented JSON replaces the original.
        if (File.Exists(yol)) File.Copy(yol, yol + ".bak", overwrite: true);
        await File.WriteAllTextAsync(yol, kok.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        return "Sunucu adresi kaydedildi. Değişiklik programı yeniden açtığınızda geçerli olur.";
    }

    public void PanoyaKopyala(string metin)
        => Clipboard.SetText(metin);

    // ── Senkron ──
    public async Task<SenkronDurumu> SenkronDurumuAsync(CancellationToken ct = default)
    {
        // The send watermark is parsed with the invariant culture and treated as UTC. With no
        // stored watermark the bound becomes DateTime.MinValue, so every completed sale counts as
        // pending.
        var son = DateTime.TryParse(
            await _depo.OkuAsync("Bulut.GonderFiligrani", ct),
            System.Globalization.CultureInfo.InvariantCulture,
            System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal,
            out var t) ? t : (DateTime?)null;
        await using var db = await _fabrika.CreateDbContextAsync(ct);
        var alt = son ?? DateTime.MinValue;
        // Only completed sales changed strictly after the watermark are counted; a sale updated
        // exactly at the watermark is not pending.
        var bekleyen = await db.Satislar.CountAsync(s =>
            s.Durum == VelnoZo.Data.Varliklar.SatisDurumu.Tamamlandi && s.GuncellemeZamani > alt, ct);
        return new SenkronDurumu(son, bekleyen, LisansKapisi.GelistiriciAtlamasiEtkin(_bulut) ? "geliştirici modu" : null);
    }

    public async Task<string> SimdiEsitleAsync(CancellationToken ct = default)
    {
        var s = await _senkron.CalistirAsync(ct);
        // When the engine did not run, its note is appended to a fixed prefix; the two bulk
        // methods below follow the same pattern.
        return s.Calisti
            ? $"Eşitlendi: {s.GonderilenFis} fiş, {s.GonderilenKart} kart, {s.GonderilenHareket} hareket gönderildi; {s.AlinanDegisiklik} değişiklik alındı."
            : "Eşitleme yapılmadı: " + s.Not;
    }

    public async Task<string> TumunuBulutaAktarAsync(CancellationToken ct = default)
    {
        var s = await _senkron.TumunuGonderAsync(ct);
        return s.Calisti
            ? $"Tüm veriler buluta aktarıldı: {s.GonderilenFis} yeni fiş, {s.GonderilenKart} kart, {s.GonderilenHareket} hareket (zaten buluttakiler tekrar yazılmadı)."
            : "Aktarım yapılmadı: " + s.Not;
    }

    public async Task<string> BuluttanCekAsync(CancellationToken ct = default)
    {
        var s = await _senkron.TumunuCekAsync(ct);
        return s.Calisti ? $"Buluttan {s.AlinanDegisiklik} değişiklik alındı." : "Çekme yapılmadı: " + s.Not;
    }

    // ── Yedek ──
    private string? SqliteYolu => string.Equals(_ayarlar.Veritabani.Saglayici, "PostgreSql", StringComparison.OrdinalIgnoreCase)
        ? null : Path.GetFullPath(Environment.ExpandEnvironmentVariables(_ayarlar.Veritabani.SqliteDosyaYolu));

    /// <summary>
    /// SqliteYolu is null for the PostgreSql provider (compared case-insensitively) and otherwise
    /// the env-expanded full path, so a server setup gets a message and never sees a save dialog.
    /// </summary>
    public async Task<string> YedekAlAsync(CancellationToken ct = default)
    {
        var kaynak = SqliteYolu;
        if (kaynak is null) return "Şube sunucusu (PostgreSQL) kullanılıyor; yedeği sunucu tarafında alın.";
        var dlg = new Microsoft.Win32.SaveFileDialog
        {
            Title = "Veritabanı yedeği",
            Filter = "VelnoZo yedeği (*.db)|*.db",
            FileName = $"VelnoZo-yedek-{DateTime.Now:yyyyMMdd-HHmm}.db"
        };
        // Cancelling the dialog returns null instead of a message.
        if (dlg.ShowDialog() != true) return null!;
        // The copy runs on a pool thread so the UI stays responsive; the token only stops the work
        // from starting, not a backup already running.
        await Task.Run(() =>
        {
            // The source opens read-only, and BackupDatabase copies through SQLite's backup API
            // rather than as a file copy. Pooling is off for the target, so its file handle is
            // released when the connection is disposed.
            using var src = new SqliteConnection($"Data Source={kaynak};Mode=ReadOnly");
            using var dst = new SqliteConnection($"Data Source={dlg.FileName};Pooling=False");
            src.Open();
            dst.Open();
            src.BackupDatabase(dst);
        }, ct);
        // The size is shown in whole kilobytes by integer division, e.g. 2,560,000 bytes becomes
        // 2,500 KB.
        return $"Yedek alındı: {dlg.FileName} ({new FileInfo(dlg.FileName).Length / 1024:N0} KB)";
    }

    public Task<string> OtomatikYedekAlAsync(string etiket, CancellationToken ct = default)
        => OtomatikSqliteYedegiAsync(_ayarlar, etiket, ct);

    /// <summary>Geri dönüşü olmayan adımlardan önce alınan otomatik yedek; PostgreSQL kullanılıyorsa
    /// ya da veritabanı dosyası yoksa null döner.</summary>
    internal static async Task<string?> OtomatikSqliteYedegiAsync(UygulamaAyarlari ayarlar, string etiket, CancellationToken ct = default)
    {
        // For PostgreSQL, or when the database file does not exist yet, the method returns null
        // and creates nothing; callers treat null as no backup taken.
        if (string.Equals(ayarlar.Veritabani.Saglayici, "PostgreSql", StringComparison.OrdinalIgnoreCase)) return null;
        var kaynak = Path.GetFullPath(Environment.ExpandEnvironmentVariables(ayarlar.Veritabani.SqliteDosyaYolu));
        if (!File.Exists(kaynak)) return null;
        // Backups go into a Yedekler folder next to the database, which is created when absent.
        var klasor = Path.Combine(Path.GetDirectoryName(kaynak)!, "Yedekler");
        Directory.CreateDirectory(klasor);
        // Every character other than a letter, digit or hyphen becomes an underscore, so "reset
        // all" gives "reset_all" and no path separator can reach the file name.
        var guvenliEtiket = new string(etiket.Select(c => char.IsLetterOrDigit(c) || c == '-' ? c : '_').ToArray());
        // Unlike the manual backup's default name, this one includes seconds, so repeated
        // automatic backups within one minute get distinct names.
        var hedef = Path.Combine(klasor, $"VelnoZo-{guvenliEtiket}-{DateTime.Now:yyyyMMdd-HHmmss}.db");
        await Task.Run(() =>
        {
            using var src = new SqliteConnection($"Data Source={kaynak};Mode=ReadOnly");
            using var dst = new SqliteConnection($"Data Source={hedef};Pooling=False");
            src.Open();
            dst.Open();
            src.BackupDatabase(dst);
        }, ct);
        // An empty result file is reported as null rather than as a backup path.
        return new FileInfo(hedef).Length > 0 ? hedef : null;
    }

    /// <summary>Açılışta uygulanacak geri yükleme kopyasının yolu.</summary>
    public static string GeriYuklemeDosyasi(string dbYolu) => dbYolu + ".geri-yukle";

    public async Task<string> YedektenDonAsync(CancellationToken ct = default)
    {
        var hedef = SqliteYolu;
        if (hedef is null) return "Şube sunucusu (PostgreSQL) kullanılıyor; geri yüklemeyi sunucu tarafında yapın.";
        var dlg = new Microsoft.Win32.OpenFileDialog
        {
            Title = "Geri yüklenecek yedek",
            Filter = "VelnoZo yedeği (*.db)|*.db|Tüm dosyalar|*.*"
        };
        if (dlg.ShowDialog() != true) return null!;
        // Seçilen dosyanın gerçekten bir SQLite veritabanı olduğunu doğrula.
        var baslik = new byte[16];
        // Only the first 16 bytes are read. A SQLite file begins with the ASCII text "SQLite
        // format 3", which is checked before anything is copied.
        await using (var fs = File.OpenRead(dlg.FileName)) await fs.ReadAsync(baslik, ct);
        if (!System.Text.Encoding.ASCII.GetString(baslik).StartsWith("SQLite format 3", StringComparison.Ordinal))
            return "Seçilen dosya bir VelnoZo / SQLite yedeği değil. Hiçbir şey değiştirilmedi.";
        // Geri yükleme bir sonraki açılışta uygulanır; mevcut veritabanı ayrıca saklanır.
        File.Copy(dlg.FileName, GeriYuklemeDosyasi(hedef), overwrite: true);
        // At this point only the staged .geri-yukle copy exists; the live database stays untouched
        // until BekleyenGeriYuklemeyiUygula runs at the next start.
        return "Yedek hazırlandı. VelnoZo'u kapatıp yeniden açtığınızda geri yüklenecek (mevcut veritabanı ayrıca saklanır).";
    }

    /// <summary>Bekleyen geri yüklemeyi açılışta uygular: mevcut veritabanı "onceki-…" olarak
    /// saklanır (yanlış yedek seçildiyse el ile geri alınabilsin). Döner: saklanan önceki dosyanın
    /// adı; bekleyen yoksa null.</summary>
    public static string? BekleyenGeriYuklemeyiUygula(string dbYolu)
    {
        // Must run before any connection opens the database, because the live file is renamed out
        // of the way.
        var kaynak = GeriYuklemeDosyasi(dbYolu);
        if (!File.Exists(kaynak)) return null;
        // The kept name is the database path plus ".onceki-" and a yyyyMMdd-HHmmss timestamp.
        var eskiAdi = $"{dbYolu}.onceki-{DateTime.Now:yyyyMMdd-HHmmss}";
        if (File.Exists(dbYolu)) File.Move(dbYolu, eskiAdi);
        // The -wal and -shm side files move under the same timestamped name, so the restored
        // database does not open next to the old one's journal files.
        foreach (var ek in new[] { "-wal", "-shm" })
            if (File.Exists(dbYolu + ek)) File.Move(dbYolu + ek, eskiAdi + ek);
        // The staged copy moves in last. The returned name is the timestamped one even when no old
        // file existed to move.
        File.Move(kaynak, dbYolu);
        return eskiAdi;
    }

    public async Task<string> GuncellemeDenetleAsync(CancellationToken ct = default)
    {
        var sonuc = await _guncelleyici.KontrolAsync(ct);
        // A null check result means the update server was not reached; an update is reported only
        // when a package is also present.
        if (sonuc is null) return "Güncelleme sunucusuna ulaşılamadı.";
        return sonuc.GuncellemeVar && sonuc.Paket is not null
            ? $"Yeni sürüm var: {sonuc.Paket.Surum}. Program bir sonraki açılışta güncellemeyi önerecek."
            : $"VelnoZo güncel (sürüm {sonuc.MevcutSurum}).";
    }

    private static void Ac(string adres)
    {
        // Shell execution lets Windows choose the handler for URLs and files. A Win32Exception,
        // such as when no program is associated, is swallowed, so the call has no visible effect.
        try { Process.Start(new ProcessStartInfo(adres) { UseShellExecute = true }); }
        catch (System.ComponentModel.Win32Exception) { }
    }
}
