/*
 * Four states starting at 1, so default zero is unnamed.
 */
namespace VelnoZo.Data.Varliklar;

public enum RezervasyonDurumu
{
    Bekliyor = 1,
    Geldi = 2,
    Iptal = 3,
    Gelmedi = 4
}
