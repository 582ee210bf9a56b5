/*
 * One async call maps a KdvSorusuIstegi to a KdvAsistaniYaniti and can be cancelled.
 */
using VelnoZo.Ortak.Sozlesmeler;

namespace VelnoZo.BulutIstemci;

public interface IKdvAsistani
{
    Task<KdvAsistaniYaniti> SorAsync(KdvSorusuIstegi istek, CancellationToken ct = default);
}
