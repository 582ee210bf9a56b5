/*
 * Produces a byte array asynchronously, so the whole result is held in memory.
 */
namespace VelnoZo.BulutIstemci;

public interface IVeritabaniYedekUretici
{
    Task<byte[]> UretAsync(CancellationToken ct = default);
}
