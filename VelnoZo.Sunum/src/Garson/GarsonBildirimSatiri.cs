/*
 * One order line in a waiter notification; each flag is true only when its text is neither null
 * nor empty.
 */
using VelnoZo.BulutIstemci;

namespace VelnoZo.Sunum.Garson;

/// <summary>
/// Garson bildiriminde gösterilen bir sipariş satırı.
/// </summary>
public sealed record GarsonBildirimSatiri(string MiktarMetni, string UrunAdi, string Ozellikler, string Not,
    string Bolum)
{
    public bool OzellikVar => !string.IsNullOrEmpty(Ozellikler);
    public bool NotVar => !string.IsNullOrEmpty(Not);
    public bool BolumVar => !string.IsNullOrEmpty(Bolum);
}
