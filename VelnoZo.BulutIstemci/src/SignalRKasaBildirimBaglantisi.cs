using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using VelnoZo.Ortak.AnlikBildirim;

namespace VelnoZo.BulutIstemci;

/// <summary>
/// Anlık kasa bildiriminin kasa tarafı: buluta kalıcı bir SignalR bağlantısı açar; gelen yeni iş
/// sinyali <see cref="YeniIs"/> olayına iletilir. Bağlantı cihaz damgası ve donanım kimliği
/// başlıklarıyla kurulur.
/// </summary>
public sealed class SignalRKasaBildirimBaglantisi : IKasaBildirimBaglantisi, IAsyncDisposable
{
    private readonly Uri _adres;
    private readonly Func<CancellationToken, Task<(string Damga, string Hwid)?>> _kimlik;
    private readonly Func<HttpMessageHandler>? _isleyici;
    private readonly HttpTransportType? _tasima;
    private HubConnection? _baglanti;

    /// <param name="tasima">Taşıma zorlaması; null ise taşıma otomatik seçilir.</param>
    public SignalRKasaBildirimBaglantisi(Uri adres,
        Func<CancellationToken, Task<(string Damga, string Hwid)?>> kimlik,
        Func<HttpMessageHandler>? isleyici = null, HttpTransportType? tasima = null)
    {
        _adres = adres ?? throw new ArgumentNullException(nameof(adres));
        _kimlik = kimlik ?? throw new ArgumentNullException(nameof(kimlik));
        _isleyici = isleyici;
        _tasima = tasima;
    }

    /// <summary>Bulut yeni iş sinyali gönderdiğinde tetiklenir.</summary>
    public event Func<KasaBildirimi, Task>? YeniIs;

    /// <summary>Bağlantı kapandığında tetiklenir; hata yoksa null.</summary>
    public event Func<Exception?, Task>? Kapandi;

    public async Task BaglanAsync(CancellationToken ct)
    {
        // Identity is read before tearing down the old connection, so a missing seal leaves the
        // current connection untouched.
        var k = await _kimlik(ct).ConfigureAwait(false)
            ?? throw new InvalidOperationException("Lisans mührü yok; anlık bildirim kanalına bağlanılamaz.");

        // Any previous connection is disposed first so only one hub connection stays live and its
        // handlers stop firing.
        await KapatAsync().ConfigureAwait(false);

        var olusturucu = new HubConnectionBuilder().WithUrl(_adres, o =>
        {
            o.Headers["X-VelnoZo-Cihaz"] = k.Damga;
            o.Headers["X-VelnoZo-Hwid"] = k.Hwid;
            if (_isleyici is not null)
            {
                o.HttpMessageHandlerFactory = _ => _isleyici();
            }
            if (_tasima is { } t)
            {
                o.Transports = t;
            }
        });
        var baglanti = olusturucu.Build();

        baglanti.On<KasaBildirimi>("YeniIs", async x =>
        {
            // The delegate is copied once so a concurrent unsubscribe cannot null it between the
            // check and the call.
            var abone = YeniIs;
            if (abone is not null)
            {
                await abone(x).ConfigureAwait(false);
            }
        });
        baglanti.Closed += async x =>
        {
            var abone = Kapandi;
            if (abone is not null)
            {
                await abone(x).ConfigureAwait(false);
            }
        };

        // Stored before StartAsync so a later reconnect or dispose can still close a connection
        // whose start failed or was cancelled.
        _baglanti = baglanti;
        await baglanti.StartAsync(ct).ConfigureAwait(false);
    }

    public Uri Adres => _adres;

    public async Task KapatAsync()
    {
        var b = _baglanti;
        if (b is null)
        {
            return;
        }
        _baglanti = null;
        try
        {
            // Disposal errors are swallowed so reconnecting and disposing never fail because of
            // the old connection.
            await b.DisposeAsync().ConfigureAwait(false);
        }
        catch (Exception)
        {
            // kapatma hatası yutulur
        }
    }

    public async ValueTask DisposeAsync() => await KapatAsync().ConfigureAwait(false);
}

/// <summary>
/// Anlık bildirim kanalı için kasa yeniden bağlanma takvimi:
/// 1 sn başlangıç, basamaklarla tavan <see cref="EnUzun"/> 60 sn, +%20'ye kadar rastgele gecikme (aynı anda
/// kapanan kasaların buluta aynı anda dönmemesi için).
/// </summary>
public static class YenidenBaglanmaPolitikasi
{
    private static readonly TimeSpan[] Basamaklar =
    [
        TimeSpan.FromSeconds(1),
        TimeSpan.FromSeconds(2),
        TimeSpan.FromSeconds(5),
        TimeSpan.FromSeconds(10),
        TimeSpan.FromSeconds(30),
        TimeSpan.FromSeconds(60),
    ];

    public static TimeSpan EnUzun => Basamaklar[^1];

    /// <summary>
    /// n. deneme gecikmesi; basamaklar bitince son değer (60 sn) + %20'ye kadar rastgele ek.
    /// Rastgele değer verilmezse <see cref="Random.Shared"/> kullanılır.
    /// </summary>
    public static TimeSpan Gecikme(int deneme, double? rastgele = null)
    {
        // Attempts below 1 use the first step and attempts beyond the table reuse the last, so
        // deneme 0 gives 1 s and deneme 9 gives 60 s.
        var taban = Basamaklar[Math.Clamp(deneme, 1, Basamaklar.Length) - 1];
        // An explicit value makes the delay reproducible; out-of-range values are clamped to 0..1
        // below.
        var zar = rastgele ?? Random.Shared.NextDouble();
        // Jitter adds 0 to 20% of the base; with base 10 s and zar 0.5 the delay is 11 s, and the
        // 60 s step never exceeds 72 s.
        return taban + TimeSpan.FromMilliseconds(
            taban.TotalMilliseconds * 0.2 * Math.Clamp(zar, 0d, 1d));
    }
}
