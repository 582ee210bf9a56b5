/*
 * The code-behind only loads the XAML; it holds no logic of its own.
 */
using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>Ürün özellik (seçenek) düzenleyicisi.</summary>
public partial class OzellikDuzenleyiciGorunumu : UserControl
{
    public OzellikDuzenleyiciGorunumu()
    {
        InitializeComponent();
    }
}
