using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using VelnoZo.Sunum.MasaSatis;
using VelnoZo.WPF.Pencereler.Garson;

namespace VelnoZo.WPF.Pencereler.MasaSatis;

/// <summary>
/// Masa satış ekranı. <see cref="MasaSatisViewModel"/> bütün akışı taşır.
/// </summary>
public partial class MasaSatisPenceresi : Window
{
    private readonly MasaSatisViewModel _vm;

    public MasaSatisPenceresi(MasaSatisViewModel vm)
    {
        InitializeComponent();
        _vm = vm ?? throw new ArgumentNullException(nameof(vm));
        DataContext = vm;

        Loaded += (_, _) => Odakla();
        // Rechecked on every resize; below 1500 device-independent units of width the user label
        // is collapsed.
        SizeChanged += (_, _) =>
        {
            // Dar pencerede kullanıcı yazısı gizlenir, yer açılsın.
            KullaniciYazisi.Visibility = ActualWidth < 1500
                ? Visibility.Collapsed
                : Visibility.Visible;
        };
        // Aşama değişince giriş kutusuna odak yeniden verilir — görünürlük
        // güncellendikten sonra yapılsın diye Dispatcher'a bırakılır.
        vm.PropertyChanged += (_, e) =>
        {
            // Input priority runs after layout updates, so the box being focused is already
            // visible.
            if (e.PropertyName == nameof(MasaSatisViewModel.Asama))
                Dispatcher.BeginInvoke(DispatcherPriority.Input, Odakla);
        };

        // Alt+F4 / X ile çıkış: kaydedilmemiş değişiklik varsa sor.
        Closing += Kapaniyor;

        // Plan dakikada bir tazelenir.
        var zamanlayici = new DispatcherTimer { Interval = TimeSpan.FromMinutes(1) };
        // The timer is referenced only by these closures; it starts on Loaded and stops on Closed.
        zamanlayici.Tick += async (_, _) => await _vm.PlaniTazeleAsync();
        Loaded += (_, _) => zamanlayici.Start();
        Closed += (_, _) => zamanlayici.Stop();
    }

    /// <summary>
    /// Masa numarası giriliyorsa masa kutusuna, değilse arama kutusuna odaklanır.
    /// </summary>
    private void Odakla()
    {
        if (_vm.MasaGirisindeMi)
            MasaNoKutusu.Focus();
        else
            AramaKutusu.Focus();
    }

    /// <summary>
    /// Kapanış: kaydedilmemiş değişiklik varsa sorulur; onaylanmazsa kapanma iptal edilir.
    /// </summary>
    private void Kapaniyor(object? sender, CancelEventArgs e)
    {
        // With nothing unsaved the window closes without a prompt.
        if (!_vm.KaydedilmemisDegisiklikVar)
            return;

        var secim = new OnayPenceresi(
            "Kaydedilmemiş değişiklik",
            "Adisyondaki kaydedilmemiş değişiklikler silinsin mi?",
            true)
        { Owner = this }.ShowDialog();

        // Both false and null, when the dialog is dismissed, cancel closing; only an explicit yes
        // lets the window close.
        if (secim != true)
            e.Cancel = true;
    }

    // Pencereyi simge durumuna küçültür.
    private void AltaIndir_Click(object sender, RoutedEventArgs e)
        => WindowState = WindowState.Minimized;

    /// <summary>
    /// "Diğer" butonunun bağlam menüsünü butonun altında açar.
    /// </summary>
    private void Diger_Click(object sender, RoutedEventArgs e)
    {
        // Acts only for a Button that has a ContextMenu.
        if (sender is Button { ContextMenu: { } menu } button)
        {
            menu.PlacementTarget = button;
            menu.Placement = PlacementMode.Bottom;
            // A context menu is outside the window's visual tree and does not inherit DataContext,
            // so it is copied for its bindings.
            menu.DataContext = DataContext;
            menu.IsOpen = true;
        }
    }
}
