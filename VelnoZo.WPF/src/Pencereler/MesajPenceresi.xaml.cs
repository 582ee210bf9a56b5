/*
 * Shows a modal message with one OK button. The static Goster builds the window through the
 * private constructor, then either attaches it to an owner or centres it on screen. It then blocks
 * in ShowDialog until the button sets DialogResult.
 */
using System.Windows;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.WPF.Pencereler;

/// <summary>Başlık, metin ve türüne göre renkli şeritle tek düğmeli bilgi penceresi.</summary>
public partial class MesajPenceresi : Window
{
    private MesajPenceresi(string baslik, string mesaj, MesajTuru tur)
    {
        InitializeComponent();
        Title = baslik;
        BaslikMetni.Text = baslik;
        MesajMetni.Text = mesaj;
        // SetResourceReference keeps the strip tied to the brush key, so the strip follows a
        // replaced brush. Any MesajTuru other than the three named ones falls back to
        // VurguFircasi.
        TurSeridi.SetResourceReference(BackgroundProperty, tur switch
        {
            MesajTuru.Basari => "BasariFircasi",
            MesajTuru.Uyari => "UyariFircasi",
            MesajTuru.Hata => "HataFircasi",
            _ => "VurguFircasi"
        });
    }

    /// <summary>Mesajı modal gösterir; sahip yoksa pencere ekranın ortasında açılır.</summary>
    public static void Goster(Window? sahip, string baslik, string mesaj, MesajTuru tur)
    {
        var pencere = new MesajPenceresi(baslik, mesaj, tur);
        if (sahip is not null)
            pencere.Owner = sahip;
        else
            pencere.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        pencere.ShowDialog();
    }

    /// <summary>
    /// Setting DialogResult closes the window and lets ShowDialog return.
    /// </summary>
    private void Tamam_Click(object sender, RoutedEventArgs e) => DialogResult = true;
}
