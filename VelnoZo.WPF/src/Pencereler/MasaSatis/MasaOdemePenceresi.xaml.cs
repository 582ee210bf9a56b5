/*
 * Hosts the table payment view model as the window's data context and closes the window when the
 * view model raises KapatIstendi. The handler is detached on Closed, so the view model stops
 * referencing a closed window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VelnoZo.Sunum.MasaSatis;

namespace VelnoZo.WPF.Pencereler.MasaSatis;

public partial class MasaOdemePenceresi : Window
{
    private readonly MasaOdemeViewModel _vm;

    public MasaOdemePenceresi(MasaOdemeViewModel vm)
    {
        InitializeComponent();
        _vm = vm ?? throw new ArgumentNullException(nameof(vm));
        DataContext = vm;
        vm.KapatIstendi += KapatIstendi;
        Closed += (_, _) => vm.KapatIstendi -= KapatIstendi;
    }

    private void KapatIstendi(object? sender, System.EventArgs e)
    {
        // The IsLoaded check skips Close when the request arrives while the window is not loaded.
        if (IsLoaded)
            Close();
    }

    /// <summary>
    /// Tutar bazlı ödeme seçildiğinde ürün bazlı ödeme kapatılır.
    /// </summary>
    private void TutarBazli_Checked(object sender, RoutedEventArgs e)
    {
        _vm.UrunBazli = false;
    }
}
