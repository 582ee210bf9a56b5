/*
 * Support-request window. Goster builds a DestekViewModel from the registered IKasaDestek service
 * plus version, machine name and OS text, then shows the window modally. On Loaded, the view
 * model's load command fetches existing requests.
 */
using System.Windows;
using VelnoZo.BulutIstemci;
using VelnoZo.Sunum.Bulut;
using Microsoft.Extensions.DependencyInjection;

namespace VelnoZo.WPF.Pencereler.Bulut;

/// <summary>Destek talebi penceresi — konu/mesaj + talep listesi + yanıt yazışması.</summary>
public partial class DestekPenceresi : Window
{
    private readonly DestekViewModel _vm;

    public DestekPenceresi(DestekViewModel vm)
    {
        InitializeComponent();
        _vm = vm;
        DataContext = vm;

        // İlk açılışta mevcut talepleri çek.
        Loaded += async (_, _) => await _vm.YukleCommand.ExecuteAsync(null);
    }

    private void Kapat_Click(object sender, RoutedEventArgs e) => Close();

    /// <summary>Verilen ekran bilgisiyle destek penceresini açar.</summary>
    public static void Goster(IServiceProvider sp, string ekran,
        string? gonderenAdi = null)
    {
        var dest = sp.GetService<IKasaDestek>();
        // Without a registered support service the call does nothing and no window opens.
        if (dest is null) return;

        // Falls back to version 1.0 when the entry assembly or its version is unavailable.
        var surum = Ortak.Surum.Metin(System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version
                                      ?? new Version(1, 0));
        var cihaz = Environment.MachineName;
        var ekranDetayi = DestekViewModel.EkranDetayiOlustur(
            ekran, surum, cihaz, Environment.OSVersion.VersionString);

        var vm = new DestekViewModel(dest, ekranDetayi, gonderenAdi, surum, cihaz);
        var pencere = new DestekPenceresi(vm);
        // The currently active window becomes the owner, so the dialog stays above it; with no
        // window active, the dialog is centred on screen instead.
        var sahip = Application.Current?.Windows.OfType<Window>()
            .FirstOrDefault(w => w.IsActive);
        if (sahip is not null && !ReferenceEquals(sahip, pencere)) pencere.Owner = sahip;
        else pencere.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        pencere.ShowDialog();
    }
}
