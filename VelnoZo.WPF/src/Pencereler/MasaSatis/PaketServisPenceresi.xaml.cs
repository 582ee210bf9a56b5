/*
 * Binds the package service view model as data context and closes the window on its KapatIstendi
 * request, detaching that handler once closed.
 */
using System;
using System.Windows;
using VelnoZo.Sunum.MasaSatis;

namespace VelnoZo.WPF.Pencereler.MasaSatis;

public partial class PaketServisPenceresi : Window
{
    public PaketServisPenceresi(PaketServisViewModel vm)
    {
        InitializeComponent();
        DataContext = vm ?? throw new ArgumentNullException(nameof(vm));
        vm.KapatIstendi += Kapat;
        Closed += (_, _) => vm.KapatIstendi -= Kapat;
    }

    private void Kapat(object? sender, EventArgs e)
    {
        if (IsLoaded)
            Close();
    }
}
