// Stand-in for a delivery platform's partner API (the generic scheme, as Migros Yemek uses it), for
// the platform tests only: an HttpListener on 127.0.0.1 that hands out the orders queued in it and
// records every status call it receives. It is not the platform's real service.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace VelnoZo.Tests.Servisler;

internal sealed class PlatformSunucusu : IDisposable
{
    private readonly HttpListener _dinleyici = new();
    private readonly Task _dongu;

    public PlatformSunucusu()
    {
        var bos = new TcpListener(IPAddress.Loopback, 0);
        bos.Start();
        Adres = $"http://127.0.0.1:{((IPEndPoint)bos.LocalEndpoint).Port}/";
        bos.Stop();
        _dinleyici.Prefixes.Add(Adres);
        _dinleyici.Start();
        _dongu = Task.Run(DinleAsync);
    }

    /// <summary>Sunucunun adresi; testin HTTP istemcisi platform isteklerini buraya yöneltir.</summary>
    public string Adres { get; }

    /// <summary>Bir sonraki yoklamada verilecek sipariş listesi (JSON).</summary>
    public string YeniSiparisler { get; set; } = "[]";

    /// <summary>Alınan istekler: yöntem, yol, gövde ve API anahtarı başlığı.</summary>
    public List<(string Yontem, string Yol, string Govde, string? ApiAnahtari)> Istekler { get; } = [];

    private async Task DinleAsync()
    {
        while (_dinleyici.IsListening)
        {
            HttpListenerContext b;
            try { b = await _dinleyici.GetContextAsync(); }
            catch (Exception) { return; }
            using var okuyucu = new StreamReader(b.Request.InputStream, Encoding.UTF8);
            var govde = await okuyucu.ReadToEndAsync();
            lock (Istekler) Istekler.Add((b.Request.HttpMethod, b.Request.Url!.PathAndQuery, govde, b.Request.Headers["X-Api-Key"]));
            var yanit = Encoding.UTF8.GetBytes(b.Request.HttpMethod == "GET" ? YeniSiparisler : "{}");
            if (b.Request.HttpMethod == "GET") YeniSiparisler = "[]";
            b.Response.ContentType = "application/json";
            await b.Response.OutputStream.WriteAsync(yanit);
            b.Response.Close();
        }
    }

    /// <summary>Platformun kendi adresine giden isteği sunucuya yöneltir (yol ve sorgu korunur).</summary>
    public HttpClient Istemci() => new(new Yoneltici(new Uri(Adres)) { InnerHandler = new HttpClientHandler() });

    private sealed class Yoneltici(Uri hedef) : DelegatingHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage istek, CancellationToken ct)
        {
            istek.RequestUri = new Uri(hedef, istek.RequestUri!.PathAndQuery);
            return base.SendAsync(istek, ct);
        }
    }

    public void Dispose()
    {
        _dinleyici.Close();
        try { _dongu.Wait(TimeSpan.FromSeconds(5)); } catch (AggregateException) { }
    }
}
