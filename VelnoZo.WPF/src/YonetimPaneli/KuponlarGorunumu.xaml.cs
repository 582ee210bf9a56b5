/*
 * The code-behind only loads the XAML markup.
 */
using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>Kuponlar ve damga kartları.</summary>
public partial class KuponlarGorunumu : UserControl
{
    public KuponlarGorunumu()
    {
        InitializeComponent();
    }
}
