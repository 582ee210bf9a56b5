using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>
/// Stok & Depo sekmesi.
/// </summary>
public partial class StokYonetimiGorunumu : UserControl
{
    /// <summary>
    /// Code-behind only loads the XAML; behaviour comes through bindings.
    /// </summary>
    public StokYonetimiGorunumu()
    {
        InitializeComponent();
    }
}
