/*
 * Two states from 1, so default zero names no state.
 */
namespace VelnoZo.Data.Varliklar;

public enum VardiyaDurumu
{
    Acik = 1,
    Kapali = 2
}
