/*
 * Wraps one kitchen order-item summary for the board. The readiness flag is copied into its own
 * observable field, so toggling it notifies the view without touching the summary. The text
 * properties read straight from the summary, and each Var flag lets the view hide an empty
 * feature, note or course line.
 */
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;

namespace VelnoZo.Sunum.Mutfak;

/// <summary>
/// Panodaki bir sipariş kalemi — miktar × ürün, özellikler, not, kurs ve Hazır işareti.
/// </summary>
public sealed partial class MutfakKalemSatiri : ObservableObject
{
    public MutfakKalemSatiri(MutfakKalemiOzeti k)
    {
        Ozet = k;
        // Setting the backing field directly starts the flag from the summary without raising a
        // change notification during construction.
        _hazir = k.Hazir;
    }

    public MutfakKalemiOzeti Ozet { get; }

    [ObservableProperty] private bool _hazir;

    /// <summary>
    /// The formatted quantity gets a trailing " ×" so it reads before the product name.
    /// </summary>
    public string MiktarMetni => Bicim.Miktar(Ozet.Miktar, Ozet.OndalikliMi) + " ×";
    public string UrunAdi => Ozet.UrunAdi;
    public string Ozellikler => Ozet.Ozellikler;
    public bool OzellikVar => !string.IsNullOrEmpty(Ozet.Ozellikler);
    public string Not => Ozet.Not;
    public bool NotVar => !string.IsNullOrEmpty(Ozet.Not);
    public string Kurs => Ozet.Kurs;
    public bool KursVar => !string.IsNullOrEmpty(Ozet.Kurs);
}
