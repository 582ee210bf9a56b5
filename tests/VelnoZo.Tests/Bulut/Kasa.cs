using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using VelnoZo.BulutIstemci;
using VelnoZo.Data;

namespace VelnoZo.Tests.Bulut;

/// <summary>
/// The till's cloud objects over a test database, joined by BulutIstemciKayitlari as the program
/// joins them; the cloud address comes only from <see cref="BulutIstemciAyarlari.Adres"/>. Jobs
/// that run once a device identity exists are handed <see cref="Kimlik"/>, as their callers hand
/// them the seal's.
/// </summary>
internal sealed class Kasa(TestVeritabani tv, BulutIstemciAyarlari ayar)
{
    public static readonly (string CihazAnahtari, string Hwid) Kimlik = ("test-cihaz", "TESTHWID");

    private readonly ServiceProvider _sp = new ServiceCollection().AddLogging().AddSingleton(TimeProvider.System)
        .AddSingleton<IDbContextFactory<PosDbContext>>(tv.Fabrika).BulutIstemciEkle(ayar).BuildServiceProvider();

    public IBulutApi Api => _sp.GetRequiredService<IBulutApi>();
    public BulutAyarDeposu Depo => _sp.GetRequiredService<BulutAyarDeposu>();
    public LisansKapisi Kapi => _sp.GetRequiredService<LisansKapisi>();
    public SenkronMotoru Motor => _sp.GetRequiredService<SenkronMotoru>();
    public IPlatformBulutKanali Kanal => _sp.GetRequiredService<IPlatformBulutKanali>();
    public static Task<(string, string)?> KimlikAsync(CancellationToken _) => Task.FromResult<(string, string)?>(Kimlik);
}
