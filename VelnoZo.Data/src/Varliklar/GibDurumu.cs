/*
 * Starts at Yok = 0, so an unset field reads as Yok.
 */
namespace VelnoZo.Data.Varliklar;

public enum GibDurumu
{
    Yok = 0,
    Bekliyor = 1,
    Gonderildi = 2,
    Hata = 3
}
