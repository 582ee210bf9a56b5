/*
 * Four outcomes with implicit values 0 to 3; Yenilendi is the default.
 */
namespace VelnoZo.BulutIstemci;

public enum LisansYenilemeDurumu
{
    Yenilendi,
    Cevrimdisi,
    Reddedildi,
    MuhurYok,
}
