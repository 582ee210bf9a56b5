/*
 * Registers, as a service-collection extension, a host lifetime whose start wait and stop both
 * complete immediately, and adds the given shutdown coordinator instance as a singleton so every
 * consumer shares it.
 */
using VelnoZo.Sunum.Ortak;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace VelnoZo.WPF.Kurulum;

/// <summary>Masaüstü host ömrünü ve kapanış koordinatörünü kaydeder.</summary>
public static class UygulamaKapanisiKayitlari
{
    public static IServiceCollection KapanisEkle(this IServiceCollection services, KapanisKoordinatoru kapanis)
    {
        services.AddSingleton<IHostLifetime, MasaustuHostOmru>();
        services.AddSingleton(kapanis);
        return services;
    }
}

public sealed class MasaustuHostOmru : IHostLifetime
{
    public Task WaitForStartAsync(CancellationToken cancellationToken) => Task.CompletedTask;
    public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
}
