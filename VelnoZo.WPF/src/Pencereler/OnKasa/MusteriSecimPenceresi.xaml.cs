using System.Windows;
using System.Windows.Input;
using VelnoZo.Sunum.OnKasa;

namespace VelnoZo.WPF.Pencereler.OnKasa;

public partial class MusteriSecimPenceresi : Window
{
    private readonly MusteriSecimViewModel _vm;
    // En son arama yapılan metin. Enter, üzerinde arama yapılmış bir metinse yeniden arama
    // yapmadan seçer.
    private string? _sonAranan;

    public MusteriSecimPenceresi(MusteriSecimViewModel vm)
    {
        InitializeComponent();
        _vm = vm;
        DataContext = vm;
        // Önceki aramanın sonuçları duruyorsa aynı metin tekrar aranmasın.
        if (vm.Sonuclar.Count > 0)
            _sonAranan = vm.AramaMetni;

        // Setting DialogResult closes the modal window and makes ShowDialog return true; this
        // handler is never detached.
        vm.KapatmaIstendi += (_, _) => { DialogResult = true; };
        Loaded += (_, _) => { AramaKutusu.Focus(); AramaKutusu.SelectAll(); };
    }

    /// <summary>
    /// Enter: Metin henüz aranmadıysa arar, aranmışsa seçili sonucu seçer.
    /// Ok tuşları: Seçili sonuç aşağı/yukarı kaydırılır ve görünür hale getirilir.
    /// </summary>
    private async void AramaKutusu_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        switch (e.Key)
        {
            case Key.Enter:
                e.Handled = true;
                // Selects only when the results belong to exactly the current text; if the text
                // changed since the last search, Enter searches again.
                if (_vm.Sonuclar.Count > 0 && _sonAranan == _vm.AramaMetni)
                    _vm.SecCommand.Execute(null);
                else
                {
                    // Recorded before the await, so an Enter pressed during the search can select
                    // rather than start another search.
                    _sonAranan = _vm.AramaMetni;
                    await _vm.AraAsync();
                }
                break;
            case Key.Down:
            case Key.Up:
                e.Handled = true;
                if (_vm.Sonuclar.Count == 0)
                    break;
                // A missing selection gives -1, so Down picks the first row and Up clamps to it.
                // Example: 3 rows at index 2, Down stays at 2.
                var dizin = _vm.SeciliSonuc is null ? -1 : _vm.Sonuclar.IndexOf(_vm.SeciliSonuc);
                dizin = e.Key == Key.Down
                    ? System.Math.Min(_vm.Sonuclar.Count - 1, dizin + 1)
                    : System.Math.Max(0, dizin - 1);
                _vm.SeciliSonuc = _vm.Sonuclar[dizin];
                SonucTablosu.ScrollIntoView(_vm.SeciliSonuc);
                break;
        }
    }

    private void SonucTablosu_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        => _vm.SecCommand.Execute(null);

    private void Sec_Click(object sender, RoutedEventArgs e)
        => _vm.SecCommand.Execute(null);
}
