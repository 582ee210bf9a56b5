/*
 * Modal choice dialog: clicking a preset button closes it with that button's text in Secim. When
 * free text is enabled, Tamam accepts the trimmed typed text instead.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VelnoZo.WPF.Pencereler.Diyaloglar;

/// <summary>Hazır seçenekler + isteğe bağlı serbest metin. Seçimi
/// <see cref="Secim"/>'de bırakıp DialogResult döner.</summary>
public partial class SecimPenceresi : Window
{
    public SecimPenceresi(string baslik, string etiket,
        IReadOnlyList<string> secenekler, bool serbestMetin)
    {
        InitializeComponent();
        Title = baslik;
        BaslikMetni.Text = baslik;
        EtiketMetni.Text = etiket;
        Secenekler.ItemsSource = secenekler;

        SerbestPanel.Visibility = serbestMetin ? Visibility.Visible : Visibility.Collapsed;
        // Tamam is only needed for typed text, so it shares the free-text panel's visibility.
        TamamDugmesi.Visibility = serbestMetin ? Visibility.Visible : Visibility.Collapsed;

        Loaded += (_, _) =>
        {
            if (serbestMetin) GirdiKutusu.Focus();
        };
    }

    public string Secim { get; private set; }

    private void Secenek_Click(object sender, RoutedEventArgs e)
    {
        Secim = (sender as Button)?.Content as string;
        // A button whose Content isn't a string leaves Secim null and closes the dialog with
        // false.
        DialogResult = Secim != null;
    }

    private void Tamam_Click(object sender, RoutedEventArgs e)
    {
        var metin = GirdiKutusu.Text.Trim();
        // Blank or whitespace-only input keeps the dialog open.
        if (metin.Length == 0) return;
        Secim = metin;
        DialogResult = true;
    }
}
