using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>Kasa devri ve vardiya açılışı.</summary>
public partial class KasaDevriGorunumu : UserControl
{
    public KasaDevriGorunumu()
    {
        InitializeComponent();
    }
}
