using System.Windows;
using VelnoZo.BulutIstemci;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.Garson;
using VelnoZo.Sunum.MasaSatis;
using VelnoZo.Sunum.Ortak;
using Microsoft.Extensions.DependencyInjection;

namespace VelnoZo.WPF.Altyapi;

/// <summary>Garson bildirimi hizmetlerinin kayıt yeri.</summary>
internal static class GarsonKayitlari
{
    public static IServiceCollection GarsonEkle(this IServiceCollection services)
    {
        // Etkin ekran bilgisini gezinme servisi verir; vermiyorsa ekran bilinmiyor sayılır.
        services.AddSingleton<IAktifEkranBilgisi>(sp =>
            sp.GetRequiredService<IGezinmeServisi>() as IAktifEkranBilgisi ?? new BilinmeyenEkran());
        services.AddSingleton<IGarsonBildirimGosterici, WpfGarsonBildirimGosterici>();
        // Bildirim merkezi gezinme, etkin ekran ve saat kaynağıyla kurulur.
        services.AddSingleton(sp => new BildirimMerkezi(
            sp.GetService<IGezinmeServisi>(), sp.GetService<IAktifEkranBilgisi>(), sp.GetService<TimeProvider>()));

        // Settings are read through a delegate, so each call sees the current AyarYayini value
        // rather than a copy taken at startup.
        services.AddSingleton(sp => new GarsonBildirimServisi(
            () => sp.GetRequiredService<AyarYayini>().Guncel,
            sp.GetService<IAktifEkranBilgisi>(),
            sp.GetRequiredService<IGarsonBildirimGosterici>(),
            sp.GetRequiredService<IArayuzDagitici>(),
            sp.GetService<BolumYazdirici>(),
            sp.GetService<ISesCalici>(),
            sp.GetService<BildirimMerkezi>()));
        return services;
    }

    /// <summary>Senkron motoru varsa garson bildirim servisini ona bağlayarak başlatır.</summary>
    public static void GarsonBildirimleriniBaslat(IServiceProvider sp)
    {
        // Without a sync engine neither the notification service nor the web receipt header is
        // started.
        if (sp.GetService<SenkronMotoru>() is { } motor)
        {
            sp.GetRequiredService<GarsonBildirimServisi>().Baslat(motor);

            // Web siparişi fişinin başlığı fiş ayarlarından alınır.
            if (sp.GetService<FisAyarlari>() is { } fis)
                motor.WebFisBasligi = () => new(fis.IsletmeAdi, fis.UstBilgiSatirlari, fis.AltBilgiSatirlari);
        }
    }

    /// <summary>Etkin ekran bilinmediğinde kullanılan yedek.</summary>
    private sealed class BilinmeyenEkran : IAktifEkranBilgisi
    {
        public Ekran? AktifEkran => null;
    }
}
