using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>Gelen e-faturalar: kalem eşleme ve stoğa işleme.</summary>
public partial class EFaturaGorunumu : UserControl
{
    public EFaturaGorunumu()
    {
        InitializeComponent();
    }
}
