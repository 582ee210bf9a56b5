using System.Windows;
using VelnoZo.Sunum.Bulut;

namespace VelnoZo.WPF.Pencereler.Bulut;

/// <summary>Güncelleme diyaloğu — sürüm notu, ilerleme çubuğu, duruma göre düğmeler.</summary>
public partial class GuncellemePenceresi : Window
{
    private readonly GuncellemeViewModel _vm;

    public GuncellemePenceresi(GuncellemeViewModel vm)
    {
        InitializeComponent();
        DataContext = _vm = vm;

        _vm.Hazir += (_, klasor) =>
        {
            // The folder is recorded before DialogResult closes the window, so the caller can read
            // it after ShowDialog returns.
            HazirlikKlasoru = klasor;
            DialogResult = true;
        };

        // Hata çıkınca "Şimdi değil" düğmesi görünür olur; pencere kilitli kalmaz.
        _vm.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(GuncellemeViewModel.HataVar) && _vm.HataVar)
                SonraDugmesi.Visibility = Visibility.Visible;
        };

        // Zorunlu güncelleme ertelenemez; pencere açılınca güncelleme kendiliğinden başlar.
        if (vm.Zorunlu)
        {
            // The label matters only if an error later makes the button visible, and then it lets
            // the user continue.
            SonraDugmesi.Content = "Devam et";
            SonraDugmesi.Visibility = Visibility.Collapsed;
            // Runs the mandatory update once the window has loaded, so the dialog is already
            // visible while it works.
            Loaded += (_, _) => _vm.GuncelleCommand.Execute(null);
        }
    }

    /// <summary>Güncelleme hazır olduğunda hazırlanan klasörün yolu.</summary>
    public string? HazirlikKlasoru { get; private set; }

    private void Sonra_Click(object sender, RoutedEventArgs e) => DialogResult = false;
}
