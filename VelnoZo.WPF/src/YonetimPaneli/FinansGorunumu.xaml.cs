using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>Ödeme türleri, döviz kurları, banka hesapları, giderler ve yoğunluk.</summary>
public partial class FinansGorunumu : UserControl
{
    public FinansGorunumu()
    {
        InitializeComponent();
    }
}
