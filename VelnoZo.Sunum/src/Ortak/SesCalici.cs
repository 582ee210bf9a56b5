/*
 * Sound playback contract keyed by SesTuru, whose six kinds are numbered from 1.
 */
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.Ortak
{
    public interface ISesCalici
    {
        void Cal(SesTuru tur);
    }

    public enum SesTuru { BarkodOkundu = 1, BarkodHatasi, SatisTamamlandi, GarsonBildirimi, SiparisGeldi, OdemeOnaylandi }
}
