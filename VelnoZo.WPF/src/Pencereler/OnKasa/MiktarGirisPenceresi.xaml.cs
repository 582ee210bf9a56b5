using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VelnoZo.Sunum.OnKasa;

namespace VelnoZo.WPF.Pencereler.OnKasa;

/// <summary>
/// Adet veya kg/lt ağırlık girişi. View model <see cref="MiktarGirisViewModel.KapatIstendi"/>
/// olayını tetiklediğinde pencere kapanır.
/// </summary>
public partial class MiktarGirisPenceresi : Window
{
    private readonly MiktarGirisViewModel _vm;

    public MiktarGirisPenceresi(MiktarGirisViewModel vm)
    {
        InitializeComponent();
        _vm = vm ?? throw new System.ArgumentNullException(nameof(vm));
        DataContext = vm;

        // The handler is removed on Closed so the view model does not keep the closed window
        // referenced or call Close on it again.
        vm.KapatIstendi += Kapat;
        Closed += (_, _) => vm.KapatIstendi -= Kapat;

        Loaded += (_, _) =>
        {
            MiktarKutusu.Focus();
            MiktarKutusu.SelectAll();
        };
    }

    /// <summary>
    /// Kullanıcı değeri klavyeden giriyor; view model'e elle düzenlendiği bildirilir.
    /// </summary>
    private void MiktarKutusu_PreviewTextInput(object sender, TextCompositionEventArgs e)
        => _vm.ElleDuzenlendi();

    private void Kapat(object? sender, System.EventArgs e)
    {
        // IsLoaded is false before showing and after closing, so an early or late close request
        // does nothing.
        if (IsLoaded)
            Close();
    }
}
