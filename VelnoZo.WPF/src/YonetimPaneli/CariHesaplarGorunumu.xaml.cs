using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>Müşteri ve tedarikçi cari hesapları.</summary>
public partial class CariHesaplarGorunumu : UserControl
{
    public CariHesaplarGorunumu()
    {
        InitializeComponent();
    }
}
