using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VelnoZo.Sunum.YonetimPaneli;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>
/// "Tüm Yapılanlar" sekmesinin görünümü. Görünüme özel olan tek şey
/// koda dökülür: çift tıklama ya da Enter ile seçili kaydın ayrıntısını açmak.
/// Liste iş mantığı <see cref="TumYapilanlarViewModel"/> içinde.
/// </summary>
public partial class TumYapilanlarGorunumu : UserControl
{
    public TumYapilanlarGorunumu()
    {
        InitializeComponent();
    }

    private void Ac()
    {
        // Nothing opens when no record is selected.
        if (DataContext is TumYapilanlarViewModel vm && vm.SeciliKayit is { } kayit)
        {
            vm.AyrintiAcCommand.Execute(kayit);
        }
    }

    private void Tablo_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        => Ac();

    private void Tablo_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key != Key.Enter)
        {
            return;
        }

        // PreviewKeyDown marks Enter handled before the DataGrid sees it, so the default move to
        // the next row does not change the selection before the detail opens.
        e.Handled = true;
        Ac();
    }
}
