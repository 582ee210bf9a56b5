using VelnoZo.BulutIstemci;

namespace VelnoZo.Tests.Bulut;

/// <summary>
/// The till's cloud objects over a test database, joined as BulutIstemciKayitlari joins them; the
/// cloud address comes only from <see cref="BulutIstemciAyarlari.Adres"/>. Jobs that run once a
/// device identity exists are handed <see cref="Kimlik"/>, as their callers hand them the seal's.
/// </summary>
internal sealed class Kasa(TestVeritabani tv, BulutIstemciAyarlari ayar)
{
    public static readonly (string CihazAnahtari, string Hwid) Kimlik = ("test-cihaz", "TESTHWID");

    public IBulutApi Api { get; } = new HttpBulutApi(new HttpClient
    {
        BaseAddress = new Uri(ayar.Adres.EndsWith('/') ? ayar.Adres : ayar.Adres + "/"),
        Timeout = TimeSpan.FromSeconds(30),
    });
    public BulutAyarDeposu Depo { get; } = new(tv.Fabrika);
    public LisansKapisi Kapi => new(Api, Depo, new WindowsHwidSaglayici(), TimeProvider.System);
    public static Task<(string, string)?> KimlikAsync(CancellationToken _) => Task.FromResult<(string, string)?>(Kimlik);
}
