using VelnoZo.Ortak.Fisler;

namespace VelnoZo.BulutIstemci;

public interface IFisPaylasici
{
    /// <summary>
    /// The sale id keys the share; a refused share or an unreachable cloud is thrown as
    /// BulutIstekHatasi.
    /// </summary>
    Task<FisPaylasimSonucu> PaylasAsync(Guid satisId, PaylasilanFisDto fis, CancellationToken ct = default);
}
