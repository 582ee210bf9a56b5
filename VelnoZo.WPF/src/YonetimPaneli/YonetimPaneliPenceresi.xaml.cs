using VelnoZo.Sunum.YonetimPaneli;
using System.Windows;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>
/// Yönetim paneli penceresi. Durum ve veri yükleme paylaşılan ViewModel'dedir;
/// pencere yüklendiğinde ViewModel başlatılır.
/// </summary>
public partial class YonetimPaneliPenceresi : Window
{
    public YonetimPaneliPenceresi(YonetimPaneliViewModel vm)
    {
        InitializeComponent();
        DataContext = vm;
        // Startup runs on every Loaded; an exception there escapes the async void handler.
        Loaded += async (_, _) => await vm.BaslatAsync();
    }
}
