using VelnoZo.Servisler.MasaSatis;

namespace VelnoZo.Servisler.Platform;

/// <summary>
/// Platform siparişinin kabulüyle oluşan adisyon; <see cref="Baslik"/> ve <see cref="Kalemler"/>
/// yönlendirme ve baskı için taşınır.
/// </summary>
public sealed record PlatformKabulSonucu(
    Guid AdisyonId,
    string Baslik,
    IReadOnlyList<YonlendirilecekKalem> Kalemler)
{
    /// <summary>
    /// Sipariş yerel adisyona dönüştü ama <i>platforma kabul bildirimi gitmedi</i>. Null değilse kasiyer
    /// ekranı bunu uyarı olarak gösterir: sipariş gerçek platformda hâlâ bekliyor görünür.
    /// </summary>
    public string? BildirimHatasi { get; init; }
}
