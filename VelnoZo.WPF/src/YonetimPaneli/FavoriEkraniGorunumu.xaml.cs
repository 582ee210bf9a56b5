using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>Yönetim panelinde favori ekranı bölümü.</summary>
public partial class FavoriEkraniGorunumu : UserControl
{
    public FavoriEkraniGorunumu()
    {
        InitializeComponent();
    }
}
