using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>KDV oranı önerisi ve kaynakları.</summary>
public partial class KdvAsistaniGorunumu : UserControl
{
    public KdvAsistaniGorunumu()
    {
        InitializeComponent();
    }
}
