using System.Windows;
using VelnoZo.Sunum.Oturum;

namespace VelnoZo.WPF.Pencereler.Oturum;

/// <summary>Kullanıcı kodu ve PIN ister; onaylananlar <see cref="Giris"/>'te kalır.</summary>
public partial class PinGirisPenceresi : Window
{
    public PinGirisPenceresi(string baslik, string aciklama, string? hata)
    {
        InitializeComponent();
        Title = baslik;
        BaslikMetni.Text = baslik;
        AciklamaMetni.Text = aciklama;
        HataMetni.Text = hata ?? string.Empty;
        HataMetni.Visibility = string.IsNullOrEmpty(hata) ? Visibility.Collapsed : Visibility.Visible;
        Loaded += (_, _) => KodKutusu.Focus();
    }

    public PinGirisi? Giris { get; private set; }

    private void Tamam_Click(object sender, RoutedEventArgs e)
    {
        // An empty PIN keeps the dialog open.
        if (PinKutusu.Password.Length == 0)
        {
            PinKutusu.Focus();
            return;
        }
        Giris = new PinGirisi(KodKutusu.Text.Trim(), PinKutusu.Password);
        DialogResult = true;
    }
}

/// <summary>IPinGirisDiyalogu'nun WPF gerçeklemesi: her istekte modal PIN penceresi açar.</summary>
internal sealed class WpfPinGirisDiyalogu : IPinGirisDiyalogu
{
    public Task<PinGirisi?> PinIsteAsync(string baslik, string aciklama, string? hata = null)
    {
        var app = Application.Current;
        // The dialog's owner is the active window, else the main window, when it is loaded.
        var sahip = app?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? app?.MainWindow;
        var pencere = new PinGirisPenceresi(baslik, aciklama, hata);
        if (sahip is { IsLoaded: true })
            pencere.Owner = sahip;
        else
            pencere.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        return Task.FromResult(pencere.ShowDialog() == true ? pencere.Giris : null);
    }
}
