using System.Windows;
using System.Windows.Controls;
using VelnoZo.Sunum.Garson;

namespace VelnoZo.WPF.Pencereler.Garson;

/// <summary>Üst şeritteki bildirim zili; listeyi kendi içinde gösterir.</summary>
public partial class BildirimZili : UserControl
{
    public BildirimZili()
    {
        InitializeComponent();
        // Clears the inherited DataContext so the bell binds to nothing until Bagla supplies a
        // centre.
        DataContext = null;
    }

    /// <summary>Zile görünür ViewModel’ı verir; merkez yoksa zil gizlenir.</summary>
    public void Bagla(BildirimMerkezi merkez)
    {
        DataContext = merkez;
        Visibility = merkez == null ? Visibility.Collapsed : Visibility.Visible;
    }

    /// <summary>
    /// Unchecking the bell closes the popup through its two-way IsOpen binding, so picking an entry
    /// dismisses the list.
    /// </summary>
    private void Kayit_Click(object sender, RoutedEventArgs e) => ZilDugmesi.IsChecked = false;
}
