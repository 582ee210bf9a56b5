/*
 * Registers the back-office management panel in the DI container as a chain of transient
 * registrations: a YonetimBaglami context built from resolved services and UI callbacks, a view
 * model over it, and the panel window keyed by Ekran.YonetimPaneli. Services resolved with
 * GetRequiredService throw at resolution if unregistered. Those resolved with GetService leave
 * their property null, so the panel must cope with absent features. Every context shares one
 * lazily created HTTP client for the exchange-rate source.
 */
using VelnoZo.WPF.Sunum;
using System.Net.Http;
using VelnoZo.BulutIstemci;
using VelnoZo.Donanim;
using VelnoZo.Servisler.EBelge;
using VelnoZo.Servisler.Finans;
using VelnoZo.Servisler.Platform;
using VelnoZo.Servisler.Oturum;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.MasaSatis;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.OnKasa;
using VelnoZo.Sunum.Platform;
using VelnoZo.Sunum.YonetimPaneli;
using VelnoZo.WPF.Pencereler.Bulut;
using VelnoZo.WPF.Pencereler.Diyaloglar;
using VelnoZo.WPF.Pencereler.Vardiya;
using VelnoZo.WPF.YonetimPaneli;
using VelnoZo.Data;
using VelnoZo.WPF.Kurulum;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace VelnoZo.WPF.Altyapi;

/// <summary>Arka ofis yönetim paneli ekranının ve bağlamının DI kayıtları.</summary>
internal static class ArkaOfisKayitlari
{
    public static IServiceCollection ArkaOfisEkle(this IServiceCollection services, UygulamaAyarlari ayarlar)
    {
        services.AddTransient(sp => new YonetimBaglami(
            sp.GetRequiredService<IDbContextFactory<PosDbContext>>(), sp.GetRequiredService<IOturumServisi>(),
            sp.GetRequiredService<IDiyalogServisi>(),
            sp.GetRequiredService<IYoneticiOnayiSaglayici>(), sp.GetRequiredService<IFisYazici>(),
            sp.GetRequiredService<FisAyarlari>(), sp.GetService<System.TimeProvider>(),
            sp.GetService<GirisKilitTakibi>(), sp.GetService<IGorselSecici>())
        {
            Ayarlar = sp.GetRequiredService<AyarYayini>(),
            Sistem = sp.GetService<ISistemHizmetleri>(),
            Dosya = new WpfDosyaDiyalogu(), Moduller = sp.GetService<IModulYetkisi>(),
            Destek = sp.GetService<IKasaDestek>(),
            DestekAc = sp.GetService<IKasaDestek>() is null ? null
                : ekran => DestekPenceresi.Goster(sp, ekran, sp.GetRequiredService<IOturumServisi>().Aktif?.AdSoyad),
            KurKaynagi = new TcmbKurKaynagi(KurHttp.Value), KdvAsistani = sp.GetService<IKdvAsistani>(),
            EBelgeEntegratoru = sp.GetService<IEBelgeEntegratoru>(),
            Platformlar = sp.GetService<PlatformOtomasyonu>(),
            PlatformKanali = sp.GetService<IPlatformBulutKanali>(),
            Bolumler = sp.GetService<BolumYazdirici>(),
            GizliKoruyucu = sp.GetService<IGizliVeriKoruyucu>() ?? new DpapiGizliVeriKoruyucu(),
            AktarimOnizlemeGoster = vm =>
            {
                // The preview dialog is owned by whichever application window is active at that
                // moment; with no active window, Owner stays null.
                var pencere = new UrunAktarimOnizlemePenceresi(vm)
                {
                    Owner = System.Windows.Application.Current?.Windows.OfType<System.Windows.Window>()
                        .FirstOrDefault(w => w.IsActive),
                };
                // ShowDialog blocks until the window closes, so the returned task is already
                // complete and an awaiting caller resumes only after the user is done.
                pencere.ShowDialog();
                return Task.CompletedTask;
            },
            KupurSayimiGoster = vm =>
            {
                // KupurSayimPenceresi uses the same active-window ownership and the same blocking
                // modal flow.
                var pencere = new KupurSayimPenceresi(vm)
                {
                    Owner = System.Windows.Application.Current?.Windows.OfType<System.Windows.Window>()
                        .FirstOrDefault(w => w.IsActive),
                };
                pencere.ShowDialog();
                return Task.CompletedTask;
            },
            WebAdresi = Uri.TryCreate(ayarlar.Bulut.WebSitesi, UriKind.Absolute, out var web)
                ? web.GetLeftPart(UriPartial.Authority) : "https://velnozo.example",
        });
        // Both registrations are transient, so each view model receives its own new
        // YonetimBaglami.
        services.AddTransient(sp => new YonetimPaneliViewModel(
            sp.GetRequiredService<YonetimBaglami>(), sp.GetRequiredService<IGezinmeServisi>()));
        // The factory resolves the view model, and with it a new context, each time it is invoked.
        EkranKayitlari.EkranKaydet(services, Ekran.YonetimPaneli, sp => new YonetimPaneliPenceresi(sp.GetRequiredService<YonetimPaneliViewModel>()));

        return services;
    }

    /// <summary>
    /// Created on first use and reused by every context rather than built per context; requests
    /// give up after 10 seconds.
    /// </summary>
    private static readonly Lazy<System.Net.Http.HttpClient> KurHttp = new(() => new System.Net.Http.HttpClient
    { Timeout = TimeSpan.FromSeconds(10) });
}
