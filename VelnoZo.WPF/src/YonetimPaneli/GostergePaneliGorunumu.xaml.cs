using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>Gösterge paneli: günün cirosu, ödeme ve kanal dağılımı, kritik stok.</summary>
public partial class GostergePaneliGorunumu : UserControl
{
    public GostergePaneliGorunumu()
    {
        InitializeComponent();
    }
}
