/*
 * Shows a legal text to accept, returning true on accept and false on reject; in view-only mode
 * the checkbox and reject button are hidden and the accept button becomes an enabled "Kapat"
 * button that still returns true.
 */
using System.Windows;

namespace VelnoZo.WPF.Pencereler;

public partial class YasalOnayPenceresi : Window
{
    public YasalOnayPenceresi(string metin, bool yalnizcaGoruntule = false)
    {
        InitializeComponent();

        MetinKutusu.Text = metin;

        if (yalnizcaGoruntule)
        {
            // Kabul edilmiş sürüm: aynı pencere salt okunur gösterilir.
            KabulKutusu.Visibility = Visibility.Collapsed;
            ReddetDugmesi.Visibility = Visibility.Collapsed;
            KabulDugmesi.Content = "Kapat";
            KabulDugmesi.IsEnabled = true;
            KabulDugmesi.ClearValue(IsEnabledProperty);
            AciklamaMetni.Text = "Kabul ettiğiniz yasal metinler. Güncel sürümler ve Çerez Politikası web sitemizde /yasal adresindedir.";
        }
    }

    private void Kabul_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
    }

    private void Reddet_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
    }
}
