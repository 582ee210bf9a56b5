/*
 * Extension method that registers table-sales services in the DI container: the WPF
 * implementations of weighing, dialogs and option selection, the section-printer chain, and screen
 * factories for the kitchen and table-sales screens through EkranKayitlari. Each screen factory
 * builds its view model from resolved services, wires events and callbacks between them, and
 * returns the window. CagriTanimaOlustur picks a call receiver from settings, and Sahip finds the
 * owner window that the dialog classes use.
 */
using VelnoZo.Data;
using VelnoZo.Donanim;
using VelnoZo.Sunum.Garson;
using VelnoZo.Sunum.MasaSatis;
using VelnoZo.Sunum.Mutfak;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Ozellikler;
using VelnoZo.Sunum.Terazi;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.Yazdirma;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.WPF.Pencereler.Mutfak;
using VelnoZo.WPF.Pencereler.MasaSatis;
using VelnoZo.WPF.Pencereler;

using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

using System.Windows;

namespace VelnoZo.WPF.Altyapi;

internal static class MasaSatisKayitlari
{
    public static IServiceCollection MasaSatisEkle(this IServiceCollection services)
    {
        services.AddSingleton<ITartimServisi, WpfTartimServisi>();
        services.AddSingleton<IMasaSatisDiyaloglari, WpfMasaSatisDiyaloglari>();
        services.AddSingleton<IOzellikSecimDiyalogu, WpfOzellikSecimDiyalogu>();

        // Bölüm yazıcı sağlayıcısı ve mutfak ekranı kaydedicisi.
        services.AddSingleton<IBolumYaziciSaglayici>(sp => new WpfBolumYaziciSaglayici(
            sp.GetRequiredService<DegistirilebilirFisYazici>(), sp.GetRequiredService<AyarYayini>(), sp.GetRequiredService<YaziciSecenekleri>()));
        // The kasa id lambda runs on each call, so it follows the current session. It yields null
        // when no session is active or when KasaOturumu throws InvalidOperationException.
        services.AddSingleton<IMutfakEkraniKaydedici>(sp => new VeritabaniMutfakKaydedici(
            sp.GetRequiredService<IDbContextFactory<PosDbContext>>(),
            () =>
            {
                IOturumServisi? o = sp.GetService<IOturumServisi>();
                return o?.Aktif is null ? null : KasaIdGetir(o);
            },
            sp.GetService<TimeProvider>()));
        // Settings are passed as a lambda, so BolumYazdirici reads the current AyarYayini values
        // when it uses them. The print queue and the kitchen recorder are resolved with
        // GetService, so they may be null.
        services.AddSingleton(sp => new BolumYazdirici(
            sp.GetRequiredService<IBolumYaziciSaglayici>(),
            () => sp.GetRequiredService<AyarYayini>().Guncel,
            sp.GetService<YazdirmaKuyrugu>(),
            sp.GetService<IMutfakEkraniKaydedici>()));

        EkranKayitlari.EkranKaydet(services, Ekran.MutfakEkrani, sp =>
        {
            MutfakEkraniViewModel mutfak = new(
                sp.GetRequiredService<IDbContextFactory<PosDbContext>>(),
                () => sp.GetRequiredService<AyarYayini>().Guncel,
                sp.GetService<TimeProvider>(),
                sp.GetService<ISesCalici>(),
                sp.GetService<IGezinmeServisi>());

            // Mutfakta hazırlanan siparişler garsonun bildirim zilinde gösterilir.
            mutfak.Hazirlandi += (_, s) => sp.GetService<IGarsonBildirimGosterici>()?.Goster(
                GarsonBildirimViewModel.Basit(
                    s.Baslik + ": hazır",
                    "Mutfak ekranı" + (s.Bolum is null ? "" : " · " + s.Bolum) + $" · {DateTime.Now:HH:mm}",
                    MesajTuru.Basari,
                    s.SiparisHazir ? "Gel-Al siparişi hazır olarak işaretlendi." : "Servise hazır."),
                15);

            return new MutfakEkraniPenceresi(mutfak);
        });

        // Masa satış ekranı pencere olarak açılır ve ekran kilidine bağlanır.
        EkranKayitlari.EkranKaydet(services, Ekran.MasaSatis, sp =>
        {
            MasaSatisViewModel vm = new(
                sp.GetRequiredService<IDbContextFactory<PosDbContext>>(),
                sp.GetRequiredService<IOturumServisi>(),
                sp.GetRequiredService<IDiyalogServisi>(),
                sp.GetRequiredService<IYoneticiOnayiSaglayici>(),
                sp.GetService<IGezinmeServisi>(),
                sp.GetService<IMasaSatisDiyaloglari>(),
                sp.GetService<IFisYazici>(),
                sp.GetService<FisAyarlari>(),
                sp.GetService<AyarYayini>(),
                sp.GetService<TimeProvider>(),
                sp.GetService<ITartimServisi>(),
                sp.GetService<IOzellikSecimDiyalogu>(),
                sp.GetService<BolumYazdirici>())
            {
                SatisKilidi = sp.GetService<SatisKilidi>(),
                YaziciDurumu = sp.GetService<YaziciDurumu>(),
                FisOnizlemeAc = FisOnizlemeAcici.Olustur(sp),
                PaketServisOlustur = () => new PaketServisViewModel(
                    sp.GetRequiredService<IDbContextFactory<PosDbContext>>(),
                    sp.GetService<TimeProvider>(),
                    sp.GetService<IFisYazici>(),
                    CagriTanimaOlustur(sp.GetRequiredService<AyarYayini>().Guncel),
                    sp.GetService<IArayuzDagitici>()),
            };

            // Bildirim merkezi: zil bağlanır ve bildirimden masa açılabilir.
            BildirimMerkezi? merkez = sp.GetService<BildirimMerkezi>();
            vm.BildirimMerkezi = merkez;
            MasaSatisPenceresi pencere = new(vm);
            pencere.BildirimZili.Bagla(merkez);
            if (merkez is not null)
            {
                // The delegate is kept in a local so that closing the window clears MasaAcici only
                // if it still points here; an opener set later by another window is left in place.
                Func<int, Task> ac = vm.BildirimdenMasaAcAsync;
                merkez.MasaAcici = ac;
                pencere.Closed += (_, _) =>
                {
                    if (merkez.MasaAcici == ac)
                    {
                        merkez.MasaAcici = null;
                    }
                };
            }

            // The screen lock is allowed only when the view model reports no unsaved changes.
            sp.GetRequiredService<EkranKilidi>().Bagla(pencere, Ekran.MasaSatis,
                () => !vm.KaydedilmemisDegisiklikVar);

            // Kiosk tam ekran ayarı açıksa satış ekranı çerçevesiz ve tam ekran açılır.
            if (sp.GetService<AyarYayini>()?.Guncel.Mantik("Acilis.KioskTamEkran") == true)
            {
                pencere.WindowStyle = WindowStyle.None;
                pencere.ResizeMode = ResizeMode.NoResize;
                pencere.WindowState = WindowState.Maximized;
            }

            // Loading starts before the window is returned, and the call is not awaited.
            vm.BaslatAsync();
            return pencere;
        });
        return services;
    }

