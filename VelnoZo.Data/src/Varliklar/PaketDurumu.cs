/*
 * Four states numbered from 1; default zero names none of them.
 */
namespace VelnoZo.Data.Varliklar;

public enum PaketDurumu
{
    Alindi = 1,
    Hazirlaniyor = 2,
    Kuryede = 3,
    TeslimEdildi = 4
}
