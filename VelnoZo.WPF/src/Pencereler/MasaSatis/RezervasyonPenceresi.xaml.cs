/*
 * Shows the reservation view model and closes on its KapatIstendi request. The handler is removed
 * on Closed, so the view model no longer holds a reference to a closed window.
 */
using System;
using System.Windows;
using VelnoZo.Sunum.MasaSatis;

namespace VelnoZo.WPF.Pencereler.MasaSatis;

public partial class RezervasyonPenceresi : Window
{
    public RezervasyonPenceresi(RezervasyonViewModel vm)
    {
        InitializeComponent();
        DataContext = vm ?? throw new ArgumentNullException(nameof(vm));
        vm.KapatIstendi += Kapat;
        Closed += (_, _) => vm.KapatIstendi -= Kapat;
    }

    /// <summary>
    /// Pencere yüklenmişse kapatılır.
    /// </summary>
    private void Kapat(object? sender, EventArgs e)
    {
        if (IsLoaded)
            Close();
    }
}
