/*
 * Async navigation to an Ekran value or logout, plus message kinds numbered 0 to 3.
 */
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Sunum.Ortak
{
    public interface IGezinmeServisi
    {
        Task GitAsync(Ekran ekran);
        Task CikisYapAsync();
    }

    public enum MesajTuru { Bilgi = 0, Basari = 1, Uyari = 2, Hata = 3 }
}
