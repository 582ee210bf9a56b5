/*
 * Three states numbered from 1, so default zero matches none.
 */
namespace VelnoZo.Data.Varliklar;

public enum BelgeDurumu
{
    Taslak = 1,
    Onaylandi = 2,
    Iptal = 3
}
