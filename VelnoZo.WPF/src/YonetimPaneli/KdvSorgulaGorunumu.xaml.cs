/*
 * The code-behind does nothing beyond loading its XAML.
 */
using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>KDV oranı sorgulama.</summary>
public partial class KdvSorgulaGorunumu : UserControl
{
    public KdvSorgulaGorunumu()
    {
        InitializeComponent();
    }
}