    /// <summary>Paket servis'in çağrı karşılayıcısını ayardan kurar.</summary>
    internal static ICagriTanima? CagriTanimaOlustur(AyarDegerleri d) => d.Metin("Paket.CagriTanima") switch
    {
        "Simulasyon" => new SimulasyonCagriTanima(),
        "COM" when d.Metin("Paket.CagriPortu") is { Length: > 0 } port
            => new SeriPortCagriTanima(port, (int)Math.Max(300, d.Sayi("Paket.CagriBaud"))),
        _ => null,
    };

    /// <summary>
    /// Returns null instead of passing the exception on when KasaOturumu throws
    /// InvalidOperationException, so the kitchen recorder then gets no kasa id.
    /// </summary>
    private static Guid? KasaIdGetir(IOturumServisi oturum)
    {
        try
        {
            return oturum.KasaOturumu().KasaId;
        }
        catch (InvalidOperationException)
        {
            return null;
        }
    }

    /// <summary>
    /// Finds the owner for modal dialogs: the active window, otherwise MainWindow, but only if that
    /// window is loaded. It returns null when there is no Application or no loaded candidate, and
    /// dialogs then open without an owner.
    /// </summary>
    internal static Window? Sahip()
    {
        Application? uygulama = Application.Current;
        if (uygulama is null)
        {
            return null;
        }

        Window? sahip = uygulama.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? uygulama.MainWindow;
        return sahip?.IsLoaded == true ? sahip : null;
    }
}
