/*
 * Runs two background loops until the host stops. The main loop renews the license once
 * LisansKontrolAraligiDakika has passed (minimum 5 minutes), then runs a full sync round, the
 * cloud backup and the support queue, then waits SenkronAraligiSaniye (minimum 10 seconds). The
 * fast loop runs the quick sync every GarsonSenkronAraligiSaniye (minimum 5 seconds). Both loops
 * share the stop token and write SonBasariliUtc. Backup, support and fast-sync errors other than
 * stop-cancellation are logged and swallowed. The full round catches only cloud-access, license
 * and database errors.
 */
using VelnoZo.Data;
using VelnoZo.Servisler;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace VelnoZo.BulutIstemci;

/// <summary>
/// Arka planda düzenli bulut senkronizasyonu: belirli aralıklarla lisansı yeniler, her turda
/// yerel ile sunucu arasında tam bir senkronizasyon yapar, ardından bulut yedeğini ve bekleyen
/// destek kuyruğunu gönderir. Hızlı (garson) senkronu ayrı bir döngüde kendi aralığıyla çalışır.
/// </summary>
public sealed class BulutSyncWorker : BackgroundService
{
    private readonly SenkronMotoru _motor;
    private readonly LisansKapisi _kapi;
    private readonly BulutIstemciAyarlari _ayar;
    /// <summary>
    /// All delays and timestamps go through this provider, so a fake provider controls both loops'
    /// timing.
    /// </summary>
    private readonly TimeProvider _zaman;
    private readonly ILogger<BulutSyncWorker> _log;
    private readonly BulutYedekleyici? _yedek;
    private readonly KasaDestekServisi? _destek;

    public BulutSyncWorker(
        SenkronMotoru motor,
        LisansKapisi kapi,
        BulutIstemciAyarlari ayar,
        TimeProvider zaman,
        ILogger<BulutSyncWorker> log,
        BulutYedekleyici? yedek = null,
        KasaDestekServisi? destek = null)
    {
        _destek = destek;
        _yedek = yedek;
        _motor = motor;
        _kapi = kapi;
        _ayar = ayar;
        _zaman = zaman;
        _log = log;
    }

    /// <summary>Son başarılı turun zamanı (UI'da gösterim için).</summary>
    public DateTime? SonBasariliUtc { get; private set; }

    /// <summary>Her tur tamamlandığında — UI güncellemesi için.</summary>
    public event EventHandler<SenkronTuruSonucu>? TurTamamlandi;

    protected override async Task ExecuteAsync(CancellationToken durdur)
    {
        // The settings are clamped from below; for example, a setting of 3 seconds becomes 10.
        var aralik = TimeSpan.FromSeconds(Math.Max(10, _ayar.SenkronAraligiSaniye));
        var lisansAraligi = TimeSpan.FromMinutes(Math.Max(5, _ayar.LisansKontrolAraligiDakika));
        // Starting from now means the first license renewal happens only after one full license
        // interval, not at startup.
        var sonLisans = _zaman.GetUtcNow();

        // Hızlı senkron ayrı aralıkla kendi döngüsünde çalışır.
        var hizli = HizliDonguAsync(durdur);
        try
        {
            // Kasa açıldıktan kısa süre sonra bir kez dene, sonra belirlenen aralıkla.
            await Task.Delay(TimeSpan.FromSeconds(5), _zaman, durdur);

            while (!durdur.IsCancellationRequested)
            {
                // The check happens once per round, so renewal can lag by up to one round
                // interval. With 5 minutes and 60-second rounds, it fires on the first round after
                // 5 minutes.
                if (_zaman.GetUtcNow() - sonLisans >= lisansAraligi)
                {
                    sonLisans = _zaman.GetUtcNow();
                    var lisans = await _kapi.YenileAsync(durdur);
                    _log.LogInformation("Lisans kontrolü: {Durum}", lisans.Durum);
                }

                // The order is sync, then backup, then support queue; each step is awaited before
                // the next.
                await TurAsync(durdur);
                await YedekTuruAsync(durdur);
                await DestekKuyruguAsync(durdur);
                await Task.Delay(aralik, _zaman, durdur);
            }
        }
        catch (OperationCanceledException) when (durdur.IsCancellationRequested)
        {
        }

        // This waits for the fast loop to end too, so ExecuteAsync finishes only after both loops
        // have stopped.
        await hizli;
    }

