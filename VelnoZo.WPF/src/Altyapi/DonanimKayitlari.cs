/*
 * Registers printer, barcode and POS services as singletons built from one DonanimAyarlari
 * instance, and supplies do-nothing implementations. IFisYazici resolves to the same
 * DegistirilebilirFisYazici object as the wrapper registration. The barcode source depends on
 * BarkodOkuyucu.Tur. A serial port source is opened on first resolution; if opening fails with
 * BarkodOkuyucuException, the registered keyboard listener is returned instead. YedekFisYazici
 * logs each call, and YedekKlavyeBarkodDinleyici ignores each call; both finish at once.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using VelnoZo.Donanim;
using VelnoZo.WPF.Kurulum;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace VelnoZo.WPF.Altyapi;

internal static class DonanimKayitlari
{
    public static IServiceCollection DonanimEkle(this IServiceCollection services, DonanimAyarlari ayarlar)
    {
        services.AddSingleton(ayarlar);
        services.AddSingleton(ayarlar.Yazici);
        services.AddSingleton(ayarlar.BarkodOkuyucu);

        // Yazıcı bağlantısı değişince yeniden başlatmadan yeni yazıcıya geçebilmek için değiştirilebilir sarmalayıcı kullanılır.
        services.AddSingleton(sp => new DegistirilebilirFisYazici(
            ayarlar.Yazici,
            sp.GetRequiredService<ILogger<YedekFisYazici>>()));
        // Forwards to the singleton above, so code asking for the interface and code asking for
        // the wrapper share one object.
        services.AddSingleton<IFisYazici>(sp => sp.GetRequiredService<DegistirilebilirFisYazici>());

        // POS cihazı olarak her zaman simülatör kaydedilir.
        services.AddSingleton<IPosCihazi>(new SimulasyonPosCihazi());

        // With a serial port source, the keyboard listener is the no-op
        // YedekKlavyeBarkodDinleyici, so no barcode event ever comes from the keyboard.
        services.AddSingleton<IKlavyeBarkodDinleyici>(_ =>
        {
            if (ayarlar.BarkodOkuyucu.Tur == BarkodKaynakTuru.SeriPort)
            {
                return new YedekKlavyeBarkodDinleyici();
            }

            return DonanimFabrikasi.KlavyeBarkodDinleyiciOlustur(ayarlar.BarkodOkuyucu);
        });

        // Non-serial types reuse the same keyboard listener instance. Because the registration is
        // a singleton, this factory and the serial port opening run once, on first resolution.
        services.AddSingleton<IBarkodKaynagi>(sp =>
        {
            if (ayarlar.BarkodOkuyucu.Tur != BarkodKaynakTuru.SeriPort)
                return sp.GetRequiredService<IKlavyeBarkodDinleyici>();
            return SeriPortKaynagiAc(sp, ayarlar.BarkodOkuyucu);
        });

        return services;
    }

    private static IBarkodKaynagi SeriPortKaynagiAc(IServiceProvider sp, BarkodOkuyucuSecenekleri secenekler)
    {
        var log = sp.GetRequiredService<ILogger<SeriPortBarkodKaynagi>>();
        var kaynak = new SeriPortBarkodKaynagi(secenekler);
        // Errors the source reports while running are logged as warnings rather than thrown.
        kaynak.HataOlustu += ex =>
            log.LogWarning(ex, "Seri port barkod okuyucu hatası");
        try
        {
            kaynak.Baslat();
            return kaynak;
        }
        catch (BarkodOkuyucuException ex)
        {
            // Only BarkodOkuyucuException is caught; other exceptions escape the resolution. The
            // unopened source is disposed. Since Tur is SeriPort here, the fallback resolved is
            // the YedekKlavyeBarkodDinleyici.
            log.LogError(ex, "Seri port barkod okuyucu açılamadı; klavye girişine düşülüyor");
            kaynak.Dispose();
            return sp.GetRequiredService<IKlavyeBarkodDinleyici>();
        }
    }
}

/// <summary>Donanım yapılandırılmadığında kullanılan, hiçbir şey yapmayan yazıcı; uygulamanın çökmesini engeller.</summary>
internal sealed class YedekFisYazici(ILogger<YedekFisYazici> log) : IFisYazici
{
    /// <summary>
    /// Each method logs what would have been printed and completes immediately; the cancellation
    /// token is not used.
    /// </summary>
    public Task YazdirAsync(FisVerisi fis, CancellationToken ct = default)
    {
        log.LogWarning("Yazıcı tanımlı değil; {FisNo} fişi basılmadı (toplam {Toplam} kuruş, iade: {IadeMi}).", fis.FisNo, fis.GenelToplam, fis.IadeMi);
        return Task.CompletedTask;
    }

    public Task CekmeceAcAsync(CancellationToken ct = default)
    {
        log.LogWarning("Yazıcı tanımlı değil; çekmece açma komutu gönderilmedi.");
        return Task.CompletedTask;
    }

    public Task RaporYazdirAsync(string baslik, IReadOnlyList<string> satirlar, CancellationToken ct = default)
    {
        log.LogWarning("Yazıcı tanımlı değil; {Baslik} basılmadı ({Satir} satır).", baslik, satirlar.Count);
        return Task.CompletedTask;
    }

    public Task HazirlikFisiYazdirAsync(HazirlikFisi fis, CancellationToken ct = default)
    {
        log.LogWarning("Yazıcı tanımlı değil; {FisNo} hazırlık fişi basılmadı.", fis.FisNo);
        return Task.CompletedTask;
    }

    public Task QrEtiketiYazdirAsync(string baslik, string adres, IReadOnlyList<string> satirlar, CancellationToken ct = default)
    {
        log.LogWarning("Yazıcı tanımlı değil; QR etiketi basılmadı ({Adres}).", adres);
        return Task.CompletedTask;
    }
}

/// <summary>Barkod kaynağı seri port iken klavye dinleyicisi yerine kullanılan, hiçbir şey yapmayan dinleyici.</summary>
internal sealed class YedekKlavyeBarkodDinleyici : IKlavyeBarkodDinleyici, IBarkodKaynagi, IDisposable
{
    /// <summary>
    /// The empty accessors drop subscribers, so BarkodOkundu is never raised.
    /// </summary>
    public event EventHandler<BarkodOkunduEventArgs>? BarkodOkundu
    {
        add { }
        remove { }
    }

    /// <summary>
    /// Returns false for every character and for Enter.
    /// </summary>
    public bool KarakterIsle(char karakter, long zamanMs) => false;

    public bool EnterIsle(long zamanMs) => false;

    public void Sifirla()
    {
    }

    /// <summary>
    /// Start, stop, reset and dispose do nothing, so the listener can also serve as an
    /// IBarkodKaynagi without holding resources.
    /// </summary>
    public void Baslat()
    {
    }

    public void Durdur()
    {
    }

    public void Dispose()
    {
    }
}
