/*
 * Registers the platform-order automation with dependency injection and wires its runtime
 * notifications. PlatformEkle adds a singleton secret protector, a singleton PlatformOtomasyonu
 * built on one shared HTTP client, and a hosted worker. PlatformBildirimleriniBaslat needs a built
 * provider: it resolves those services to hook waiter notifications, device routing and
 * cloud-triggered rounds. Both the worker loop and the cloud event go through the static TurAsync.
 * TurAsync skips a round when no till is set or the module flag is off, and it swallows
 * non-cancellation errors so the next round retries.
 */
using VelnoZo.BulutIstemci;
using VelnoZo.Data;
using VelnoZo.Donanim;
using VelnoZo.Servisler.Platform;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.Garson;
using VelnoZo.Sunum.MasaSatis;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Platform;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System.Net.Http;

namespace VelnoZo.WPF.Altyapi;

/// <summary>Platform otomasyonu kayıtları: gizli veri koruyucu, otomasyon motoru ve arka plan işçisi.
/// <c>VELNOZO_DPAPI_MAKINE=1</c> verilirse gizli veriler makine kapsamında korunur.</summary>
internal static class PlatformKayitlari
{
    /// <summary>
    /// The field is static, so the client is built on first use with a 30-second timeout and then
    /// shared by every PlatformOtomasyonu that any provider creates.
    /// </summary>
    private static readonly Lazy<HttpClient> PlatformHttp = new(() => PlatformHttpIstemcisi.Olustur(TimeSpan.FromSeconds(30)));

    public static IServiceCollection PlatformEkle(this IServiceCollection services)
    {
        // Only the exact value "1" selects machine scope. An unset variable or any other value
        // falls back to user scope. The variable is read once, when the singleton is first
        // resolved.
        services.AddSingleton<IGizliVeriKoruyucu>(_ =>
            new DpapiGizliVeriKoruyucu(Environment.GetEnvironmentVariable("VELNOZO_DPAPI_MAKINE") == "1"
                ? DpapiKapsami.Makine : DpapiKapsami.Kullanici));
        // The ayarlar delegate reads AyarYayini.Guncel on each call, so the engine sees current
        // settings rather than a snapshot. TimeProvider and the cloud channel are optional and may
        // be null. If no IModulYetkisi is registered, ModulAcik yields true, so the module counts
        // as open.
        services.AddSingleton<PlatformOtomasyonu>(sp => new PlatformOtomasyonu(
            sp.GetRequiredService<IDbContextFactory<PosDbContext>>(),
            sp.GetRequiredService<IGizliVeriKoruyucu>(),
            PlatformHttp.Value,
            sp.GetService<TimeProvider>(),
            sp.GetService<IPlatformBulutKanali>(),
            ayarlar: () => sp.GetRequiredService<AyarYayini>().Guncel)
        {
            // Mutfak yazıcısına gönderim.
            MutfagaGonder = (s, platform) =>
                PlatformOtomasyonu.MutfagaGonderAsync(s, platform, sp.GetService<BolumYazdirici>(),
                    sp.GetRequiredService<IFisYazici>(), () => sp.GetRequiredService<AyarYayini>().Guncel),
            // Motorun her turda kontrol ettiği OnlineSiparis modül bayrağı.
            ModulAcik = () => sp.GetService<IModulYetkisi>()?.AcikMi("OnlineSiparis") ?? true,
        });
        // Arka plan işçisi; kasa yoksa tur atlanır.
        services.AddHostedService<PlatformOtomasyonIscisi>();
        return services;
    }

