/*
 * Renders the paper shown in the selected tab to PNG bytes for the view model through its
 * PngUretici delegate, and closes on the view model's KapatIstendi request.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using VelnoZo.Sunum.Fisler;

namespace VelnoZo.WPF.Pencereler.Fisler;

/// <summary>Fiş/fatura görsel önizlemesi; seçili sekmedeki kağıdı PNG olarak verir.</summary>
public partial class FisOnizlemePenceresi : Window
{
    public FisOnizlemePenceresi(FisOnizlemeViewModel vm)
    {
        InitializeComponent();
        DataContext = vm ?? throw new ArgumentNullException(nameof(vm));

        // PNG'yi pencere kendisi çiziyor.
        vm.PngUretici = () => Task.FromResult(PngUret());
        vm.KapatIstendi += Kapat;
        Closed += (_, _) => vm.KapatIstendi -= Kapat;
    }

    private void Kapat(object? sender, EventArgs e)
    {
        if (IsLoaded) Close();
    }

    /// <summary>Görünen biçimin kağıdını PNG'ye çevirir.</summary>
    internal byte[]? PngUret()
    {
        // Index 2 maps to DegisimKagit, 1 to A4Kagit, and any other value, including -1, to
        // RuloKagit.
        FrameworkElement? kagit = Sekmeler.SelectedIndex switch
        {
            2 => DegisimKagit,
            1 => A4Kagit,
            _ => RuloKagit
        };
        // A paper not yet laid out has a zero size, so null is returned rather than an empty
        // image.
        if (kagit is null || kagit.ActualWidth < 1 || kagit.ActualHeight < 1) return null;

        const double olcek = 2; // yüksek çözünürlük: baskıda net kalsın
        // At scale 2, a 300×500 paper renders as 600×1000 pixels at 192 DPI.
        var hedef = new RenderTargetBitmap(
            (int)Math.Ceiling(kagit.ActualWidth * olcek),
            (int)Math.Ceiling(kagit.ActualHeight * olcek),
            96 * olcek, 96 * olcek, System.Windows.Media.PixelFormats.Pbgra32);
        hedef.Render(kagit);

        var kodlayici = new PngBitmapEncoder();
        kodlayici.Frames.Add(BitmapFrame.Create(hedef));
        using var bellek = new MemoryStream();
        kodlayici.Save(bellek);
        return bellek.ToArray();
    }
}
