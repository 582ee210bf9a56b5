/*
 * Wraps one adisyon line in the payment window so the user can pick a quantity to pay and see its
 * price. Artir, Azalt and the Secili toggle all change SecilenMiktar, which raises notices for the
 * selection texts and amount; MasaOdemeViewModel listens for these. The amount is the cumulative
 * share for paid-plus-selected minus the share already paid, so successive slices add up to the
 * share of the total quantity paid.
 */
using VelnoZo.Data.Ortak;
using VelnoZo.Donanim;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Servisler.Satislar;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.MasaSatis;

/// <summary>
/// Ödeme modalındaki bir kalem — satır-parça ödemenin temeli: seçilen miktar ile o miktarın
/// tutarını gösterir.
/// </summary>
public sealed partial class OdemeKalemiViewModel : ObservableObject
{
    public OdemeKalemiViewModel(AdisyonKalemiDetayi kalem) => Kalem = kalem;
    public AdisyonKalemiDetayi Kalem { get; }

    public Guid KalemId => Kalem.KalemId;
    public string UrunAdi => Kalem.UrunAdi;

    public IReadOnlyList<string> OzellikSatirlari => Kalem.Ozellikler
        .Select(o => "+ " + (o.EkFiyat > 0 ? o.Ad + " (+" + Bicim.Para(o.EkFiyat) + ")" : o.Ad)).ToList();
    public bool Ikram => Kalem.Ikram;
    public long KalanMiktar => Kalem.KalanMiktar;
    public bool OdenebilirMi => KalanMiktar > 0;

    /// <summary>Hızlı buton adımı: ondalıklı miktarda kalanın tamamı, adette 1 birim (1000).</summary>
    private long Adim => Kalem.OndalikliMi ? Math.Max(KalanMiktar, 1) : Olcekler.Miktar;

    public string KalanMetni => Kalem.TamamiOdendi ? "Ödendi"
        : Bicim.Miktar(KalanMiktar, Kalem.OndalikliMi) + " " + Kalem.BirimKisaAd + " kaldı";

    [ObservableProperty, NotifyPropertyChangedFor(nameof(Secili), nameof(SecilenMetni), nameof(SecilenTutar), nameof(SecilenTutarMetni))]
    private long _secilenMiktar; // kalan miktarı geçmez

    /// <summary>
    /// Setting Secili to true selects the entire remaining quantity, and setting it to false clears
    /// the selection.
    /// </summary>
    public bool Secili { get => SecilenMiktar > 0; set => SecilenMiktar = value ? KalanMiktar : 0; }
    public string SecilenMetni => Bicim.Miktar(SecilenMiktar, Kalem.OndalikliMi);
    /// <summary>Bu dilim için kasadan alınacak tutar: ödenmiş+seçilen ile ödenmiş miktarın orantısal tutar farkı.</summary>
    public long SecilenTutar => SecilenMiktar > 0
        ? Hesaplama.Oransal(Kalem.Tutar, Kalem.OdenenMiktar + SecilenMiktar, Kalem.Miktar) - Hesaplama.Oransal(Kalem.Tutar, Kalem.OdenenMiktar, Kalem.Miktar)
        : 0;
    public string SecilenTutarMetni => Bicim.Para(SecilenTutar);

    /// <summary>
    /// Clamped to KalanMiktar. For a decimal item with 750 remaining, Adim is 750, so one tap
    /// selects it all.
    /// </summary>
    [RelayCommand] public void Artir() => SecilenMiktar = Math.Min(KalanMiktar, SecilenMiktar + Adim);
    /// <summary>
    /// Clamped at zero, so a step larger than the current selection simply clears it.
    /// </summary>
    [RelayCommand] public void Azalt() => SecilenMiktar = Math.Max(0, SecilenMiktar - Adim);
}