    /// <summary>Platform siparişi bildirimleri: yeni sipariş garson bildirimi olarak (kaynak etiketli)
    /// gösterilir, cihaz yönlendirmesine uyulur; bulut yeni sipariş bildirince otomasyon turu tetiklenir.</summary>
    public static void PlatformBildirimleriniBaslat(IServiceProvider sp)
    {
        GarsonBildirimServisi? bildirim = sp.GetService<GarsonBildirimServisi>();
        IPlatformBulutKanali? kanal = sp.GetService<IPlatformBulutKanali>();
        // Both services are required; if either is missing, KaynakGosterilsinMi stays unset.
        if (bildirim != null && kanal != null)
        {
            // Each call fetches routing and the own device id afresh from the cloud channel, so
            // routing changes take effect without a restart.
            bildirim.KaynakGosterilsinMi = async kaynak =>
            {
                Ortak.Platform.BildirimYonlendirmeDto? yonlendirme = await kanal.YonlendirmeAsync();
                Guid? cihaz = await kanal.KendiCihazIdAsync();
                // Mantık UI-siz olsun diye Ortak'ta (test edilebilir).
                return Ortak.Platform.BildirimYonlendirmeKurallari.GosterilirMi(yonlendirme, cihaz, kaynak);
            };
        }
        // GetRequiredService throws here if PlatformEkle was not called on the collection.
        PlatformOtomasyonu otomasyon = sp.GetRequiredService<PlatformOtomasyonu>();
        IArayuzDagitici? dagitici = sp.GetService<IArayuzDagitici>();
        if (bildirim != null && dagitici != null)
        {
            // The handler is queued on the UI dispatcher. Only x.Id is taken from the event args;
            // the order itself is reloaded from the database.
            otomasyon.YeniSiparis += (_, x) => dagitici.Calistir(async () =>
            {
                // A fresh context is created per event and disposed when the handler ends, so
                // nothing is shared with the automation's own contexts.
                await using PosDbContext db = await sp.GetRequiredService<IDbContextFactory<PosDbContext>>().CreateDbContextAsync();
                Servisler.Platform.PlatformSiparisOzeti? s = await new Servisler.Platform.PlatformSiparisServisi(db, null).GetirAsync(x.Id);
                // An unknown id produces no notification. An item's fractional flag is true when
                // Miktar is not a whole multiple of Olcekler.Miktar.
                if (s != null)
                    await bildirim.IsleAsync(new GarsonBildirimi(GarsonBildirimTuru.PlatformSiparisi, Ortak.Platform.PlatformKatalogu.Ad(s.Platform), 0,
                        $"{Ortak.Platform.PlatformKatalogu.Ad(s.Platform)} #{s.KisaKod ?? s.DisSiparisNo}", null, s.Not,
                        s.Kalemler.Select(k => new BulutIstemci.GarsonBildirimKalemi(Guid.Empty, k.Ad, k.Miktar, k.Miktar % Data.Ortak.Olcekler.Miktar != 0,
                            k.Secenekler.Select(o => o.Ad).ToList(), k.Not, null)).ToList(), s.GelisZamani)
                    {
                        KaynakId = s.Id,
                        Kaynak = Ortak.Platform.BildirimKaynaklari.Platform(s.Platform),
                        Tutar = s.Toplam,
                    });
            });
        }

        // Bulut yeni platform siparişi bildirdiğinde otomasyon turu hemen bir kez çalışır.
        SenkronMotoru? bulut = sp.GetService<SenkronMotoru>();
        if (bulut != null)
        {
            IOturumServisi? oturum = sp.GetService<IOturumServisi>();
            // The cloud-triggered round runs on the thread pool with CancellationToken.None,
            // independent of the worker's loop and its stop token.
            if (oturum != null)
                bulut.PlatformSiparisiGeldi += (_, _) => _ = Task.Run(() => PlatformOtomasyonIscisi.TurAsync(otomasyon, oturum, CancellationToken.None));
        }
    }
}

/// <summary>Platform otomasyon turunu belirli aralıklarla çalıştıran arka plan işçisi;
/// kasa yoksa ya da modül kapalıysa tur atlanır.</summary>
internal sealed class PlatformOtomasyonIscisi : BackgroundService
{
    private readonly PlatformOtomasyonu _otomasyon;
    private readonly IOturumServisi _oturum;

    public PlatformOtomasyonIscisi(PlatformOtomasyonu otomasyon, IOturumServisi oturum) { _otomasyon = otomasyon; _oturum = oturum; }

    protected override async Task ExecuteAsync(CancellationToken durdur)
    {
        try
        {
            // The first round waits 20 seconds after start-up.
            await Task.Delay(TimeSpan.FromSeconds(20), durdur);
            while (!durdur.IsCancellationRequested)
            {
                await TurAsync(_otomasyon, _oturum, durdur);
                // Aralik is read each iteration, so a changed interval applies from the next wait.
                await Task.Delay(_otomasyon.Aralik, durdur);
            }
        }
        catch (OperationCanceledException) when (durdur.IsCancellationRequested) { }
    }

    /// <summary>Tek otomasyon turu; iptal dışındaki hatalar turu durdurmaz.</summary>
    internal static async Task TurAsync(PlatformOtomasyonu otomasyon, IOturumServisi oturum, CancellationToken ct)
    {
        // Guid.Empty means no till is set. Only an explicit false from ModulAcik skips the round;
        // a null delegate counts as open.
        if (oturum.KasaId == Guid.Empty || otomasyon.ModulAcik?.Invoke() == false) return;
        // The filter rethrows only a cancellation requested through ct. Any other
        // OperationCanceledException, such as one not tied to ct, is swallowed like other errors.
        try
        {
            // Giriş yapan personel; yoksa vardiyadaki personel.
            Guid? personel = oturum.Aktif?.PersonelId ?? await otomasyon.VardiyaPersoneliAsync(oturum.KasaId, ct);
            await otomasyon.TurAsync(oturum.KasaId, personel, null, ct);
        }
        catch (Exception ex) when (ex is not OperationCanceledException || !ct.IsCancellationRequested) { /* tur sessiz; sonraki turda yeniden denenir */ }
    }
}
