using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>Masa ve salon alanı tanımları.</summary>
public partial class MasalarGorunumu : UserControl
{
    public MasalarGorunumu()
    {
        InitializeComponent();
    }
}
