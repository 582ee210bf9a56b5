/*
 * Starts the WPF shell. It first claims a per-install named mutex so only one copy runs from each
 * folder, then builds a generic host from configuration and registers all services. Next it
 * prepares the database, assigns the till session and passes a fixed series of gates: legal
 * consent, license, self-update, announcements and the critical stock notice. After that it
 * navigates to the login screen. A gate that ends startup has already called Shutdown, and
 * failures in the sequence go to AcilistaDur. Because shutdown is explicit, OnExit releases the
 * mutex, closes windows, runs the shutdown coordinator within KapanisSuresi and then forces the
 * process to exit.
 */
using System.Runtime.ExceptionServices;
using System.Windows;
using VelnoZo.WPF.Altyapi;
using VelnoZo.WPF.Sunum;
using VelnoZo.WPF.Pencereler;
using VelnoZo.WPF.Pencereler.Bulut;
using VelnoZo.BulutIstemci;
using VelnoZo.Data;
using VelnoZo.Donanim;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Sunum;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.Bulut;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Oturum;
using VelnoZo.Sunum.Yasal;
using VelnoZo.Servisler;
using VelnoZo.Servisler.Sifirlama;
using VelnoZo.WPF.Kurulum;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace VelnoZo.WPF;

/// <summary>Masaüstü kabuk — DI konteyneri ve oturum açılışı.</summary>
public partial class App : System.Windows.Application
{
    /// <summary>
    /// Stays null until builder.Build; the methods that use _host! rely on OnStartup having built
    /// it first.
    /// </summary>
    private IHost? _host;
    /// <summary>
    /// Kept as a field so the read-only database catch can rebuild the SQLite path; it is still
    /// null if startup failed before configuration was bound.
    /// </summary>
    private UygulamaAyarlari? _ayarlar;
    /// <summary>
    /// Holds the single-instance mutex for the whole process lifetime. It is set to null when
    /// another instance owns the mutex, so OnExit never releases a mutex this process did not
    /// acquire.
    /// </summary>
    private Mutex? _tekOrnek;

    // ── Kapanış koordinatörü ──────────────────────────────────────────
    private readonly KapanisKoordinatoru _kapanis = new();

    /// <summary>
    /// Kapanışta kayıtlı hizmetlerin kapatılması için toplam bekleme üst sınırı.
    /// </summary>
    internal static readonly TimeSpan KapanisSuresi = TimeSpan.FromSeconds(4);

    /// <summary>Mevcut oturum örneğini öne getirir.</summary>
    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern bool SetForegroundWindow(nint hwnd);

    /// <summary>
    /// Used with the restore command before SetForegroundWindow, so a minimized instance is visible
    /// when it is brought forward.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern bool ShowWindow(nint hwnd, int komut);

    /// <summary>
    /// Returns true when this process owns the per-install mutex. Otherwise it surfaces the other
    /// instance's window and returns false. A normal start waits zero time, so a running copy gives
    /// an immediate false; with an argument starting with --guncelle it waits up to 15 seconds for
    /// the holder to let go.
    /// </summary>
    private bool TekOrnekMi(string[] argumanlar)
    {
        // Lowercasing the base directory makes paths that differ only in case map to one name. The
        // SHA-256 of that text is hex-encoded and cut to 16 characters, so copies in different
        // folders get different mutex names and can run side by side.
        var kimlik = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(
            System.Text.Encoding.UTF8.GetBytes(AppContext.BaseDirectory.ToLowerInvariant()))).Substring(0, 16);
        // The Local\ prefix puts the name in the current session's namespace, so the
        // single-instance rule applies per logged-on session.
        _tekOrnek = new Mutex(false, "Local\\VelnoZo-" + kimlik);
        // The prefix is matched case-insensitively, so "--GUNCELLE" and "--guncelle=x" both select
        // the 15-second wait.
        var sure = argumanlar.Any(a => a.StartsWith("--guncelle", StringComparison.OrdinalIgnoreCase))
            ? TimeSpan.FromSeconds(15)
            : TimeSpan.Zero;

        // With a zero timeout, WaitOne only tests the mutex and returns at once.
        if (KilitAl(_tekOrnek, sure))
        {
            return true;
        }

