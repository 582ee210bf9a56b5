/*
 * Runs as a hosted background worker that, after a 20-second start delay, asks the shared
 * YazdirmaKuyrugu every 15 seconds to retry pending prints and logs how many were printed.
 */
using VelnoZo.Sunum.Yazdirma;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace VelnoZo.WPF.Altyapi;

/// <summary>
/// Yazıcı kuyruğunu 15 sn'de bir deneyen arka plan servisi.
/// Bekleyen fişleri her yoklamada basmayı dener.
/// </summary>
internal sealed class YazdirmaKuyruguCalisani : BackgroundService
{
    private readonly YazdirmaKuyrugu _kuyruk;
    private readonly ILogger<YazdirmaKuyruguCalisani> _log;

    public YazdirmaKuyruguCalisani(YazdirmaKuyrugu kuyruk, ILogger<YazdirmaKuyruguCalisani> log)
    {
        _kuyruk = kuyruk;
        _log = log;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        // Açılışta 20 sn'lik ısınma.
        try { await Task.Delay(TimeSpan.FromSeconds(20), stoppingToken); }
        catch (OperationCanceledException) { return; }

        using var timer = new PeriodicTimer(TimeSpan.FromSeconds(15));
        do
        {
            try
            {
                // The first attempt runs right after the warm-up, before any tick wait, and a
                // count of zero logs nothing.
                var adet = await _kuyruk.BekleyenleriDeneAsync(stoppingToken);
                if (adet > 0)
                    _log.LogInformation("Yazdırma kuyruğu: {Adet} bekleyen fiş basıldı.", adet);
            }
            catch (OperationCanceledException) { return; }
            catch (Exception ex)
            {
                _log.LogWarning(ex, "Yazdırma kuyruğu denenemedi");
            }
        }
        while (await timer.WaitForNextTickAsync(stoppingToken).ConfigureAwait(false));
    }
}