    private async Task HizliDonguAsync(CancellationToken durdur)
    {
        var aralik = TimeSpan.FromSeconds(Math.Max(5, _ayar.GarsonSenkronAraligiSaniye));
        try
        {
            // The first quick sync waits 15 seconds, later than the main loop's 5-second start.
            await Task.Delay(TimeSpan.FromSeconds(15), _zaman, durdur);
            while (!durdur.IsCancellationRequested)
            {
                await HizliTurAsync(durdur);
                await Task.Delay(aralik, _zaman, durdur);
            }
        }
        catch (OperationCanceledException) when (durdur.IsCancellationRequested)
        {
        }
    }

    internal async Task HizliTurAsync(CancellationToken ct)
    {
        try
        {
            // Hızlı senkron gerekmiyorsa hiçbir şey yapılmaz.
            if (!await _motor.HizliSenkronGerekliMiAsync(ct)) return;
            var sonuc = await _motor.HizliTurAsync(ct);
            // The fast loop and TurAsync both set this timestamp, so it reflects whichever
            // succeeded last.
            if (sonuc.Calisti) SonBasariliUtc = _zaman.GetUtcNow().UtcDateTime;
        }
        catch (Exception hata) when (hata is not OperationCanceledException || !ct.IsCancellationRequested)
        {
            // The filter rethrows only a cancellation caused by ct. Any other error, including a
            // cancellation from another source, is logged at Debug and retried on the next
            // interval.
            _log.LogDebug("Hızlı garson senkronu atlandı: {Mesaj}", hata.Message);
        }
    }

    /// <summary>
    /// Bekleyen destek talepleri / mesajları sunucuya iletir.
    /// </summary>
    private async Task DestekKuyruguAsync(CancellationToken ct)
    {
        if (_destek is null)
        {
            return;
        }

        try
        {
            // The call returns the number of items sent, and a log line is written only when
            // something went out.
            var gonderilen = await _destek.KuyruguGonderAsync(ct);
            if (gonderilen > 0)
            {
                _log.LogInformation("Bekleyen {Sayi} destek talebi / mesajı gönderildi.", gonderilen);
            }
        }
        catch (Exception hata) when (hata is not OperationCanceledException || !ct.IsCancellationRequested)
        {
            _log.LogDebug("Destek kuyruğu gönderilemedi: {Mesaj}", hata.Message);
        }
    }

    /// <summary>
    /// Bulut güvenlik yedeğini gerekirse gönderir; hatası senkronizasyon turundan bağımsız
    /// ele alınır ve sonraki turda yeniden denenir.
    /// </summary>
    private async Task YedekTuruAsync(CancellationToken ct)
    {
        if (_yedek is null)
        {
            return;
        }

        try
        {
            await _yedek.GerekirseGonderAsync(ct);
        }
        catch (Exception hata) when (hata is not OperationCanceledException || !ct.IsCancellationRequested)
        {
            _log.LogWarning("Bulut güvenlik yedeği gönderilemedi; sonraki turda denenecek: {Hata}", hata.Message);
        }
    }

    internal async Task TurAsync(CancellationToken ct)
    {
        try
        {
            // When Calisti is false the round did not run, so the timestamp is kept, but the event
            // below still fires.
            var sonuc = await _motor.CalistirAsync(ct);
            if (sonuc.Calisti)
            {
                SonBasariliUtc = _zaman.GetUtcNow().UtcDateTime;
                // Rounds that sent and received nothing are not logged.
                if (sonuc.GonderilenFis + sonuc.GonderilenKart + sonuc.GonderilenHareket + sonuc.AlinanDegisiklik > 0)
                {
                    _log.LogInformation(
                        "Bulut senkronizasyonu: {Fis} fiş, {Kart} kart, {Hareket} hareket gönderildi; {Alinan} değişiklik alındı.",
                        sonuc.GonderilenFis, sonuc.GonderilenKart, sonuc.GonderilenHareket, sonuc.AlinanDegisiklik);
                }
            }

            // The event is raised for every returned result, whether or not it ran, and is skipped
            // when one of the caught errors occurs.
            TurTamamlandi?.Invoke(this, sonuc);
        }
        catch (BulutErisimHatasi hata)
        {
            // Bulut erişilemiyorsa sonraki turda yeniden denenir.
            _log.LogDebug("Bulut erişilemedi, sonraki turda denenecek: {Mesaj}", hata.Message);
        }
        catch (BulutLisansReddi hata)
        {
            _log.LogWarning("Senkronizasyon lisans nedeniyle reddedildi: {Mesaj}", hata.Message);
            // A rejection triggers an immediate license refresh instead of waiting for the license
            // interval; an error from this call escapes TurAsync.
            await _kapi.YenileAsync(ct);
        }
        catch (DbUpdateException hata)
        {
            // A failed local apply is logged as an error, and the next round tries again.
            _log.LogError(hata, "Buluttan gelen değişiklik yerel veritabanına uygulanamadı.");
        }
    }
}
