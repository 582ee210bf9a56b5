/*
 * Immutable records for an external platform item row and its option rows, each holding a nullable
 * link id beside the external key and names.
 */
using VelnoZo.Ortak.Platform;

namespace VelnoZo.Servisler.Platform;

public sealed record PlatformSecenekEslemeSatiri(
    string Anahtar,
    string Grup,
    string Ad,
    Guid? OzellikId);

public sealed record PlatformUrunEslemeSatiri(
    string Platform,
    string DisUrunKodu,
    string DisUrunAdi,
    Guid? UrunId,
    string UrunAdi,
    int Siparis,
    IReadOnlyList<PlatformSecenekEslemeSatiri> Secenekler)
{
    /// <summary>
    /// Looked up from the catalogue on every read rather than stored in the record.
    /// </summary>
    public string PlatformAdi => PlatformKatalogu.Ad(Platform);

    /// <summary>Kalem bir kasa ürününe eşlenmiş mi.</summary>
    public bool Eslesti => UrunId is not null;
}
