using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>Favori (hızlı satış) ekranının sekme ve döşeme düzenleyicisi; satış ekranından ve yönetim panelinden açılır.</summary>
public partial class FavoriEkraniDuzenleyiciGorunumu : UserControl
{
    public FavoriEkraniDuzenleyiciGorunumu()
    {
        InitializeComponent();
    }
}
