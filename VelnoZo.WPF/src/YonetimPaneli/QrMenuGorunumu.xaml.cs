/*
 * Both click handlers act only when DataContext is a QrMenuViewModel whose MenuAdresiVar is true,
 * and otherwise return without doing anything.
 */
using System.Windows;
using System.Windows.Controls;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>
/// QR Menü sekmesi. QR kartını yazdırır ve menü adresini panoya kopyalar.
/// </summary>
public partial class QrMenuGorunumu : UserControl
{
    public QrMenuGorunumu()
    {
        InitializeComponent();
    }

    private void NormalYazdir_Click(object sender, RoutedEventArgs e)
    {
        if (DataContext is not global::VelnoZo.Sunum.YonetimPaneli.QrMenuViewModel vm || !vm.MenuAdresiVar)
        {
            return;
        }

        var dlg = new PrintDialog();
        // ShowDialog returns bool?, so only an explicit true prints; cancelling gives false and
        // closing the dialog can give null, and in both cases nothing is printed.
        if (dlg.ShowDialog() == true)
        {
            dlg.PrintVisual(QrKarti, "VelnoZo QR menü kartı");
        }
    }

    private void Kopyala_Click(object sender, RoutedEventArgs e)
    {
        if (DataContext is global::VelnoZo.Sunum.YonetimPaneli.QrMenuViewModel vm && vm.MenuAdresiVar)
        {
            Clipboard.SetText(vm.MenuAdresi);
        }
    }
}
