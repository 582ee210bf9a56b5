/*
 * Closes on the view model's KapatmaIstendi once loaded and loads the view model on Loaded. The
 * handler is detached when the window closes.
 */
using System.Windows;
using VelnoZo.Sunum.FavoriEkrani;

namespace VelnoZo.WPF.Pencereler.OnKasa;

/// <summary>Satış ekranından açılan favori ekranı düzenleyicisi.</summary>
public partial class FavoriEkraniPenceresi : Window
{
    public FavoriEkraniPenceresi(FavoriEkraniDuzenleyiciViewModel vm)
    {
        InitializeComponent();
        DataContext = vm;
        EventHandler kapat = (_, _) => { if (IsLoaded) Close(); };
        vm.KapatmaIstendi += kapat;
        Closed += (_, _) => vm.KapatmaIstendi -= kapat;
        Loaded += async (_, _) => await vm.YukleAsync();
    }
}
