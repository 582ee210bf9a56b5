using System.Windows;
using System.Windows.Input;
using VelnoZo.Donanim;
using VelnoZo.Sunum.HizliSatis;
using VelnoZo.WPF.Altyapi;

namespace VelnoZo.WPF;

/// <summary>
/// Hızlı satış (ön kasa) ekranı; bütün akış <see cref="HizliSatisViewModel"/>'dadır. Klavye
/// emülasyonlu barkod okuyucunun tuşları pencere düzeyinde dinleyiciye verilir.
/// </summary>
public partial class MainWindow : Window
{
    private readonly IKlavyeBarkodDinleyici _dinleyici;
    private readonly SepetHizliIslemleri _hizliIslemler;

    public MainWindow(HizliSatisViewModel vm, IKlavyeBarkodDinleyici dinleyici)
    {
        InitializeComponent();
        DataContext = vm;
        _dinleyici = dinleyici;
        _hizliIslemler = new SepetHizliIslemleri(vm);
        Loaded += (_, _) => OdagiGeriVer();
        Closed += (_, _) => _dinleyici.Sifirla();
    }

    /// <summary>Klavye odağını barkod kutusuna geri verir (menü ve diyaloglardan sonra).</summary>
    public void OdagiGeriVer()
    {
        BarkodKutusu.Focus();
        Keyboard.Focus(BarkodKutusu);
    }

    // A key the reader claims as part of a barcode burst never reaches the focused control.
    private void Pencere_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        if (e.Text.Length == 1 && _dinleyici.KarakterIsle(e.Text[0], Environment.TickCount64))
            e.Handled = true;
    }

    private void Pencere_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter && _dinleyici.EnterIsle(Environment.TickCount64))
            e.Handled = true;
    }

    private void SepetListesi_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        => _hizliIslemler.Basladi(sender, e);

    private void SepetListesi_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        => _hizliIslemler.Bitti(sender, e);

    private void SatirIslemleri_Click(object sender, RoutedEventArgs e)
        => _hizliIslemler.DugmeyleAc(sender, e);
}
