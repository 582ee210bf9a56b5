/*
 * Print job states start at 1, so the default zero value names no state.
 */
namespace VelnoZo.Data.Varliklar;

public enum YazdirmaDurumu
{
    Bekliyor = 1,

    Basildi = 2,

    Basarisiz = 3,

    Iptal = 4
}
