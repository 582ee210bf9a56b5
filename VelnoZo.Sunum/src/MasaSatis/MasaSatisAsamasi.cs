/*
 * Two stages with explicit values 1 and 2, so default zero matches neither.
 */
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Sunum.MasaSatis
{
    public enum MasaSatisAsamasi { MasaGirisi = 1, Siparis = 2 }
}
