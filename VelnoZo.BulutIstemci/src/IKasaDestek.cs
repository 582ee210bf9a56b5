/*
 * Every operation is asynchronous and takes an optional CancellationToken. It covers sending
 * requests and Guid-keyed replies, listing and fetching items, and counting and sending a queue.
 */
using VelnoZo.Ortak.Sozlesmeler;

namespace VelnoZo.BulutIstemci;

public interface IKasaDestek
{
    Task<bool> CihazTanimliMiAsync(CancellationToken ct = default);

    Task<DestekGonderimSonucu> TalepGonderAsync(DestekTalebiIstegi istek, CancellationToken ct = default);

    Task<DestekGonderimSonucu> YanitGonderAsync(Guid talepId, DestekYanitIstegi istek, CancellationToken ct = default);

    /// <summary>
    /// List and panel results come wrapped in OnbellekliSonuc, while the single lookup returns a
    /// nullable DTO instead.
    /// </summary>
    Task<OnbellekliSonuc<IReadOnlyList<DestekTalebiOzetiDto>>> TalepleriGetirAsync(CancellationToken ct = default);

    Task<DestekTalebiDto?> TalepGetirAsync(Guid talepId, CancellationToken ct = default);

    Task<int> BekleyenSayisiAsync(CancellationToken ct = default);

    Task<int> KuyruguGonderAsync(CancellationToken ct = default);

    Task<OnbellekliSonuc<GirisPaneliDto>> GirisPaneliAsync(CancellationToken ct = default);

    Task<IReadOnlyList<FaturaDto>> FaturalarAsync(CancellationToken ct = default);
}
