using VelnoZo.Ortak.Fisler;

namespace VelnoZo.BulutIstemci;

public interface IFisPaylasici
{
    /// <summary>
    /// The sale id keys the share; the outcome is reported through the result rather than
    /// exceptions.
    /// </summary>
    Task<FisPaylasimSonucu> PaylasAsync(Guid satisId, PaylasilanFisDto fis, CancellationToken ct = default);
}
