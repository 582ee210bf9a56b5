/*
 * Code-behind for the product properties view that passes two UI events to the view model: a
 * selection change in the product grid and a click on a template list item. Both handlers read the
 * view model from DataContext and return without doing anything when it is not an
 * OzellikYonetimiViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VelnoZo.Sunum.YonetimPaneli;
using VelnoZo.Servisler.KatalogVeCari;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>
/// Ürün Özellikleri & Ek Ücretler — Setup sekmesinin içeriği.
/// </summary>
public partial class OzellikYonetimiGorunumu : UserControl
{
    public OzellikYonetimiGorunumu()
    {
        InitializeComponent();
    }

    private OzellikYonetimiViewModel? Vm => DataContext as OzellikYonetimiViewModel;

    /// <summary>
    /// SelectionChanged olayı yalnız gerçekten farklı bir satır gelince
    /// UrunSecAsync'i tetikler; ardından tablodaki seçim ViewModel'in
    /// SeciliUrun değeriyle eşitlenir.
    /// </summary>
    private async void Urun_SecimDegisti(object sender, SelectionChangedEventArgs e)
    {
        if (Vm is not { } vm || sender is not DataGrid tablo)
        {
            return;
        }

        // Skipping the row the view model already holds also stops a second UrunSecAsync when
        // setting SelectedItem below raises SelectionChanged again.
        if (tablo.SelectedItem is OzellikUrunSatiri satir && !ReferenceEquals(satir, vm.SeciliUrun))
        {
            await vm.UrunSecAsync(satir);

            // UrunSecAsync can leave SeciliUrun on a different row or null, so the grid is set
            // back to match it.
            if (!ReferenceEquals(tablo.SelectedItem, vm.SeciliUrun))
            {
                tablo.SelectedItem = vm.SeciliUrun;
            }
        }
    }

    private async void Sablon_Tiklandi(object sender, MouseButtonEventArgs e)
    {
        if (Vm is not { } vm)
        {
            return;
        }

        // Only ListBoxItem senders carrying a template card are handled.
        if (sender is ListBoxItem li && li.DataContext is OzellikSablonKarti kart)
        {
            await vm.SablonSecAsync(kart);
        }
    }
}
