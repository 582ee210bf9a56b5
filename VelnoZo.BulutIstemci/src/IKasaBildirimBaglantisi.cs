/*
 * Async-disposable link opened by BaglanAsync; YeniIs hands handlers a KasaBildirimi, Kapandi a
 * nullable Exception.
 */
using VelnoZo.Ortak.AnlikBildirim;

namespace VelnoZo.BulutIstemci;

public interface IKasaBildirimBaglantisi : IAsyncDisposable
{
    event Func<KasaBildirimi, Task> YeniIs;
    event Func<Exception?, Task> Kapandi;
    Task BaglanAsync(CancellationToken ct);
    Uri Adres { get; }
    Task KapatAsync();
}
