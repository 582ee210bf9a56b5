/*
 * Locks registered windows behind a modal lock panel, either through the Kilitle command bound to
 * Ctrl+Shift+L or when the idle counter fed by global input says to. Bagla records each window by
 * weak reference, and the first Bagla starts a 15-second dispatcher timer. On each tick, the timer
 * rereads the minute setting and asks BostaKilitSayaci whether to lock. Automatic locking targets
 * only the main window, and _acik keeps at most one panel open. After the panel closes, a change
 * of user reopens the same screen through navigation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using VelnoZo.Sunum.Oturum;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.WPF.Pencereler.Oturum;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace VelnoZo.WPF.Altyapi;

public static class EkranKilidiKomutlari
{
    public static readonly RoutedUICommand Kilitle = new("Ekranı Kilitle", "Kilitle", typeof(EkranKilidiKomutlari));
}

// Kaydedilen pencerelerde ekranı elle (Ctrl+Shift+L) ya da hareketsizlik süresi dolunca otomatik kilitler.
internal sealed class EkranKilidi
{
    private readonly IServiceProvider _sp;
    private readonly BostaKilitSayaci _sayac;
    private readonly List<(WeakReference<Window> Pencere, Ekran Ekran, Func<bool> KullaniciDegisebilir)> _kayitlar = [];
    private readonly DispatcherTimer _zamanlayici;
    private EkranKilidiPenceresi? _acik;

    public EkranKilidi(IServiceProvider sp, TimeProvider? zaman = null)
    {
        _sp = sp;
        _sayac = new BostaKilitSayaci(zaman);
        // Keys, mouse buttons, the wheel, touch and stylus-down count as activity; mouse movement
        // alone does not reset the counter.
        InputManager.Current.PreProcessInput += (_, e) =>
        {
            if (e.StagingItem.Input is KeyboardEventArgs or MouseButtonEventArgs or MouseWheelEventArgs
                or TouchEventArgs or StylusDownEventArgs)
                _sayac.GirdiOldu();
        };
        // The timer is bound to the current dispatcher, so the instance must be created on the UI
        // thread. The tick discards the returned task, and OtomatikDenetleAsync catches its own
        // errors.
        _zamanlayici = new DispatcherTimer(TimeSpan.FromSeconds(15), DispatcherPriority.Background,
            (_, _) => _ = OtomatikDenetleAsync(), Dispatcher.CurrentDispatcher);
    }

    public void Bagla(Window pencere, Ekran ekran, Func<bool> kullaniciDegisebilir)
    {
        // The weak reference keeps this registration from holding a closed window alive.
        _kayitlar.Add((new WeakReference<Window>(pencere), ekran, kullaniciDegisebilir));
        pencere.CommandBindings.Add(new CommandBinding(EkranKilidiKomutlari.Kilitle,
            async (_, _) => await KilitleAsync(pencere, ekran, kullaniciDegisebilir, null)));
        pencere.InputBindings.Add(new KeyBinding(EkranKilidiKomutlari.Kilitle,
            Key.L, ModifierKeys.Control | ModifierKeys.Shift));
        // Otomatik kilit denetimi ilk kayıtta başlatılır; hareketsizlik sayacı sıfırlanır.
        if (!_zamanlayici.IsEnabled)
            _zamanlayici.Start();
        _sayac.GirdiOldu();
    }

    private async Task OtomatikDenetleAsync()
    {
        try
        {
            // The setting is clamped to 0–240, so a stored 500 becomes 240, and a missing setting
            // or service gives 0.
            var dakika = (int)Math.Clamp(_sp.GetService<AyarYayini>()?.Guncel.Sayi("Guvenlik.OtomatikKilitDakika") ?? 0L, 0L, 240L);
            _sayac.Dakika = dakika;
            if (_acik is not null || !_sayac.KilitlenmeliMi())
                return;
            // Drops windows that were collected or are no longer loaded before searching.
            _kayitlar.RemoveAll(k => !k.Pencere.TryGetTarget(out var p) || !p.IsLoaded);
            var ana = Application.Current?.MainWindow;
            var hedef = _kayitlar.FirstOrDefault(k => k.Pencere.TryGetTarget(out var pencere) && pencere == ana);
            // Only a registered, visible, non-minimized main window is locked automatically.
            if (ana is null || hedef.Pencere is null || !ana.IsVisible || ana.WindowState == WindowState.Minimized)
                return;
            // Ana pencereye bağlı görünür bir diyalog açıkken otomatik kilit açılmaz.
            if (Application.Current!.Windows.OfType<Window>().Any(w =>
                    w != ana && w.IsVisible && w.Owner == ana))
                return;
            await KilitleAsync(ana, hedef.Ekran, hedef.KullaniciDegisebilir, dakika);
        }
        catch (Exception ex)
        {
            (_sp.GetService<ILogger<EkranKilidi>>())?.LogWarning(ex, "Otomatik ekran kilidi denetlenemedi.");
        }
    }

    private async Task KilitleAsync(Window pencere, Ekran ekran, Func<bool> kullaniciDegisebilir, int? otomatikDakika)
    {
        // The _acik check stops a second panel when the timer or the shortcut fires while one is
        // open. Nothing is locked without an active session.
        if (_acik is not null || _sp.GetRequiredService<IOturumServisi>().Aktif is null)
            return;
        var vm = new EkranKilidiViewModel(_sp.GetRequiredService<IKimlikDogrulama>(),
            _sp.GetRequiredService<IOturumServisi>(), _sp.GetService<FisAyarlari>()?.IsletmeAdi,
            _sp.GetService<TimeProvider>())
        {
            KullaniciDegisebilir = kullaniciDegisebilir,
            KullaniciDegisimEngeli = ekran == Ekran.MasaSatis
                ? "Adisyonda kaydedilmemiş değişiklik var: kilidi önce aynı kişi açmalı (siparişi kaydedip sonra kullanıcı değiştirin)."
                : "Sepette açık satış var: kilidi önce satışı başlatan kişi açmalı (satışı tamamlayıp ya da beklemeye alıp sonra kullanıcı değiştirin)."
        };
        // otomatikDakika is null for a manual lock and carries the minute count for an automatic
        // one.
        await vm.KilitleAsync(otomatikDakika);
        var panel = new EkranKilidiPenceresi(vm) { Owner = pencere };
        panel.SahibinEkraniniKapla();
        _acik = panel;
        try
        {
            // ShowDialog blocks until the panel closes, but its nested loop still runs timer
            // ticks, which _acik turns away.
            panel.ShowDialog();
        }
        finally
        {
            // Clearing _acik and counting the unlock as input prevents an immediate relock on the
            // next tick.
            _acik = null;
            _sayac.GirdiOldu();
        }
        // Yeni kullanıcı başarılı girişten sonra yeni ekran örneğiyle açılır; eski yetkiyle beklemede olan satış verisi kilit içinde bırakılmaz.
        if (vm.KullaniciDegisti)
            await _sp.GetRequiredService<IGezinmeServisi>().GitAsync(ekran);
    }
}
