/*
 * Registers window factories keyed by an Ekran value and builds windows from them.
 */
using System;
using System.Windows;

using VelnoZo.Sunum.Ortak;

using Microsoft.Extensions.DependencyInjection;

namespace VelnoZo.WPF.Altyapi;

public static class EkranKayitlari
{
    public static IServiceCollection EkranKaydet(this IServiceCollection services, Ekran ekran,
        Func<IServiceProvider, Window> fabrika)
    {
        // Every Olustur call runs fabrika to build a new window, and an unregistered Ekran yields
        // null.
        services.AddKeyedTransient(ekran, (sp, _) => fabrika(sp));
        return services;
    }

    public static Window? Olustur(IServiceProvider sp, Ekran ekran) =>
        sp.GetKeyedService<Window>(ekran);
}
