/*
 * Four states with explicit values; Kapali is zero, so it is the default.
 */
namespace VelnoZo.BulutIstemci;

public enum KasaBildirimDurumu
{
    Kapali = 0,
    Baglaniyor = 1,
    Bagli = 2,
    YenidenDeniyor = 3,
}
