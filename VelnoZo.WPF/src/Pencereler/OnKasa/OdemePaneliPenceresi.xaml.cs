/*
 * Binds the payment panel view model, puts focus in the amount box on load, and closes when the
 * view model asks, dropping that subscription once closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VelnoZo.Sunum.HizliSatis;

namespace VelnoZo.WPF.Pencereler.OnKasa;

/// <summary>
/// Ödeme penceresi. Açıldığında tutar kutusuna odaklanır.
/// </summary>
public partial class OdemePaneliPenceresi : Window
{
    public OdemePaneliPenceresi(OdemePaneliViewModel vm)
    {
        InitializeComponent();
        // The null check runs after InitializeComponent, so a null argument is rejected only after
        // the XAML has been built.
        ArgumentNullException.ThrowIfNull(vm);
        DataContext = vm;

        vm.KapatIstendi += KapatIstendi;
        Closed += (_, _) => vm.KapatIstendi -= KapatIstendi;

        Loaded += (_, _) => TutarKutusu.Focus();
    }

    private void KapatIstendi(object? sender, EventArgs e)
    {
        // Yalnız yüklenmiş pencere kapatılır.
        if (IsLoaded)
            Close();
    }
}
