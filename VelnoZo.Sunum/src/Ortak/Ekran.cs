/*
 * Screens are numbered from 1 and the later members auto-increment, so MutfakEkrani is 7.
 */
namespace VelnoZo.Sunum.Ortak
{
    public enum Ekran { Giris = 1, EkranSecimi, HizliSatis, YonetimPaneli, MasaSatis, KafeModu, MutfakEkrani }
}
