/*
 * Binds the view model and starts its asynchronous load on Loaded. Closes when the view model
 * raises KapatmaIstendi, and unsubscribes on Closed.
 */
using System.Windows;
using VelnoZo.Sunum.OnKasa;

namespace VelnoZo.WPF.Pencereler.OnKasa;

/// <summary>Beklemeye alınmış sepetlerden birini seçip geri çağıran pencere.</summary>
public partial class BekleyenFislerPenceresi : Window
{
    public BekleyenFislerPenceresi(BekleyenFislerViewModel vm)
    {
        InitializeComponent();
        DataContext = vm;
        // IsLoaded skips Close for a request raised before the window has loaded.
        EventHandler kapat = (_, _) => { if (IsLoaded) Close(); };
        vm.KapatmaIstendi += kapat;
        // Detaching stops the view model from holding and calling a closed window.
        Closed += (_, _) => vm.KapatmaIstendi -= kapat;
        Loaded += async (_, _) => await vm.YukleAsync();
    }
}
