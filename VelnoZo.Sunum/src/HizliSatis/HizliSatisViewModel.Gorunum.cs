/*
 * Holds display state for the quick-sale view model: header labels, a receipt-printing toggle and
 * café grid layout values. Each value is a CommunityToolkit source-generated property that raises
 * a change notification when set, so bound views refresh.
 */
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.HizliSatis;

public sealed partial class HizliSatisViewModel : ObservableObject, IDisposable
{

    [ObservableProperty]
    public partial string KasaAdi { get; set; } = "Bilinmiyor";

    [ObservableProperty]
    public partial string PersonelAdi { get; set; } = "Bilinmiyor";

    [ObservableProperty]
    public partial string KullaniciAdi { get; set; } = "Kullanıcı";

    [ObservableProperty]
    public partial string RolAdi { get; set; } = "Kullanıcı";

    /// <summary>
    /// Setting this toggle also raises a change notification for FisYazdirMetni, so text derived
    /// from it refreshes at the same time.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(FisYazdirMetni))]
    public partial bool FisYazdirAcik { get; set; }

    [ObservableProperty]
    public partial bool KafeBos { get; set; }

    /// <summary>
    /// The café layout values keep these defaults, such as KafeSutun at 4 and KafeYaziBoyutu at 16,
    /// until other code assigns new values.
    /// </summary>
    [ObservableProperty]
    public partial double KafeKategoriYuksekligi { get; set; } = 110;

    [ObservableProperty]
    public partial int KafeSutun { get; set; } = 4;

    [ObservableProperty]
    public partial double KafeYaziBoyutu { get; set; } = 16;

    [ObservableProperty]
    public partial double KafeKartYuksekligi { get; set; } = 86;

    [ObservableProperty]
    public partial double KafeResimYuksekligi { get; set; } = 96;

    [ObservableProperty]
    public partial bool KafeResimGoster { get; set; } = true;

    [ObservableProperty]
    public partial bool KafeFiyatRozet { get; set; } = true;

}
