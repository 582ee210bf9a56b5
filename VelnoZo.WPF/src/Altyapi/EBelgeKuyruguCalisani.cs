/*
 * Runs as a hosted background worker that, after a 45-second start delay, processes the e-document
 * queue once a minute. Each pass opens its own database context from the factory, wraps it in a
 * new EBelgeServisi with the shared integrator, and calls IsleAsync with 50. A failed pass is
 * logged and retried on the next tick.
 */
using VelnoZo.Data;
using VelnoZo.Servisler.EBelge;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace VelnoZo.WPF.Altyapi;

/// <summary>
/// e-Belge temel kuyruğunu periyodik (1 dk) olarak çekip provider'a gönderen arka plan
/// servisi.
/// </summary>
internal sealed class EBelgeKuyruguCalisani : BackgroundService
{
    private readonly IDbContextFactory<PosDbContext> _fabrika;
    private readonly IEBelgeEntegratoru _entegrator;
    private readonly ILogger<EBelgeKuyruguCalisani> _log;

    public EBelgeKuyruguCalisani(
        IDbContextFactory<PosDbContext> fabrika,
        IEBelgeEntegratoru entegrator,
        ILogger<EBelgeKuyruguCalisani> log)
    {
        _fabrika = fabrika;
        _entegrator = entegrator;
        _log = log;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        // Açılışta 45 sn'lik ısınma.
        try { await Task.Delay(TimeSpan.FromSeconds(45), stoppingToken); }
        catch (OperationCanceledException) { return; }

        // Because this is a do-while, the first pass runs right after the warm-up and later passes
        // wait for each one-minute tick.
        using var timer = new PeriodicTimer(TimeSpan.FromMinutes(1));
        do
        {
            try
            {
                // A fresh context per pass carries no tracked entities between passes, and await
                // using disposes it when the pass ends.
                await using var ctx = await _fabrika.CreateDbContextAsync(stoppingToken);
                var servis = new EBelgeServisi(ctx, _entegrator, null);
                await servis.IsleAsync(50, stoppingToken);
            }
            catch (OperationCanceledException) when (stoppingToken.IsCancellationRequested) { return; }
            catch (Exception ex)
            {
                _log.LogWarning(ex, "e-Belge kuyruğu işlenemedi");
            }
        }
        while (await timer.WaitForNextTickAsync(stoppingToken).ConfigureAwait(false));
    }
}
