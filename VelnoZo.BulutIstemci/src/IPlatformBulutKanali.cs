using VelnoZo.Ortak.Platform;

namespace VelnoZo.BulutIstemci;

public interface IPlatformBulutKanali
{
    /// <summary>
    /// Null when this device has no identity or the cloud can't be reached or refuses.
    /// </summary>
    Task<PlatformKasaAyarlariDto?> AyarlarAsync(CancellationToken ct = default);

    /// <summary>
    /// Null when the cloud has no identifier for this device.
    /// </summary>
    Task<Guid?> KendiCihazIdAsync(CancellationToken ct = default);
    Task<BildirimYonlendirmeDto> YonlendirmeAsync(CancellationToken ct = default);

    Task<PlatformKabulYaniti> KabulAsync(Guid bulutId, CancellationToken ct = default);
    /// <summary>
    /// Reason is optional and may be null for stage changes that need none.
    /// </summary>
    Task<PlatformKabulYaniti> DurumAsync(Guid bulutId, PlatformSiparisAsamasi asama, string? sebep, CancellationToken ct = default);

    /// <summary>
    /// Null means the order was not saved to the cloud.
    /// </summary>
    Task<Guid?> SiparisKaydetAsync(PlatformSiparisDto s, CancellationToken ct = default);

    /// <summary>
    /// Returns the routing as stored, which may differ from what was sent.
    /// </summary>
    Task<BildirimYonlendirmeDto> YonlendirmeKaydetAsync(BildirimYonlendirmeDto m, CancellationToken ct = default);
}
