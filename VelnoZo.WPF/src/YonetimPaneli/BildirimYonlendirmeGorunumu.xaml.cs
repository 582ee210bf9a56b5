using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>Bildirim yönlendirme: terminaller ve platform siparişi sahibi kasa.</summary>
public partial class BildirimYonlendirmeGorunumu : UserControl
{
    public BildirimYonlendirmeGorunumu()
    {
        InitializeComponent();
    }
}