        // Only processes with the same process name and a nonzero main window handle are
        // candidates, and the first one found is used. If none has a window, nothing is surfaced,
        // but this start still ends.
        var ben = System.Diagnostics.Process.GetCurrentProcess();
        var diger = System.Diagnostics.Process.GetProcessesByName(ben.ProcessName)
            .FirstOrDefault(p => p.Id != ben.Id && p.MainWindowHandle != IntPtr.Zero);
        if (diger is not null)
        {
            PencereyiOneGetir(diger.MainWindowHandle);
        }
        // This process never owned the mutex, so it is disposed and cleared here to keep OnExit
        // from calling ReleaseMutex on it.
        _tekOrnek.Dispose();
        _tekOrnek = null;
        return false;
    }

    /// <summary>Simgesi olmayan her pencereye uygulama simgesini atar.</summary>
    private static void PencereSimgesiniAta()
    {
        // The icon is loaded once, and the frame is shared by every window. A class handler on
        // Window.Loaded covers every window loaded afterwards, including dialogs, while windows
        // that set their own Icon keep it.
        try
        {
            var simge = System.Windows.Media.Imaging.BitmapFrame.Create(
                new Uri("pack://application:,,,/Kaynaklar/uygulama.ico"));
            EventManager.RegisterClassHandler(typeof(Window), FrameworkElement.LoadedEvent,
                new RoutedEventHandler((s, _) =>
                {
                    if (s is Window wpfPencere && wpfPencere.Icon is null)
                    {
                        wpfPencere.Icon = simge;
                    }
                }));
        }
        catch (Exception ex) when (ex is IOException or NotSupportedException or UriFormatException)
        {
            // Simge okunamadıysa pencere varsayılan simgeyle açılır.
        }
    }

    /// <summary>
    /// AbandonedMutexException means the previous owner ended without releasing the mutex. The wait
    /// still hands ownership to this thread, so it counts as acquired.
    /// </summary>
    private static bool KilitAl(Mutex m, TimeSpan bekle)
    {
        try { return m.WaitOne(bekle); }
        catch (AbandonedMutexException) { return true; }
    }

    private static void PencereyiOneGetir(IntPtr hwnd)
    {
        ShowWindow(hwnd, 9); // SW_RESTORE
        SetForegroundWindow(hwnd);
    }

    /// <summary>
    /// The awaits resume on the WPF dispatcher, so the dialogs opened between steps are created on
    /// the UI thread. Every step sits inside one try, so an exception ends startup through
    /// AcilistaDur rather than escaping the async void method.
    /// </summary>
    protected override async void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        PencereSimgesiniAta();
        // A duplicate start ends here, before the host exists, so OnExit finds both _host and
        // _tekOrnek null.
        if (!TekOrnekMi(e.Args))
        {
            Shutdown();
            return;
        }
        // Subscribed only after the instance check, so a duplicate start never installs the
        // handler.
        DispatcherUnhandledException += BeklenmeyenHata;
        // Closing windows does not end the process, not even the dialogs shown before the main
        // menu. Only an explicit Shutdown does.
        ShutdownMode = ShutdownMode.OnExplicitShutdown;

        try
        {
            // Setting the content root to the executable folder makes configuration files load
            // from beside the program rather than from the working directory.
            var builder = Host.CreateApplicationBuilder(new HostApplicationBuilderSettings
            {
                Args = e.Args,
                ContentRootPath = AppContext.BaseDirectory
            });

            // If binding yields null, for example when no settings are present, the defaults of a
            // new UygulamaAyarlari are used.
            var ayarlar = builder.Configuration.Get<UygulamaAyarlari>() ?? new UygulamaAyarlari();
            _ayarlar = ayarlar;
            // Runs before the service registration and before any context opens the SQLite file.
            YedektenDonusuUygula(ayarlar);
            ServisleriEkle(builder.Services, ayarlar);
            // Must run before Build, because the container is fixed once it is built.
            UygulamaKapanisiKayitlari.KapanisEkle(builder.Services, _kapanis);

            var host = _host = builder.Build();
            // The local host variable is captured so the callback does not depend on the field.
            // The finally block disposes the host even when StopAsync throws or the coordinator's
            // token cancels it.
            _kapanis.Kaydet("Host", async ct =>
            {
                try { await host.StopAsync(ct); }
                finally { host.Dispose(); }
            });
            await _host.StartAsync();

            var oturum = _host.Services.GetRequiredService<IOturumServisi>();
            var fabrika = _host.Services.GetRequiredService<IDbContextFactory<PosDbContext>>();
            // One context is shared by every preparation step below and is disposed before the
            // gates run; each gate opens its own context.
            await using (var db = await fabrika.CreateDbContextAsync())
            {
                // Runs first because the seeding, session and migration steps below read these
                // tables.
                await VeritabaniBaslatici.VeritabaniniHazirlaAsync(db);
                var kasaKodu = await _host.Services.GetRequiredService<KasaKoduAtamasi>().EtkinKodAsync();
                // The && short-circuits, so YukleAsync is not called when IlkVerileriYukle is off.
                // The log line is written only when YukleAsync reports true.
                if (ayarlar.Veritabani.IlkVerileriYukle &&
                    await BaslangicVerileri.YukleAsync(db, kasaKodu,
                        ayarlar.Veritabani.OrnekUrunleriYukle))
                {
                    _host.Services.GetRequiredService<ILogger<App>>().LogInformation(
                        "İlk kurulum verileri yüklendi (kasa {KasaKodu}).", kasaKodu);
                }

                // An OturumHatasi thrown while resolving the session is caught further down and
                // ends startup with its message.
                oturum.KasaAta(await OturumCozucu.CozAsync(db, kasaKodu));

                // Subscribed after the initial assignment, so only later code changes are logged;
                // the logger is resolved each time the event fires.
                _host.Services.GetRequiredService<KasaKoduAtamasi>().KasaKoduDegisti += (_, d) =>
                    _host.Services.GetRequiredService<ILogger<App>>().LogInformation(
                        "Kasa kodu buluttan atandı: {Eski} → {Yeni}.", d.Eski, d.Yeni);

                // Settings stored in the database are loaded first, so the barcode reader mapping
                // and AyarUygulayici work from the current published values rather than the base
                // ones.
                var ayarYayini = _host.Services.GetRequiredService<AyarYayini>();
                await ayarYayini.YukleAsync(fabrika);
                DonanimAyarEslemesi.OkuyucuyuUygula(
                    ayarlar.Donanim.BarkodOkuyucu, ayarYayini.Guncel);
                _host.Services.GetRequiredService<AyarUygulayici>().Baslat();
                GarsonKayitlari.GarsonBildirimleriniBaslat(_host.Services);
                PlatformKayitlari.PlatformBildirimleriniBaslat(_host.Services);

                // The warning is logged only when at least one staff member received a default
                // PIN.
                var pinlenen = await BaslangicVerileri.VarsayilanPinleriAtaAsync(db);
                if (pinlenen > 0)
                {
                    _host.Services.GetRequiredService<ILogger<App>>().LogWarning(
                        "{Sayi} varsayılan personele varsayılan PIN atandı; PIN'leri değiştirin.", pinlenen);
                }
                // These steps run in this order after seeding and PIN assignment, all on the same
                // context.
                await BaslangicVerileri.VarsayilanPinleriIsaretleAsync(db);
                await BaslangicVerileri.VarsayilanMasalariEkleAsync(db);
                await BaslangicVerileri.YetkiGocleriniUygulaAsync(db);
                await FavoriEkraniGocu.UygulaAsync(db);
            }

            // Yasal onay: gerekliyse ekran, lisans kapısından önce gösterilir;
            // reddedilirse oturum açılmaz.
            if (!await YasalOnayAlAsync(fabrika))
            {
                // YasalOnayAlAsync has already called Shutdown; returning skips every later gate.
                return;
            }

            // Lisans doğrulaması: geçmeyen lisansla kasa, satış geçmişi varsa salt okunur açılır.
            if (!await LisansKapisindanGecAsync(ayarlar.Bulut))
            {
                // False comes back only after Shutdown, when the activation was dismissed and
                // there is no sales history.
                return;
            }

            // Kendi kendini güncelleme: lisans kapısı geçildikten sonra, arayüz açılmadan
            // denetlenir. Güncelleme uygulanamazsa uygulama mevcut sürümle açılır.
            if (ayarlar.Bulut.GuncellemeDenetimi &&
                await GuncellemeyiUygulaAsync())
            {
                // True means the updater was launched and Shutdown was called, so the interface is
                // not opened.
                return;
            }

            // Açılış duyuruları: arayüz açılmadan, sırayla, her biri
            // ayrı pencerede. Ağ hatası akışı engellemez.
            await DuyurulariGosterAsync();

            // Kritik stok özeti: açılış sonrası, hata sessizce günlüğe yazılır.
            await KritikStokUyarisiGosterAsync(fabrika);

            // Kasa buluttan sıfırlandığında kullanıcı bilgilendirilir.
            _host.Services.GetRequiredService<VelnoZo.BulutIstemci.SenkronMotoru>()
                .KasaSifirlandi += (_, mesaj) =>
                    Dispatcher.InvokeAsync(() => TemaliMesaj(
                        "VelnoZo — veriler sıfırlandı", mesaj,
                        MesajTuru.Uyari, MessageBoxImage.Warning));

            // Navigation to the login screen is the last step; any exception raised up to here is
            // handled by the catches below.
            await _host.Services.GetRequiredService<IGezinmeServisi>()
                .GitAsync(Ekran.Giris);
        }
        catch (OturumHatasi ex)
        {
            // AcilistaDur shows the message and shuts down with exit code 1.
            AcilistaDur("Kasa oturumu açılamadı", ex.Message);
        }
        catch (Exception ex) when (VeritabaniKlasoru.SaltOkunurHatasiMi(ex))
        {
            // The folder is derived the same way as in the SQLite registration. When
            // GetDirectoryName returns null, as for a root path, the path itself is shown.
            var yol = Environment.ExpandEnvironmentVariables(
                _ayarlar?.Veritabani.SqliteDosyaYolu ?? string.Empty);
            AcilistaDur("Veritabanı salt okunur", VeritabaniKlasoru.SaltOkunurMesaji(
                Path.GetDirectoryName(Path.GetFullPath(yol)) ?? yol));
        }
        catch (Exception ex)
        {
            // ToString includes the exception type and stack trace, not just the message.
            AcilistaDur("VelnoZo başlatılamadı", ex.ToString());
        }
    }

    /// <summary>
    /// Kritik stok uyarısı: oturum açıldıktan sonra bir kez gösterilir;
    /// hata başlangıcı engellemez, yalnız günlüğe yazılır.
    /// </summary>
    private async Task KritikStokUyarisiGosterAsync(
        IDbContextFactory<PosDbContext> fabrika)
    {
        try
        {
            // MetinAsync returning null matches the negated pattern, and in that case nothing is
            // shown.
            if (await KritikStokUyarisi.MetinAsync(fabrika) is not { } metin)
            {
                return;
            }

            TemaliMesaj("Kritik stok", metin, MesajTuru.Uyari, MessageBoxImage.Warning);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // _host?. keeps the logging step from throwing again, and OutOfMemoryException is not
            // swallowed by the filter.
            _host?.Services.GetRequiredService<ILogger<App>>()
                .LogWarning(ex, "Kritik stok uyarısı gösterilemedi.");
        }
    }

    /// <summary>
    /// Yasal onay kapısı: <see cref="YasalOnayDenetimi"/> gerekli görürse onay ekranı
    /// gösterilir; reddedilirse uygulama kapanır, onaylanırsa onay zamanı kaydedilir.
    /// </summary>
    private async Task<bool> YasalOnayAlAsync(
        IDbContextFactory<PosDbContext> fabrika)
    {
        // The context stays open until the method ends, so KaydetAsync writes through the same
        // context that the check used.
        await using var db = await fabrika.CreateDbContextAsync();
        if (!await YasalOnayDenetimi.GerekliMiAsync(db))
        {
            return true;
        }

        var pencere = new YasalOnayPenceresi(YasalOnayDenetimi.Metin());
        // Only an explicit true counts as consent; both false and null decline.
        var onaylandi = pencere.ShowDialog() == true;
        if (!onaylandi)
        {
            Shutdown();
            return false;
        }

        // Records local time with its UTC offset.
        await YasalOnayDenetimi.KaydetAsync(db, DateTimeOffset.Now);
        return true;
    }

    /// <summary>
    /// Lisans doğrulaması: geçerli lisans yoksa aktivasyon ekranı gösterilir; atlanırsa
    /// satış geçmişi varken kasa salt okunur açılır, yoksa uygulama kapanır.
    /// Geçerli lisansın yenileme uyarısı varsa gösterilir.
    /// </summary>
    private async Task<bool> LisansKapisindanGecAsync(BulutIstemciAyarlari bulut)
    {
        // _host! relies on OnStartup having built and started the host before the gates run.
        var kapi = _host!.Services.GetRequiredService<LisansKapisi>();
        var log = _host.Services.GetRequiredService<ILogger<App>>();
        // Geliştirici atlaması lisans kapısını tamamen geçer.
        if (LisansKapisi.GelistiriciAtlamasiEtkin(bulut))
        {
            log.LogWarning("GELİŞTİRİCİ MODU: lisans kapısı atlandı (yalnızca DEBUG derlemesi).");
            return true;
        }
        // SatisKilidi is registered as a singleton, so the read-only state and expiry set here are
        // seen by every other consumer.
        var kilit = _host.Services.GetRequiredService<SatisKilidi>();
        LisansKapiSonucu durum = await kapi.AcilisDenetimiAsync();
        if (!durum.Gecerli)
        {
            var pencere = new VelnoZo.WPF.Pencereler.Bulut.AktivasyonPenceresi(
                new AktivasyonViewModel(kapi, bulut.WebSitesi, durum.Mesaj));
            // When the dialog is dismissed, the kasa may still open read-only, but only if sales
            // already exist.
            if (pencere.ShowDialog() != true)
            {
                if (!await SatisGecmisiVarMiAsync())
                {
                    Shutdown();
                    return false;
                }
                // This path returns early, so BitisiAyarla is not called and the revocation
                // handler below is not subscribed.
                kilit.SaltOkunurYap(durum.Mesaj);
                TemaliMesaj("Lisans — salt okunur mod", kilit.Mesaj ?? string.Empty,
                    MesajTuru.Uyari, MessageBoxImage.Warning);
                return true;
            }
            // Aktivasyon başarılı: yerel durum güncellenmiş lisansı okur.
            durum = await kapi.YerelDurumAsync();
        }
        // When the status carries no license content, no expiry is set and no renewal warning can
        // appear.
        if (durum.Icerik is { } icerik)
        {
            // The expiry is evaluated against the current UTC time, and YenilemeUyarisi is read
            // only after this call has set it.
            kilit.BitisiAyarla(icerik.LisansBitisUtc, DateTime.UtcNow);
            if (kilit.YenilemeUyarisi is { } uyari)
            {
                TemaliMesaj("Lisans yenileme", uyari,
                    MesajTuru.Uyari, MessageBoxImage.Warning);
            }
        }
        // Lisans çalışma anında geri alınırsa kasa salt okunur moda geçer.
        kapi.LisansGeriAlindi += (_, mesaj) => Dispatcher.InvokeAsync(() =>
        {
            // Runs inside Dispatcher.InvokeAsync, so the lock change and the message happen on the
            // UI thread whatever thread raises the event.
            log.LogWarning("Lisans sunucu tarafından geri alındı: {Mesaj}", mesaj);
            kilit.SaltOkunurYap(mesaj);
            // Falls back to the event's own text when the lock has no message.
            TemaliMesaj("Lisans — salt okunur mod", kilit.Mesaj ?? mesaj,
                MesajTuru.Uyari, MessageBoxImage.Warning);
        });
        return true;
    }

    /// <summary>
    /// Salt okunur modun ön koşulu: sorgu filtreleri yok sayılarak en az bir satış
    /// kaydı olup olmadığını döner; hata durumunda <c>false</c>.
    /// </summary>
    private async Task<bool> SatisGecmisiVarMiAsync()
    {
        try
        {
            // A separate short-lived context is used. IgnoreQueryFilters counts rows that global
            // filters would hide, and any failure gives false, which makes the caller shut down.
            await using var db = await _host!.Services
                .GetRequiredService<IDbContextFactory<PosDbContext>>().CreateDbContextAsync();
            return await db.Satislar.IgnoreQueryFilters().AnyAsync();
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Güncelleme denetimi: güncelleme varsa güncelleme penceresi açılır; indirilen paket
    /// için uygulayıcı başlatılır ve uygulama kapatılır (<c>true</c>). Güncelleme yoksa,
    /// indirilmediyse ya da uygulayıcı başlatılamadıysa <c>false</c> döner ve uygulama
    /// mevcut sürümle açılır.
    /// </summary>
    private async Task<bool> GuncellemeyiUygulaAsync()
    {
        var guncelleyici = _host!.Services.GetRequiredService<AutoUpdaterServisi>();
        var yanit = await guncelleyici.KontrolAsync();
        // Continues only when the response is non-null, GuncellemeVar is true and Paket is
        // non-null.
        if (yanit is not { GuncellemeVar: true, Paket: { } paket })
        {
            return false;
        }

        var pencere = new VelnoZo.WPF.Pencereler.Bulut.GuncellemePenceresi(
            new GuncellemeViewModel(guncelleyici, paket));
        var indirildi = pencere.ShowDialog() == true;
        // A declined or incomplete download leaves no staging folder, and startup continues with
        // the running version.
        if (!indirildi || pencere.HazirlikKlasoru is null)
        {
            return false;
        }

        try
        {
            // The updater gets the staging folder and this executable's file name, with
            // "VelnoZo.exe" used when ProcessPath is null.
            guncelleyici.UygulayiciyiBaslat(
                pencere.HazirlikKlasoru,
                Path.GetFileName(Environment.ProcessPath ?? "VelnoZo.exe"));
        }
        catch (Exception ex) when (ex is GuncellemeHatasi
            or IOException or UnauthorizedAccessException
            or System.ComponentModel.Win32Exception)
        {
            // Uygulayıcı başlatılamadı: mevcut sürümle açılır.
            TemaliMesaj("Güncelleme", ex.Message + "\nProgram mevcut sürümle açılıyor.",
                MesajTuru.Uyari, MessageBoxImage.Warning);
            return false;
        }

        // Shutdown is called only after the updater has started successfully.
        Shutdown();
        return true;
    }

    /// <summary>
    /// Bulut istemcisini, veritabanını ve uygulama hizmetlerini DI konteynerine kaydeder.
    /// </summary>
    internal static void ServisleriEkle(IServiceCollection services, UygulamaAyarlari ayarlar)
    {
        VelnoZo.BulutIstemci.BulutIstemciKayitlari.BulutIstemciEkle(services, ayarlar.Bulut);
        // The factory captures the configured kasa code and resolves the context factory and the
        // cloud settings store when the singleton is first requested.
        services.AddSingleton(sp => new KasaKoduAtamasi(
            sp.GetRequiredService<IDbContextFactory<PosDbContext>>(),
            sp.GetRequiredService<VelnoZo.BulutIstemci.BulutAyarDeposu>(),
            ayarlar.Oturum.KasaKodu));

        // The whole settings object and its Fis section are registered as the same instances that
        // OnStartup holds.
        services.AddSingleton(ayarlar);
        services.AddSingleton(ayarlar.Fis);
        // Built at registration time from the base hardware settings and Fis; OnStartup later
        // loads the database values into it through YukleAsync.
        services.AddSingleton(new AyarYayini(
            DonanimAyarEslemesi.Taban(ayarlar.Donanim), ayarlar.Fis));
        services.AddSingleton<IDonanimEnvanteri, DonanimEnvanteri>();
        services.AddSingleton<IModulYetkisi, LisansModulYetkisi>();
        // These two instances are created immediately, using the settings passed in.
        services.AddSingleton<IVeritabaniYedekUretici>(new SqliteYedekUretici(ayarlar));
        services.AddSingleton<IYerelYedekleyici>(new OtomatikYerelYedekleyici(ayarlar));
        services.AddSingleton<ISesCalici, WpfSesCalici>();
        services.AddSingleton<SatisKilidi>();
        services.AddSingleton<DuyuruDenetcisi>();
        services.AddSingleton<ISistemHizmetleri, WpfSistemHizmetleri>();
        services.AddSingleton(sp => new AyarUygulayici(
            sp.GetRequiredService<AyarYayini>(),
            sp.GetRequiredService<DegistirilebilirFisYazici>()));
        services.AddSingleton(TimeProvider.System);
        // The provider is chosen in the options callback. The text "PostgreSql" is compared
        // case-insensitively, and any other value selects SQLite. An empty PostgreSQL connection
        // setting throws with the setting's name. For SQLite, environment variables are expanded
        // first, so a path such as %LOCALAPPDATA%\x\pos.db resolves to the user's folder, and its
        // folder is prepared before the provider is configured.
        services.AddDbContextFactory<PosDbContext>(
            o =>
            {
                if (string.Equals(ayarlar.Veritabani.Saglayici, "PostgreSql", StringComparison.OrdinalIgnoreCase))
                {
                    PosDbSecenekleri.PostgreSqlKullan(o, ayarlar.Veritabani.PostgreSqlBaglantisi
                        ?? throw new InvalidOperationException("Veritabani:PostgreSqlBaglantisi ayarı boş."));
                }
                else
                {
                    var yol = Environment.ExpandEnvironmentVariables(ayarlar.Veritabani.SqliteDosyaYolu);
                    var klasor = Path.GetDirectoryName(Path.GetFullPath(yol));
                    if (!string.IsNullOrEmpty(klasor))
                    {
                        VeritabaniKlasoru.Hazirla(klasor);
                    }
                    PosDbSecenekleri.SqliteKullan(o, yol);
                }
            },
            ServiceLifetime.Singleton);
        services.AddSingleton<IDiyalogServisi, WpfDiyalogServisi>();
        services.AddSingleton<IArayuzDagitici, WpfArayuzDagitici>();
        // The remaining feature areas register through their own helpers, each receiving the
        // settings or section it needs.
        DonanimKayitlari.DonanimEkle(services, ayarlar.Donanim);
        OturumKayitlari.OturumEkle(services, ayarlar);
        OnKasaKayitlari.OnKasaEkle(services, ayarlar);
        ArkaOfisKayitlari.ArkaOfisEkle(services, ayarlar);
        MasaSatisKayitlari.MasaSatisEkle(services);
        YazdirmaKayitlari.YazdirmaKuyruguEkle(services);
        GarsonKayitlari.GarsonEkle(services);
        PlatformKayitlari.PlatformEkle(services);
    }

    /// <summary>
    /// Uses the same provider test as the registration: PostgreSQL is skipped, and for SQLite the
    /// path is expanded and made absolute before the restore helper gets it.
    /// </summary>
    private static void YedektenDonusuUygula(UygulamaAyarlari ayarlar)
    {
        if (string.Equals(ayarlar.Veritabani.Saglayici, "PostgreSql", StringComparison.OrdinalIgnoreCase))
        {
            return;
        }
        var yol = Path.GetFullPath(Environment.ExpandEnvironmentVariables(ayarlar.Veritabani.SqliteDosyaYolu));
        WpfSistemHizmetleri.BekleyenGeriYuklemeyiUygula(yol);
    }

    /// <summary>
    /// The nonzero exit code passed to Shutdown reaches Environment.Exit in OnExit.
    /// </summary>
    private void AcilistaDur(string baslik, string mesaj)
    {
        TemaliMesaj(baslik, mesaj, MesajTuru.Hata, MessageBoxImage.Error);
        Shutdown(1);
    }

    /// <summary>
    /// Açılış duyurularını sırayla, her birini ayrı pencerede gösterir ve onaylandı
    /// olarak bildirir. Bağlantı hatası akışı kesmez.
    /// </summary>
    private async Task DuyurulariGosterAsync()
    {
        // Each network step catches every exception and returns, so announcements never stop
        // startup.
        var api = _host!.Services.GetRequiredService<IBulutApi>();
        // Cihaz kimliği yoksa duyuru istenmez.
        (string CihazAnahtari, string Hwid)? kimlik;
        try { kimlik = await _host.Services.GetRequiredService<LisansKapisi>().CihazKimligiAsync(); }
        catch (Exception) { return; }
        if (kimlik is null)
        {
            return;
        }
        // Abonelik yoksa duyuru denetimine girilmez.
        GirisPaneliDto? panel;
        try { panel = await api.GirisPaneliAsync(kimlik.Value.CihazAnahtari, kimlik.Value.Hwid); }
        catch (Exception) { return; }
        // Announcements are fetched only when the panel answered and the device has a non-empty
        // hardware id.
        if (panel is null || kimlik.Value.Hwid.Length == 0)
        {
            return;
        }
        IReadOnlyList<DuyuruDto> duyurular;
        try { duyurular = await api.DuyurularAsync(kimlik.Value.CihazAnahtari, kimlik.Value.Hwid); }
        catch (Exception) { return; }
        // An empty list returns before any window is shown.
        if (duyurular.Count == 0)
        {
            return;
        }
        var pencere = System.Windows.Application.Current?.MainWindow;
        // Only a visible main window is used as owner; otherwise the windows open without one.
        var sahip = pencere != null && pencere.IsVisible ? pencere : null;
        foreach (var duyuru in duyurular)
        {
            // An empty title falls back to "Duyuru". Each announcement is acknowledged after its
            // window returns, one at a time and in list order.
            MesajPenceresi.Goster(sahip,
                duyuru.Baslik.Length > 0 ? duyuru.Baslik : "Duyuru", duyuru.Mesaj,
                MesajTuru.Bilgi);
            await _host.Services.GetRequiredService<DuyuruDenetcisi>().OnaylaAsync(duyuru.Id);
        }
    }

    /// <summary>
    /// Any exception from the themed window falls back to a standard MessageBox with the given
    /// icon, so the message is still shown.
    /// </summary>
    private void TemaliMesaj(string baslik, string mesaj, MesajTuru tur, MessageBoxImage yedekSimge)
    {
        try
        {
            // Yalnız görünür ana pencere sahip olarak verilir.
            var pencere = System.Windows.Application.Current?.MainWindow;
            MesajPenceresi.Goster(
                pencere is not null && pencere.IsVisible ? pencere : null,
                baslik, mesaj, tur);
        }
        catch
        {
            MessageBox.Show(mesaj, baslik, MessageBoxButton.OK, yedekSimge);
        }
    }

    private void BeklenmeyenHata(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
    {
        // GetService and ?. let this run before the host exists, in which case nothing is logged.
        _host?.Services
            .GetService<ILogger<App>>()
            ?.LogError(e.Exception, "Beklenmeyen hata");
        // Kullanıcı işlemesine devam edebilsin diye hata işlenmiş sayılır; günlüğe yazılır.
        TemaliMesaj("VelnoZo", "Beklenmeyen bir hata oluştu; işleme devam edebilirsiniz.\n\n" +
            e.Exception.Message, MesajTuru.Uyari, MessageBoxImage.Warning);
        // Marking the exception handled keeps the dispatcher and the application running.
        e.Handled = true;
    }

    protected override void OnExit(ExitEventArgs e)
    {
        // ReleaseMutex throws ApplicationException when the calling thread does not own the mutex,
        // and ObjectDisposedException once it is disposed; both are ignored at exit.
        try { _tekOrnek?.ReleaseMutex(); }
        catch (ApplicationException) { }
        catch (ObjectDisposedException) { }
        _tekOrnek?.Dispose();
        _tekOrnek = null;

        // Açık pencereler tek tek kapatılır.
        try
        {
            // ToList takes a snapshot because closing a window removes it from the Windows
            // collection during the loop.
            foreach (var pencere in Windows.OfType<Window>().ToList())
            {
                try
                {
                    pencere.Close();
                }
                catch
                {
                    // Kapanış sırasında hata toleranslı.
                }
            }
        }
        catch
        {
            // Kapanış sırasında hata toleranslı.
        }

        // Blocks for at most KapanisSuresi while the registered callbacks run, including the host
        // stop and dispose.
        _kapanis.Kapat(KapanisSuresi);

        try
        {
            // Environment.Exit in finally ends the process with the exit code, for example 1 after
            // AcilistaDur, even if base.OnExit throws.
            base.OnExit(e);
        }
        finally
        {
            // Kalan iş parçacıkları süreci açık tutmasın diye süreç sonlandırılır.
            Environment.Exit(e.ApplicationExitCode);
        }
    }
}
