/*
 * Returns a read-only list of DonanimBilgisiDto entries from one synchronous call.
 */
using VelnoZo.Ortak.Sozlesmeler;

namespace VelnoZo.BulutIstemci;

public interface IDonanimEnvanteri
{
    IReadOnlyList<DonanimBilgisiDto> Listele();
}
