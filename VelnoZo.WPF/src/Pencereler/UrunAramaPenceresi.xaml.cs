/*
 * Product search window driven by the search box's keys: Enter either runs a search or picks the
 * selected result, arrows move through results, and double-click or the select button also pick.
 * The view model's close request sets DialogResult to true, which ends the modal dialog.
 */
using System.Windows;
using System.Windows.Input;
using VelnoZo.Sunum.UrunArama;

namespace VelnoZo.WPF.Pencereler;

/// <summary>
/// Ürün arama penceresi.
/// </summary>
public partial class UrunAramaPenceresi : Window
{
    private readonly UrunAramaViewModel _vm;
    /// <summary>
    /// Text of the last search started, so Enter can tell whether the shown results still match the
    /// box.
    /// </summary>
    private string? _sonAranan;

    public UrunAramaPenceresi(UrunAramaViewModel vm)
    {
        InitializeComponent();
        _vm = vm;
        DataContext = vm;

        // Ekran arayanın hazırladığı aramayla açılabilir: sonuçlar zaten
        // varsa Enter aynı aramayı yeniden yapmadan seçim yapar.
        if (vm.Sonuclar.Count > 0)
            _sonAranan = vm.AramaMetni;

        vm.KapatmaIstendi += (_, _) => DialogResult = true;
        Loaded += (_, _) =>
        {
            AramaKutusu.Focus();
            AramaKutusu.SelectAll();
        };
    }

    // Enter: önce aramayı çalıştırır; sonuç hazırsa seçip kapan.
    // Ok tuşlarıyla sonuçlar arasında gezilir.
    private async void AramaKutusu_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        switch (e.Key)
        {
            case Key.Enter:
                e.Handled = true;
                // Example: after searching "elma", _sonAranan is "elma"; typing "elmas" makes them
                // differ, so Enter searches again instead of selecting.
                if (_vm.Sonuclar.Count > 0 && _sonAranan == _vm.AramaMetni)
                    _vm.SecCommand.Execute(null);
                else
                {
                    _sonAranan = _vm.AramaMetni;
                    await _vm.AraAsync();
                }
                break;
            case Key.Down or Key.Up:
                e.Handled = true;
                if (_vm.Sonuclar.Count == 0) return;
                // With nothing selected i starts at -1, so Down picks index 0 and Up clamps to 0;
                // at the last item Down stays put.
                var i = _vm.SeciliSonuc is null ? -1 : _vm.Sonuclar.IndexOf(_vm.SeciliSonuc);
                i = e.Key == Key.Down ? Math.Min(_vm.Sonuclar.Count - 1, i + 1) : Math.Max(0, i - 1);
                _vm.SeciliSonuc = _vm.Sonuclar[i];
                SonucListesi.ScrollIntoView(_vm.SeciliSonuc);
                break;
        }
    }

    private void SonucListesi_MouseDoubleClick(object sender, MouseButtonEventArgs e) =>
        _vm.SecCommand.Execute(null);

    private void Sec_Click(object sender, RoutedEventArgs e) => _vm.SecCommand.Execute(null);
}
