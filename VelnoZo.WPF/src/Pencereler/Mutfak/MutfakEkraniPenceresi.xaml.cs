/*
 * Drives the kitchen screen from two timers and a static event. The one-second tick only updates
 * elapsed times, while the five-second tick and every new-slip event reload the list. The timers
 * and the static subscription are all released on Closed.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using VelnoZo.Sunum.Mutfak;
using VelnoZo.Sunum.MasaSatis;

namespace VelnoZo.WPF.Pencereler.Mutfak;

/// <summary>
/// Mutfak ekranı. Süreler saniyede bir güncellenir, liste beş saniyede bir yenilenir.
/// </summary>
public partial class MutfakEkraniPenceresi : Window
{
    private readonly MutfakEkraniViewModel _vm;

    private readonly DispatcherTimer _saniye = new() { Interval = TimeSpan.FromSeconds(1) };
    private readonly DispatcherTimer _yenile = new() { Interval = TimeSpan.FromSeconds(5) };

    public MutfakEkraniPenceresi(MutfakEkraniViewModel vm)
    {
        InitializeComponent();
        _vm = vm ?? throw new ArgumentNullException(nameof(vm));
        DataContext = vm;

        _saniye.Tick += (_, _) => _vm.SureleriGuncelle();
        _yenile.Tick += async (_, _) => await _vm.YenileAsync();

        // The timers start only after the first load finishes, so the first periodic reload comes
        // five seconds after it and cannot overlap it.
        Loaded += async (_, _) =>
        {
            await _vm.YenileAsync();
            _saniye.Start();
            _yenile.Start();
        };

        // Yeni fiş kaydedildiğinde periyodik yenilemeyi beklemeden liste tazelenir;
        // yenileme Dispatcher üzerinden pencerenin thread'inde yapılır.
        VeritabaniMutfakKaydedici.FisEklendi += YeniFis;

        Closed += (_, _) =>
        {
            _saniye.Stop();
            _yenile.Stop();
            // The event is static, so without this removal it would keep the closed window alive
            // and still reloading.
            VeritabaniMutfakKaydedici.FisEklendi -= YeniFis;
        };
    }

    private void YeniFis(object? _, EventArgs __)
        => Dispatcher.BeginInvoke(async () => await _vm.YenileAsync());
}
