using System.Windows;
using System.Windows.Input;
using VelnoZo.Sunum.Bulut;
using VelnoZo.Sunum.Oturum;

namespace VelnoZo.WPF.Pencereler.Oturum;

/// <summary>
/// Personel + PIN giriş ekranı; bulut destek servisi varsa yanında bilgi paneli ve destek talebi.
/// </summary>
public partial class GirisPenceresi : Window
{
    private readonly GirisViewModel _vm;
    private readonly Action? _destekAc;

    public GirisPenceresi(GirisViewModel vm, GirisBilgiPaneliViewModel? bilgiPaneli, Action? destekAc)
    {
        InitializeComponent();
        _vm = vm;
        _destekAc = destekAc;
        DataContext = vm;
        // Without the support service the info panel and the support button are hidden.
        BilgiPaneli.DataContext = bilgiPaneli;
        BilgiPaneli.Visibility = bilgiPaneli is null ? Visibility.Collapsed : Visibility.Visible;
        DestekDugmesi.Visibility = destekAc is null ? Visibility.Collapsed : Visibility.Visible;
        Loaded += async (_, _) =>
        {
            await vm.YukleAsync();
            if (bilgiPaneli is not null)
                await bilgiPaneli.YukleAsync();
        };
    }

    /// <summary>Klavyeden girilen rakamlar PIN'e eklenir (kod kutusu odaktayken değil).</summary>
    private void Pencere_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        if (KodKutusu.IsKeyboardFocused || e.Text.Length != 1 || !char.IsDigit(e.Text[0]))
            return;
        _vm.Rakam(e.Text);
        e.Handled = true;
    }

    private void Pencere_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter && _vm.GirisCommand.CanExecute(null))
        {
            _vm.GirisCommand.Execute(null);
            e.Handled = true;
        }
        else if (e.Key == Key.Back && !KodKutusu.IsKeyboardFocused)
        {
            _vm.GeriSil();
            e.Handled = true;
        }
    }

    private void Destek_Click(object sender, RoutedEventArgs e) => _destekAc?.Invoke();
}
