using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>
/// Stoklar sayfasındaki özet kart.
/// </summary>
public partial class StokPaneliKarti : UserControl
{
    /// <summary>
    /// Code-behind only loads the XAML; behaviour comes through bindings.
    /// </summary>
    public StokPaneliKarti()
    {
        InitializeComponent();
    }
}
