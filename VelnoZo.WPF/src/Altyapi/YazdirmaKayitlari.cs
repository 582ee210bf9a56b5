/*
 * Registers one print queue singleton that is shared by the printer status, the queued receipt
 * printer and the queue worker, along with the e-document integrator and its worker.
 */
using System.IO.Ports;
using System.Net.Http;
using System.Windows;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace VelnoZo.WPF.Altyapi;

/// <summary>Yazdırma altyapısının kayıtları: kasa yazıcısına gönderilemeyen fiş
/// "Yazdırılamayanlar" kuyruğuna alınır ve kuyruk çalışanı tarafından işlenir; e-Belge
/// entegratörü ile kuyruğu da burada kaydedilir.</summary>
internal static class YazdirmaKayitlari
{
    public static IServiceCollection YazdirmaKuyruguEkle(this IServiceCollection services)
    {
        // TimeProvider is optional; GetService yields null when none is registered.
        services.AddSingleton<VelnoZo.Sunum.Yazdirma.YazdirmaKuyrugu>(sp => new(
            sp.GetRequiredService<IDbContextFactory<VelnoZo.Data.PosDbContext>>(),
            sp.GetRequiredService<VelnoZo.Sunum.MasaSatis.IBolumYaziciSaglayici>(),
            sp.GetService<TimeProvider>()));
        services.AddSingleton<VelnoZo.Sunum.Yazdirma.YaziciDurumu>(sp =>
        {
            // The status object is the queue's own Durum rather than a new instance, so both
            // always report the same state; only the list-opening action is attached here.
            var durum = sp.GetRequiredService<VelnoZo.Sunum.Yazdirma.YazdirmaKuyrugu>().Durum;
            durum.ListeyiAc = () =>
            {
                new VelnoZo.WPF.Pencereler.YazdirilamayanlarPenceresi(
                    new VelnoZo.Sunum.Yazdirma.YazdirilamayanlarViewModel(
                        sp.GetRequiredService<VelnoZo.Sunum.Yazdirma.YazdirmaKuyrugu>()))
                { Owner = MasaSatisKayitlari.Sahip() }.ShowDialog();
                // ShowDialog blocks until the window closes, so the returned task is already
                // complete by then.
                return Task.CompletedTask;
            };
            return durum;
        });

        // Receipt printing goes through KuyrukluFisYazici, which wraps the switchable printer and
        // shares the same queue singleton.
        services.AddSingleton<VelnoZo.Donanim.IFisYazici>(sp => new VelnoZo.Sunum.Yazdirma.KuyrukluFisYazici(
            sp.GetRequiredService<DegistirilebilirFisYazici>(),
            sp.GetRequiredService<VelnoZo.Sunum.Yazdirma.YazdirmaKuyrugu>()));

        services.AddHostedService<YazdirmaKuyruguCalisani>();
        // e-Belge için simülasyon entegratörü kullanılır.
        services.AddSingleton<VelnoZo.Servisler.EBelge.IEBelgeEntegratoru,
            VelnoZo.Servisler.EBelge.SimulasyonEBelgeEntegratoru>();
        services.AddHostedService<EBelgeKuyruguCalisani>();
        return services;
    }
}
