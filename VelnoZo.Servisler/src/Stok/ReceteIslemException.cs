/*
 * An exception that carries a message and a read-only flag, which is false unless the constructor
 * is given true.
 */
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Stok;

public sealed class ReceteIslemException : Exception
{
    public ReceteIslemException(string mesaj, bool yetkiYok = false) : base(mesaj) { YetkiYok = yetkiYok; }
    public bool YetkiYok { get; }
}
