/*
 * Turns one delivery-board row into display text for a read-only grid button: a title, a detail
 * line, a status line and the label of the next status step, and it also carries the customer,
 * address and items for a new order.
 */
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.MasaSatis;

/// <summary>
/// Paket panosunda açık bir paketin ızgara düğmesi (salt-okunur).
/// </summary>
public sealed record PaketPanoDugmesi(PaketPanoSatiri Satir)
{
    /// <summary>
    /// Appends the customer name only when it is not blank, giving for example "Paket #42 · Ayşe"
    /// or just "Paket #42".
    /// </summary>
    public string Baslik =>
        $"Paket #{Satir.SiparisNo}" +
        (string.IsNullOrWhiteSpace(Satir.MusteriAdi) ? string.Empty : " · " + Satir.MusteriAdi);

    /// <summary>
    /// Blank parts are dropped before joining, so there is never a stray separator; with no address
    /// it shows just "Kurye: …".
    /// </summary>
    public string Ayrinti => string.Join(" · ",
        new[] { Satir.Adres, Satir.KuryeAdi is null ? null : "Kurye: " + Satir.KuryeAdi }
            .Where(s => !string.IsNullOrWhiteSpace(s)));

    /// <summary>
    /// A closed bill shows "ödendi" instead of the remaining amount.
    /// </summary>
    public string DurumMetni =>
        PaketServisViewModel.DurumAdi(Satir.Durum) +
        (Satir.AdisyonDurumu == AdisyonDurumu.Kapandi
            ? " · ödendi" : " · kalan " + Bicim.Para(Satir.Kalan));

    /// <summary>
    /// Labels the next step after the current status; any other status gets a dash.
    /// </summary>
    public string SonrakiMetni => Satir.Durum switch
    {
        PaketDurumu.Alindi => "Hazırlanıyor",
        PaketDurumu.Hazirlaniyor => "Kuryeye Ver",
        PaketDurumu.Kuryede => "Teslim Edildi",
        _ => "—",
    };
}

/// <summary>
/// Yeni paket siparişi için paket servisine iletilecek başlangıç verisi
/// (müşteri + adres + kalemler).
/// </summary>
public sealed record PaketSiparisBaslangici(
    Guid? MusteriId, string? MusteriAdi, string? Telefon,
    string? Adres, IReadOnlyList<TekrarKalemi> Kalemler);
