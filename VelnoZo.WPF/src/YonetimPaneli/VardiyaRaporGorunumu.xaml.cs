using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>
/// Vardiya raporu görünümü; arka plan kodu yalnız bileşeni yükler.
/// </summary>
public partial class VardiyaRaporGorunumu : UserControl
{
    /// <summary>
    /// Layout and bindings come entirely from the markup.
    /// </summary>
    public VardiyaRaporGorunumu()
    {
        InitializeComponent();
    }
}
