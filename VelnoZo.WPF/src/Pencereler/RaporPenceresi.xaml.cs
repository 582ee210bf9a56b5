using System.Windows;

namespace VelnoZo.WPF.Pencereler;

/// <summary>
/// Biçimsiz metin raporları için başlık + metin kutusu gösteren pencere.
/// </summary>
public partial class RaporPenceresi : Window
{
    public RaporPenceresi(string baslik, IReadOnlyList<string> satirlar)
    {
        InitializeComponent();
        Title = baslik;
        BaslikMetni.Text = baslik;
        // Lines are joined with the platform newline so the text box shows one report line per
        // row.
        RaporMetni.Text = string.Join(Environment.NewLine, satirlar);
        // Focus waits for Loaded, because the text box cannot take keyboard focus before the
        // window is shown.
        Loaded += (_, _) => RaporMetni.Focus();
    }
}
