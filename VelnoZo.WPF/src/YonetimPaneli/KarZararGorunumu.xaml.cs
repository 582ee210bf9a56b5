using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>Kâr / zarar raporu ve nakit akışı.</summary>
public partial class KarZararGorunumu : UserControl
{
    public KarZararGorunumu()
    {
        InitializeComponent();
    }
}
