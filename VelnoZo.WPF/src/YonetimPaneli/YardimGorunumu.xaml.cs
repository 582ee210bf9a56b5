using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>
/// Yardım sayfası görünümü; arka plan kodu yalnız bileşeni yükler.
/// </summary>
public partial class YardimGorunumu : UserControl
{
    /// <summary>
    /// Layout and bindings come entirely from the markup.
    /// </summary>
    public YardimGorunumu()
    {
        InitializeComponent();
    }
}
