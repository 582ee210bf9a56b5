/*
 * Registers the cloud-client services in the dependency-injection container from one settings
 * object. The typed IBulutApi client gets a 30-second timeout, and a separate named client with
 * 150 seconds serves only the VAT assistant. The remaining services are singletons built by
 * factory lambdas, and most of them reach the device identity through the shared LisansKapisi. The
 * sync worker always runs as a hosted service, while the notification client runs only when
 * AnlikBildirim is set. TimeProvider and IDbContextFactory<PosDbContext> are resolved with
 * GetRequiredService, so they must be registered elsewhere or resolution throws.
 */
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using VelnoZo.Data;
using VelnoZo.Ortak;
using VelnoZo.Servisler.Platform;
using VelnoZo.Servisler.Sifirlama;

namespace VelnoZo.BulutIstemci;

public static class BulutIstemciKayitlari
{
    /// <summary>Kasa'nın KDV asistanı çağrıları için adlandırılmış HttpClient adı. Uzun süren
    /// istekler nedeniyle genel istemciyle paylaşılmaz.</summary>
    public const string KdvAsistaniHttpAdi = "VelnoZo.KdvAsistani";

    public static IServiceCollection BulutIstemciEkle(this IServiceCollection services, BulutIstemciAyarlari ayar)
    {
        // The settings instance is registered as is, so any later change to it is seen by every
        // consumer.
        services.AddSingleton(ayar);
        services.AddHttpClient<IBulutApi, HttpBulutApi>(c =>
        {
            // A trailing slash is added so that relative request paths extend the base path;
            // without it, a base ending in "/api" would lose its "api" segment when a relative
            // path is combined with it.
            c.BaseAddress = new Uri(ayar.Adres.EndsWith('/') ? ayar.Adres : ayar.Adres + "/");
            c.Timeout = TimeSpan.FromSeconds(30);
            // If GetEntryAssembly returns null, the null version is passed to Surum.Metin as is.
            c.DefaultRequestHeaders.UserAgent.ParseAdd("VelnoZo-Kasa/" + Surum.Metin(System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version));
        });
        services.AddSingleton<IHwidSaglayici, WindowsHwidSaglayici>();
        services.AddSingleton<BulutAyarDeposu>();
        // Hardware inventory and the till-code assignment are optional here: GetService yields
        // null when they are not registered, and LisansKapisi receives null for them.
        services.AddSingleton(sp => new LisansKapisi(
            sp.GetRequiredService<IBulutApi>(),
            sp.GetRequiredService<BulutAyarDeposu>(),
            sp.GetRequiredService<IHwidSaglayici>(),
            sp.GetRequiredService<TimeProvider>(),
            uygulamaSurumu: Surum.Metin(System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version),
            donanim: sp.GetService<IDonanimEnvanteri>() is { } env ? env.Listele : null,
            kasaKodu: sp.GetService<KasaKoduAtamasi>()));
        services.AddSingleton(sp =>
        {
            var motor = new SenkronMotoru(
                sp.GetRequiredService<IDbContextFactory<PosDbContext>>(),
                sp.GetRequiredService<IBulutApi>(),
                sp.GetRequiredService<LisansKapisi>(),
                sp.GetRequiredService<BulutAyarDeposu>(),
                sp.GetRequiredService<TimeProvider>());
            // These collaborators are set after construction and stay null when the host registers
            // no implementation.
            motor.SifirlamaYedekleyici = sp.GetService<IYerelYedekleyici>();
            motor.GizliKoruyucu = sp.GetService<IGizliVeriKoruyucu>();
            return motor;
        });
        services.AddSingleton<IPlatformBulutKanali>(sp => new PlatformBulutKanali(
            sp.GetRequiredService<IBulutApi>(), sp.GetRequiredService<LisansKapisi>(), sp.GetRequiredService<BulutAyarDeposu>()));
        services.AddSingleton(sp => new KasaDestekServisi(
            sp.GetRequiredService<IBulutApi>(),
            sp.GetRequiredService<LisansKapisi>(),
            sp.GetRequiredService<BulutAyarDeposu>(),
            sp.GetRequiredService<TimeProvider>()));
        // IKasaDestek forwards to the KasaDestekServisi singleton, so both registrations resolve
        // to the same instance.
        services.AddSingleton<IKasaDestek>(sp => sp.GetRequiredService<KasaDestekServisi>());
        // The device identity is passed as a delegate, so LisansKapisi is resolved only when the
        // sharer first calls it, not at construction.
        services.AddSingleton<IFisPaylasici>(sp => new BulutFisPaylasici(
            sp.GetRequiredService<IBulutApi>(),
            ct => sp.GetRequiredService<LisansKapisi>().CihazKimligiAsync(ct),
            ayar.WebSitesi));
        // Kasa'nın KDV asistanı çağrıları adlandırılmış HttpClient üzerinden yapılır: modelin
        // ısınmasına kadar süren uzun istekler genel Bulut İstemcisi zaman aşımına (30 sn)
        // takılmasın diye ayrı bir istemci (150 sn). Singleton ömrüne göre fabrikadan alınır.
        services.AddHttpClient(KdvAsistaniHttpAdi, c =>
        {
            c.BaseAddress = new Uri(ayar.Adres.EndsWith('/') ? ayar.Adres : ayar.Adres + "/");
            c.Timeout = TimeSpan.FromSeconds(150);
            c.DefaultRequestHeaders.UserAgent.ParseAdd("VelnoZo-Kasa/" + Surum.Metin(System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version));
        });
        // Each call of the delegate builds a new HttpBulutApi over a client created from the named
        // 150-second registration.
        services.AddSingleton<IKdvAsistani>(sp => new BulutKdvAsistani(
            () => new HttpBulutApi(sp.GetRequiredService<IHttpClientFactory>().CreateClient(KdvAsistaniHttpAdi)),
            ct => sp.GetRequiredService<LisansKapisi>().CihazKimligiAsync(ct)));
        services.AddSingleton(sp => new AutoUpdaterServisi(
            sp.GetRequiredService<IBulutApi>(), cihazKimligi: async ct =>
                await sp.GetRequiredService<LisansKapisi>().CihazKimligiAsync(ct),
            surumAnahtarlari: SurumGuveni.Halka, gunluk: sp.GetService<ILogger<AutoUpdaterServisi>>()));
        // Without an IVeritabaniYedekUretici registration, GerekirseGonderAsync returns null and
        // no backup is ever sent.
        services.AddSingleton(sp => new BulutYedekleyici(
            sp.GetRequiredService<IBulutApi>(),
            sp.GetRequiredService<LisansKapisi>(),
            sp.GetRequiredService<BulutAyarDeposu>(),
            sp.GetRequiredService<TimeProvider>(),
            sp.GetService<IVeritabaniYedekUretici>(),
            sp.GetService<ILogger<BulutYedekleyici>>(),
            sp.GetService<IDbContextFactory<PosDbContext>>()));
        services.AddSingleton<BulutSyncWorker>();
        // The hosted service resolves the same singleton, so code that injects BulutSyncWorker
        // gets the running instance.
        services.AddHostedService(sp => sp.GetRequiredService<BulutSyncWorker>());
        // The leading slash is trimmed so the hub path is relative: a base of "…/sub/" gives
        // "…/sub/api/kasa/bildirim", while an absolute path would drop "sub".
        services.AddSingleton<IKasaBildirimBaglantisi>(sp => new SignalRKasaBildirimBaglantisi(
            new Uri(new Uri(ayar.Adres.EndsWith('/') ? ayar.Adres : ayar.Adres + "/"), "/api/kasa/bildirim".TrimStart('/')),
            ct => sp.GetRequiredService<LisansKapisi>().CihazKimligiAsync(ct)));
        // Each received notification triggers a quick sync turn on the shared SenkronMotoru.
        services.AddSingleton(sp => new KasaBildirimIstemcisi(
            sp.GetRequiredService<IKasaBildirimBaglantisi>(),
            ct => sp.GetRequiredService<SenkronMotoru>().HizliTurAsync(ct),
            sp.GetService<ILogger<KasaBildirimIstemcisi>>()));
        // When this is false, the notification client is still registered but never started.
        if (ayar.AnlikBildirim)
        {
            services.AddHostedService(sp => sp.GetRequiredService<KasaBildirimIstemcisi>());
        }
        return services;
    }
}
