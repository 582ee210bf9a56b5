using VelnoZo.Sunum.YonetimPaneli;
using VelnoZo.WPF.Pencereler.OnKasa;
using System.IO;
using System.Windows;
using System.Windows.Input;
using WpfMessageBox = System.Windows.MessageBox;
using WpfUserControl = System.Windows.Controls.UserControl;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>
/// Ürün bakımının WPF görünümü. Durum ve kaydetme mantığı
/// <see cref="UrunYonetimiViewModel"/> sınıfındadır; bu dosyadaki kod yalnız barkod odak
/// akışını, toplu işlem menüsünü ve resim sürükle/bırak işlemini yürütür.
/// </summary>
public partial class UrunYonetimiGorunumu : WpfUserControl
{
    /// <summary>
    /// Only the first dropped file's extension is checked against this list, lowercased, so ".PNG"
    /// also matches.
    /// </summary>
    private static readonly string[] ResimUzantilari = [".png", ".jpg", ".jpeg", ".bmp", ".gif", ".webp"];

    public UrunYonetimiGorunumu()
    {
        InitializeComponent();

        // Moving to a new view model must drop the handler on the old one, or a replaced view
        // model keeps pulling focus into this view.
        DataContextChanged += (_, e) =>
        {
            // Eski VM'nin olayından çıkılır, yeni VM'nin olayına abone olunur.
            if (e.OldValue is UrunYonetimiViewModel eski)
                eski.BarkodaOdaklanIstendi -= BarkodaOdaklan;
            if (e.NewValue is UrunYonetimiViewModel yeni)
                yeni.BarkodaOdaklanIstendi += BarkodaOdaklan;
        };

        Loaded += (_, _) =>
        {
            // Çift aboneliği önlemek için önce çıkar, sonra ekle.
            if (DataContext is not UrunYonetimiViewModel vm) return;
            // Loaded can fire again after Unloaded while DataContextChanged has already
            // subscribed; removing first keeps exactly one subscription.
            vm.BarkodaOdaklanIstendi -= BarkodaOdaklan;
            vm.BarkodaOdaklanIstendi += BarkodaOdaklan;
        };

        Unloaded += (_, _) =>
        {
            // Unloaded detaches so a view model that outlives the view does not hold it through
            // the event.
            if (DataContext is UrunYonetimiViewModel vm) vm.BarkodaOdaklanIstendi -= BarkodaOdaklan;
        };
    }

    /// <summary>
    /// VM barkoda odak istediğinde odak, girdi önceliğiyle barkod kutusuna taşınır
    /// ve kutunun içeriği seçilir.
    /// </summary>
    private void BarkodaOdaklan(object? sender, EventArgs e)
    {
        // Deferring at Input priority lets pending layout and the command that raised the request
        // finish before focus moves.
        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new Action(() =>
        {
            BarkodKutusu.Focus();
            Keyboard.Focus(BarkodKutusu);
            BarkodKutusu.SelectAll();
        }));
    }

    // Tarayıcının okuma sonunda gönderdiği Enter yalnız barkod kutusunda yakalanır;
    // odak Ad alanına geçer.
    private void BarkodKutusu_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key != Key.Enter) return;

        // Marking Enter handled stops it reaching default buttons or the grid after the scan.
        e.Handled = true;
        AdKutusu.Focus();
        Keyboard.Focus(AdKutusu);
        AdKutusu.SelectAll();
    }

    private void TopluIslem_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not System.Windows.Controls.Button button || button.ContextMenu is null)
            return;

        // The selected rows travel through Tag so the menu commands can bind to them.
        button.Tag = UrunTablosu.SelectedItems;
        button.ContextMenu.PlacementTarget = button;
        // A context menu lives outside the visual tree and does not inherit DataContext, so it is
        // copied explicitly.
        button.ContextMenu.DataContext = DataContext;
        button.ContextMenu.IsOpen = true;
    }

    /// <summary>
    /// Bırakılan ilk dosya desteklenen bir resim uzantısı taşıyorsa yolunu döndürür.
    /// Görselin çözülüp hazırlanması <see cref="WpfGorselSecici.Hazirla"/> içindedir.
    /// </summary>
    private static string? ResimDosyasi(DragEventArgs e)
    {
        // Any drop that is not a file list, or an empty list, yields null and the drop is refused.
        if (e.Data.GetData(DataFormats.FileDrop) is not string[] dosyalar
            || dosyalar.Length == 0
            || !ResimUzantilari.Contains(Path.GetExtension(dosyalar[0]).ToLowerInvariant()))
            return null;

        return dosyalar[0];
    }

    private void UrunResmi_DragOver(object sender, DragEventArgs e)
    {
        // DragOver and Drop use the same test, so a refused cursor matches an ignored drop.
        e.Effects = ResimDosyasi(e) is null ? DragDropEffects.None : DragDropEffects.Copy;
        e.Handled = true;
    }

    // async void olay işleyicisi: dosya okuma hataları yakalanıp kullanıcıya gösterilir.
    private async void UrunResmi_Drop(object sender, DragEventArgs e)
    {
        if (ResimDosyasi(e) is not { } yol || DataContext is not UrunYonetimiViewModel vm) return;

        try
        {
            // Dosya eşzamansız okunur; büyük dosya UI iş parçacığını kilitlemez.
            var ham = await File.ReadAllBytesAsync(yol);
            // Only IO, access and unsupported errors are caught; any other exception from
            // preparing or saving escapes the async void handler.
            var hazirlanan = WpfGorselSecici.Hazirla(ham);
            await vm.ResimVerisiyleKaydetAsync(hazirlanan);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or NotSupportedException)
        {
            WpfMessageBox.Show($"Resim okunamadı: {ex.Message}", "Ürün resmi",
                MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }
}
