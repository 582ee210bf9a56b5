/*
 * Holds part of the quick-sale view model's observable state, where generated properties and
 * change hooks re-announce dependent display values and refresh the paging commands' enabled
 * state. The receipt-print and serial-sale toggles are saved only after their loaded flags are
 * set.
 */
using VelnoZo.Servisler.Cariler;
using CommunityToolkit.Mvvm.ComponentModel;

namespace VelnoZo.Sunum.HizliSatis;

public sealed partial class HizliSatisViewModel : ObservableObject, IDisposable
{
    /// <summary>
    /// The page count starts at 1, and each change re-queries whether the previous and next page
    /// commands can run.
    /// </summary>
    [NotifyPropertyChangedFor(nameof(SayfaMetni))]
    [NotifyPropertyChangedFor(nameof(SayfalamaGorunur))]
    [NotifyCanExecuteChangedFor(nameof(OncekiSayfaCommand))]
    [NotifyCanExecuteChangedFor(nameof(SonrakiSayfaCommand))]
    [ObservableProperty]
    private int _sayfaSayisi = 1;

    [NotifyPropertyChangedFor(nameof(IzgaraBosMetni))]
    [ObservableProperty]
    private bool _izgaraBos = true;

    [NotifyPropertyChangedFor(nameof(SeriSatisMetni))]
    [ObservableProperty]
    private bool _seriSatisAcik;

    [ObservableProperty]
    private string _geriAlMetni = "Geri al kullanılamaz";

    /// <summary>
    /// Both row-count and button-height changes must raise FavoriAlanYuksekligi's notification,
    /// since it is announced only from these hooks.
    /// </summary>
    partial void OnFavoriSatirChanged(int value)
    {
        OnPropertyChanged(nameof(FavoriAlanYuksekligi));
    }

    partial void OnFavoriDugmeYuksekligiChanged(double value)
    {
        OnPropertyChanged(nameof(FavoriAlanYuksekligi));
    }

    /// <summary>
    /// Change and remaining-cash values and their texts are re-announced whenever the grand total
    /// changes.
    /// </summary>
    partial void OnGenelToplamChanged(long value)
    {
        OnPropertyChanged(nameof(ParaUstu));
        OnPropertyChanged(nameof(ParaUstuMetni));
        OnPropertyChanged(nameof(KalanNakit));
        OnPropertyChanged(nameof(KalanNakitMetni));
    }

    partial void OnFisYazdirAcikChanged(bool value)
    {
        // Until _fisAnahtariYuklendi is set, toggles are not saved, so a value assigned while
        // loading is not written back.
        if (!_fisAnahtariYuklendi)
        {
            return;
        }

        // The save task is discarded, so the handler neither waits for it nor observes its
        // exceptions.
        _ = FisAnahtariniKaydetAsync(value);
    }

    partial void OnSonCagriNoChanged(int? value)
    {
        OnPropertyChanged(nameof(SonCagriMetni));
        OnPropertyChanged(nameof(SonCagriVar));
    }

    partial void OnSeriSatisAcikChanged(bool value)
    {
        // This follows the same load gate as the receipt toggle, using _seriSatisYuklendi.
        if (_seriSatisYuklendi)
        {
            _ = SeriSatisKaydetAsync(value);
        }
    }
}
