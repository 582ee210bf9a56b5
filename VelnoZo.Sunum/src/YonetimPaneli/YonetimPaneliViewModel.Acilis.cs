using CommunityToolkit.Mvvm.ComponentModel;

namespace VelnoZo.Sunum.YonetimPaneli;

// The opening target lives in its own part, so the sale screen that sets it does not need the
// whole panel (moved from YonetimPaneliViewModel.cs).
public sealed partial class YonetimPaneliViewModel : ObservableObject
{
    /// <summary>
    /// Yönetim Paneli'nin bir sonraki açılışında uygulanacak hedef;
    /// <c>BaslatAsync</c> ilk okumada tüketir.
    /// </summary>
    public static YonetimAcilisHedefi SonrakiAcilis { get; set; }
}
/// <summary>
/// Yönetim Paneli açılış hedefi (bkz. <see cref="YonetimPaneliViewModel.SonrakiAcilis"/>).
/// </summary>
public sealed record YonetimAcilisHedefi(string UrunArama = null);
