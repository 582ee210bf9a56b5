/*
 * Asks for one line of text. Metin is set only when Tamam_Click runs, so a cancelled dialog leaves
 * it empty.
 */
using System.Windows;

namespace VelnoZo.WPF.Pencereler.Diyaloglar;

/// <summary>Tek satır metin ister; onaylanan metin <see cref="Metin"/>'de kalır.</summary>
public partial class MetinGirisPenceresi : Window
{
    public MetinGirisPenceresi(string baslik, string etiket, string? varsayilan = null)
    {
        InitializeComponent();
        Title = baslik;
        EtiketMetni.Text = etiket;
        GirdiKutusu.Text = varsayilan ?? string.Empty;
        // Focus and select-all on load, so typing replaces the default text.
        Loaded += (_, _) =>
        {
            GirdiKutusu.Focus();
            GirdiKutusu.SelectAll();
        };
    }

    public string Metin { get; private set; } = string.Empty;

    private void Tamam_Click(object sender, RoutedEventArgs e)
    {
        Metin = GirdiKutusu.Text;
        DialogResult = true;
    }
}
