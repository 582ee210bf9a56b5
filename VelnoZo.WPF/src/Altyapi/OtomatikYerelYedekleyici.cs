/*
 * Adapts the local backup contract to the static automatic SQLite backup, passing the injected
 * settings, label and token straight through.
 */
using VelnoZo.Servisler.Sifirlama;
using VelnoZo.WPF.Kurulum;

namespace VelnoZo.WPF.Altyapi;
internal sealed class OtomatikYerelYedekleyici(UygulamaAyarlari ayarlar) : IYerelYedekleyici
{
    public Task<string?> YedekAlAsync(string etiket, CancellationToken ct = default)
        => WpfSistemHizmetleri.OtomatikSqliteYedegiAsync(ayarlar, etiket, ct);
}
