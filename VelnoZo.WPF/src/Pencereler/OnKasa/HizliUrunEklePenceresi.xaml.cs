using System.Windows;
using VelnoZo.Sunum.OnKasa;

namespace VelnoZo.WPF.Pencereler.OnKasa;

/// <summary>Okunan ama tanımsız barkod için ürünü kasada hızlıca tanımlayan pencere.</summary>
public partial class HizliUrunEklePenceresi : Window
{
    private readonly HizliUrunEkleViewModel _vm;

    public HizliUrunEklePenceresi(HizliUrunEkleViewModel vm)
    {
        InitializeComponent();
        _vm = vm;
        DataContext = vm;
        vm.KapatmaIstendi += Kapat;
        Closed += (_, _) => vm.KapatmaIstendi -= Kapat;
        Loaded += async (_, _) =>
        {
            AdKutusu.Focus();
            await vm.YukleAsync();
        };
    }

    // A failed save leaves its message on the view model and the window open.
    private async void Kaydet_Click(object sender, RoutedEventArgs e) => await _vm.KaydetAsync();

    private void Kapat(object? sender, EventArgs e)
    {
        if (IsLoaded)
            DialogResult = true;
    }
}
