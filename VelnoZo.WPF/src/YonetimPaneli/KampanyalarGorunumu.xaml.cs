/*
 * The code-behind only loads the control's XAML.
 */
using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>Kampanya tanımları.</summary>
public partial class KampanyalarGorunumu : UserControl
{
    public KampanyalarGorunumu()
    {
        InitializeComponent();
    }
}
