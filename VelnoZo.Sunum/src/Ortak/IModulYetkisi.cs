/*
 * Boolean check of whether a module, named by a string, is open.
 */
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Sunum.Ortak
{
    public interface IModulYetkisi
    {
        bool AcikMi(string modul);
    }
}
