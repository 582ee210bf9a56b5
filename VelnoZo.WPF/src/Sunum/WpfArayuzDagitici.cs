/*
 * Queues async work onto the WPF UI thread at Input priority without waiting for it, logging
 * rather than rethrowing any exception from the work. With no current Application, the work is
 * silently dropped.
 */
using System.Windows;
using VelnoZo.Sunum.Ortak;
using Microsoft.Extensions.Logging;

namespace VelnoZo.WPF.Sunum;

/// <summary>IArayuzDagitici — WPF Dispatcher üzerinden UI thread'inde Task işlem çalıştırır.</summary>
internal sealed class WpfArayuzDagitici : IArayuzDagitici
{
    private readonly ILogger<WpfArayuzDagitici> _log;

    public WpfArayuzDagitici(ILogger<WpfArayuzDagitici> log) => _log = log;

    public void Calistir(Func<Task> islem)
    {
        var disp = Application.Current?.Dispatcher;
        if (disp is null) return;

        // The returned operation is discarded, so Calistir returns before the work has run.
        _ = disp.InvokeAsync(async () =>
        {
            try { await islem(); }
            catch (Exception ex) { _log.LogError(ex, "UI'ya aktarılan işlem başarısız oldu."); }
        }, System.Windows.Threading.DispatcherPriority.Input);
    }
}
