using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>Ayarlar merkezi: sekmeler, katalogdaki ayarlar, kategoriler, lisans ve sistem, personel, platformlar, bildirim yönlendirme, sıfırlama.</summary>
public partial class AyarlarMerkeziGorunumu : UserControl
{
    public AyarlarMerkeziGorunumu()
    {
        InitializeComponent();
    }
}
