/*
 * Talks to one delivery platform that the settings choose from the catalogue: it polls for new
 * orders, reports order stage changes and tests the connection. A real call goes through three
 * steps. Yol builds the address from a template and the validated base address, IstekAsync adds
 * per-platform authentication and user headers, and GonderAsync sends it with a 15-second limit
 * and a 2 MB body cap. Login tokens are cached for thirty minutes and dropped on 401 or 403. Test
 * mode uses no network: generated orders wait in a locked queue that polling drains, and status
 * reports go to a locked log.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using VelnoZo.Ortak.Platform;

namespace VelnoZo.Servisler.Platform;

/// <summary>
/// Platformlara konuşan tek yer: yoklama, durum bildirimi, kimlik doğrulama.
/// Ağ olmadan geliştirmek için test modu örnek sipariş üretir ve bildirimleri günlüğe yazar.
/// </summary>
public sealed class PlatformAdaptoru : IPlatformSiparisKaynagi
{
    /// <summary>
    /// GonderAsync checks this against Content-Length when that header is present, and against the
    /// running byte count while streaming.
    /// </summary>
    public const int EnBuyukYanit = 2 * 1024 * 1024;                   // platformdan gelen yanıt için sert üst sınır
    /// <summary>
    /// Applies per call in GonderAsync and covers both the wait for headers and the body read.
    /// </summary>
    public static readonly TimeSpan ZamanAsimi = TimeSpan.FromSeconds(15);

    /// <summary>JSON: platformlar camelCase varsayıyor.</summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    private readonly PlatformAdaptorAyari _ayar;
    private readonly HttpClient _http;
    private readonly TimeProvider _zaman;
    private readonly IPlatformEsleyici _esleyici;
    private readonly PlatformTanimi _tanim;
    private readonly IReadOnlyList<TestMenuOgesi>? _testMenusu;
    private readonly Random _rastgele;

    /// <summary>
    /// Cached login token and its expiry. An empty value means a login is needed, and GonderAsync
    /// empties it on 401 or 403.
    /// </summary>
    private string _belirtec = string.Empty;
    private DateTime _belirtecBitis;
    /// <summary>
    /// Guards the test queue and the test log, which order generation, polling and status reports
    /// all touch.
    /// </summary>
    private readonly object _kilit = new();
    private readonly List<PlatformSiparisGirdisi> _testKuyrugu = new();
    private readonly List<string> _testGunlugu = new();

    public PlatformAdaptoru(
        PlatformAdaptorAyari ayar, HttpClient http, TimeProvider? zaman = null,
        IReadOnlyList<TestMenuOgesi>? testMenusu = null, int? tohum = null)
    {
        _ayar = ayar ?? throw new ArgumentNullException(nameof(ayar));
        // An unknown platform code fails at construction, so later members can rely on _tanim
        // being set.
        _tanim = PlatformKatalogu.Bul(ayar.Platform)
            ?? throw new PlatformIslemException("Platform tanınmadı.");
        _esleyici = PlatformEsleyicileri.Bul(_tanim.Kod);
        _http = http;
        _zaman = zaman ?? TimeProvider.System;
        _testMenusu = testMenusu;
        // The same seed repeats the same random sequence, so test orders can be reproduced.
        _rastgele = tohum is { } t ? new Random(t) : new Random();
    }

    public string Platform => _tanim.Kod;
    public bool TestModu => _ayar.TestModu;
    public int HazirlikDakika => _ayar.HazirlikDakika;
    public bool OtomatikKabul => _ayar.OtomatikKabul;

    /// <summary>Test modunda her zaman, gerçek modda yalnız platform yoklama destekliyor ve uç nokta tanımlıysa.</summary>
    public bool YoklamaYapar => TestModu || (_tanim.Yoklama && _tanim.UcNoktalar.YeniSiparisler is not null);

    /// <summary>Test modunda bildirilen durumların günlüğü.</summary>
    public IReadOnlyList<string> TestGunlugu { get { lock (_kilit) return _testGunlugu.ToList(); } }

    /// <summary>
    /// Builds a random order in the platform's raw format and runs it through the same parser as
    /// real orders. The result is queued for the next poll and also returned.
    /// </summary>
    public PlatformSiparisGirdisi TestSiparisiUret()
    {
        if (!TestModu) throw new PlatformIslemException("Test siparişi yalnız test modunda üretilir.");
        lock (_kilit)
        {
            // Test siparişi platformun kendi biçiminde üretilip gerçek siparişler gibi çözülür.
            var cekim = PlatformEsleyicileri.SiparisCoz(Platform,
                PlatformTestSiparisleri.Uret(Platform, _rastgele, _testMenusu, _zaman.GetUtcNow().UtcDateTime));
            var sipariş = PlatformSiparisGirdisi.Kanonikten(cekim);
            _testKuyrugu.Add(sipariş);
            return sipariş;
        }
    }

    public async Task<IReadOnlyList<PlatformSiparisGirdisi>> YeniSiparislerAsync(CancellationToken ct = default)
    {
        if (TestModu)
        {
            // Copies and clears the queue under one lock, so each test order is handed out by
            // exactly one poll.
            lock (_kilit) { var hepsi = _testKuyrugu.ToList(); _testKuyrugu.Clear(); return hepsi; }
        }
        // In real mode, a platform without polling support or a new-orders endpoint returns an
        // empty list instead of failing.
        if (!YoklamaYapar) return Array.Empty<PlatformSiparisGirdisi>();

        var uc = _tanim.UcNoktalar.YeniSiparisler!;
        using var istek = await IstekAsync(HttpMethod.Get, Yol(uc), null, ct);
        var govde = await GonderAsync(istek, ct);
        try
        {
            // Parses the response body into canonical orders and converts each one. A mapping
            // error is rethrown with the platform's display name in front.
            return PlatformEsleyicileri.ListeCoz(Platform, govde)
                .Select(PlatformSiparisGirdisi.Kanonikten).ToList();
        }
        catch (PlatformEslemeHatasi e)
        {
            throw new InvalidOperationException($"{_tanim.Ad}: {e.Message}");
        }
    }

    /// <summary>
    /// Acceptance maps to Onaylandi and rejection to Reddedildi, so decisions take the same path as
    /// any other status report.
    /// </summary>
    public Task KararBildirAsync(string disSiparisNo, bool kabul, string? sebep,
        CancellationToken ct = default) =>
        DurumBildirAsync(disSiparisNo, kabul ? PlatformSiparisAsamasi.Onaylandi : PlatformSiparisAsamasi.Reddedildi, sebep, ct);

    public async Task DurumBildirAsync(string disSiparisNo, PlatformSiparisAsamasi asama, string? sebep,
        CancellationToken ct = default)
    {
        // This check runs before the test-mode branch, so stages the platform does not know are
        // not logged either.
        var kod = _esleyici.DurumKodu(asama);
        if (kod is null) return; // bu platformun bilmediği adım — sessiz geç

        if (TestModu)
        {
            lock (_kilit) _testGunlugu.Add($"{disSiparisNo} → {PlatformAsamalari.Ad(asama)} ({kod})");
            return;
        }
        // This return comes after the test branch, so in test mode the courier platform's stages
        // are still logged.
        if (_tanim.Kod == "VelnoZoKurye") return; // Kuryede durum onayı gönderilmez

        var uc = _tanim.UcNoktalar;
        // Onaylandi uses the accept template, and Iptal and Reddedildi share the reject template.
        // Every other stage uses the general status template, which receives the order number and
        // the status code through Yol.
        var şablon = asama switch
        {
            PlatformSiparisAsamasi.Onaylandi => uc.Kabul,
            PlatformSiparisAsamasi.Iptal or PlatformSiparisAsamasi.Reddedildi => uc.Red,
            _ => uc.Durum
        };
        if (string.IsNullOrEmpty(şablon)) return; // bu platformda bu adım için uç nokta yok

        var ham = _esleyici.DurumGovdesi(disSiparisNo, asama, sebep, _ayar.HazirlikDakika, _zaman.GetUtcNow().UtcDateTime);
        // Drops entries with a null value so they are not sent in the JSON body.
        var govde = ham
            .Where(x => x.Value is not null)
            .ToDictionary(x => x.Key, x => x.Value!);
        // TrendyolYemek receives status updates as PUT, and all other platforms receive POST.
        var yontem = _tanim.Kod == "TrendyolYemek" ? HttpMethod.Put : HttpMethod.Post;
        using var istek = await IstekAsync(yontem, Yol(şablon, disSiparisNo, kod), JsonContent.Create(govde, options: Json), ct);
        await GonderAsync(istek, ct);
    }

    /// <summary>
    /// Returns a message on success, while network, HTTP or login failures surface as exceptions
    /// from the calls below.
    /// </summary>
    public async Task<string> BaglantiTestAsync(CancellationToken ct = default)
    {
        if (TestModu) return "Test modu: gerçek platforma bağlanılmadı; örnek sipariş üretimi ve durum bildirimi hazır.";
        if (_tanim.Kod == "VelnoZoKurye") return "VelnoZo Kurye webhook ile çalışır: bulut webhook adresi ve sırrı Ayarlar'da.";
        if (string.IsNullOrEmpty(_tanim.UcNoktalar.Test))
            return "Bu platform için test uç noktası tanımlı değil.";

        // Test uç noktası giriş uç noktasıysa boş GET yerine belirteç alınarak denenir.
        if (_tanim.UcNoktalar.Giris is not null && _tanim.UcNoktalar.Test == _tanim.UcNoktalar.Giris)
        {
            // A forced login ignores any cached token, so the credentials are checked again, and a
            // reply without a token throws.
            await BelirtecAsync(ct, zorla: true);
            return $"Bağlantı başarılı: {_tanim.Ad} kimlik doğrulaması geçti. ({GiriseGuvence})";
        }

        using var istek = await IstekAsync(HttpMethod.Get, Yol(_tanim.UcNoktalar.Test), null, ct);
        await GonderAsync(istek, ct);
        return $"Bağlantı başarılı: {_tanim.Ad} yanıt verdi. ({GiriseGuvence})";
    }

    private const string GiriseGuvence = "Entegrasyon dokümanı ile doğrulanmalı";

    /// <summary>
    /// The address from the settings overrides the catalogue address, and trailing slashes are
    /// trimmed so templates that start with a slash join cleanly. Validation runs on every call,
    /// and any problem stops the request before it is sent.
    /// </summary>
    private string Taban()
    {
        var taban = (_ayar.TabanAdres ?? _tanim.TabanAdres).TrimEnd('/');
        if (string.IsNullOrEmpty(taban))
            throw new InvalidOperationException(_tanim.Ad + ": taban adres girilmedi (partner dokümanındaki adres).");

        var sorun = PlatformAdresDenetimi.Dogrula(_tanim, taban);
        if (sorun is not null) throw new InvalidOperationException(_tanim.Ad + ": " + sorun);
        return taban;
    }

    /// <summary>
    /// Replaces placeholders with escaped values, and a missing value leaves an empty segment. For
    /// example, /orders/{siparis}/{durum} with order A 12 and code 5 becomes /orders/A%2012/5.
    /// storeId is appended with &amp; only when the path already has a /packages? query.
    /// </summary>
    private string Yol(string sablon, string? siparis = null, string? durum = null)
    {
        var yol = sablon
            .Replace("{siparis}", siparis is null ? string.Empty : Uri.EscapeDataString(siparis), StringComparison.Ordinal)
            .Replace("{durum}", durum is null ? string.Empty : Uri.EscapeDataString(durum), StringComparison.Ordinal)
            .Replace("{satici}", Uri.EscapeDataString(_ayar.Alan("SaticiId") ?? string.Empty), StringComparison.Ordinal);
        // Trendyol: mağaza kimliği girildiyse paket listesi o mağazaya göre süzülür.
        if (Platform == "TrendyolYemek" && _ayar.Alan("MagazaId") is { } magazaId
            && yol.Contains("/packages?", StringComparison.Ordinal))
            yol += "&storeId=" + Uri.EscapeDataString(magazaId);
        return Taban() + yol;
    }

    /// <summary>
    /// Adds JSON Accept, a fixed User-Agent and per-platform authentication: Basic from key and
    /// secret for TrendyolYemek and Fuudy, X-Api-Key for MigrosYemek, a token header for
    /// GetirYemek, and Bearer for every other platform. Extra headers are added last, and the
    /// caller disposes the request.
    /// </summary>
    private async Task<HttpRequestMessage> IstekAsync(HttpMethod yontem, string adres, HttpContent? govde, CancellationToken ct)
    {
        var istek = new HttpRequestMessage(yontem, adres) { Content = govde };
        istek.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        istek.Headers.UserAgent.Add(new ProductInfoHeaderValue("VelnoZo-Kasa", "1.0"));

        switch (_tanim.Kod)
        {
            case "TrendyolYemek":
                // Trendyol: API anahtarı ve sırrıyla Basic kimlik doğrulama.
                istek.Headers.Authorization = new AuthenticationHeaderValue(
                    "Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(
                        $"{_ayar.Alan("ApiAnahtari")}:{_ayar.Alan("ApiSirri")}")));
                // When SaticiId is absent, only the suffix is sent.
                istek.Headers.TryAddWithoutValidation("x-agentname", _ayar.Alan("SaticiId") + " - SelfIntegration");
                if (_ayar.Alan("Eposta") is { } ep) istek.Headers.TryAddWithoutValidation("x-executor-user", ep);
                break;
            case "Fuudy":
                istek.Headers.Authorization = new AuthenticationHeaderValue(
                    "Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(
                        $"{_ayar.Alan("ApiAnahtari")}:{_ayar.Alan("ApiSirri")}")));
                break;
            case "MigrosYemek":
                istek.Headers.TryAddWithoutValidation("X-Api-Key", _ayar.Alan("ApiAnahtari"));
                break;
            case "GetirYemek":
                // Belirteç "token" başlığında taşınır; yoksa ya da süresi dolduysa BelirtecAsync yenisini alır.
                istek.Headers.TryAddWithoutValidation("token", await BelirtecAsync(ct, zorla: false));
                break;
            default:
                istek.Headers.Authorization = new AuthenticationHeaderValue(
                    "Bearer", await BelirtecAsync(ct, zorla: false));
                break;
        }

        // Kullanıcının ek başlıkları; Authorization bunların arasından süzülür, kimlik doğrulamayı ezemez.
        foreach (var (ad, değer) in EkBasliklar())
            istek.Headers.TryAddWithoutValidation(ad, değer);
        return istek;
    }

    /// <summary>
    /// Reads EkAlanlar as name=value lines. A line is skipped when it has no '=' or starts with
    /// one, when its name exceeds 64 characters or contains anything but ASCII letters, digits and
    /// hyphens, or when the name is Authorization. For example, 'X-Kanal = kasa' yields ('X-Kanal',
    /// 'kasa'), while 'X Kanal=kasa' is dropped because of the space.
    /// </summary>
    private IEnumerable<(string Ad, string Değer)> EkBasliklar()
    {
        if (_ayar.Alan("EkAlanlar") is not { } metin) yield break;
        // TrimEntries also strips a trailing carriage return, so Windows line endings do not reach
        // the values.
        foreach (var satır in metin.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            var eşit = satır.IndexOf('=');
            if (eşit <= 0) continue;
            // Geçerli HTTP belirteci (token) kurallarına uyan yalnız ad — kontrol karakteriyle başlık enjeksiyonunu kapatır.
            var ad = satır[..eşit].Trim();
            if (ad.Length > 64 || !ad.All(c => char.IsAsciiLetterOrDigit(c) || c == '-')) continue;
            if (ad.Equals("Authorization", StringComparison.OrdinalIgnoreCase)) continue;
            // Only the first '=' splits the line, so the value may contain further '=' characters.
            yield return (ad, satır[(eşit + 1)..].Trim());
        }
    }

    /// <summary>
    /// Returns the cached token unless the call is forced, the cache is empty or the token has
    /// expired. A platform without a login endpoint gets ApiAnahtari directly, and that value is
    /// not cached. Otherwise the method posts the credentials and takes the first non-empty string
    /// among access_token, accessToken and token.
    /// </summary>
    private async Task<string> BelirtecAsync(CancellationToken ct, bool zorla = false)
    {
        if (!zorla && _belirtec.Length > 0 && _zaman.GetUtcNow().UtcDateTime < _belirtecBitis) return _belirtec;
        var yol = _tanim.UcNoktalar.Giris;
        // Giriş uç noktası olmayan platformda anahtar doğrudan taşınır.
        if (yol is null) return _ayar.Alan("ApiAnahtari") ?? string.Empty;
        // Getir uygulama ve restoran anahtarıyla, diğerleri kullanıcı adı ve şifreyle giriş yapar.
        object girdi = _tanim.Kod == "GetirYemek"
            ? new { uygulamaAnahtari = _ayar.Alan("UygulamaAnahtari"), restoranAnahtari = _ayar.Alan("RestoranAnahtari") }
            : new { username = _ayar.Alan("KullaniciAdi"), password = _ayar.Alan("Sifre"), grant_type = "client_credentials" };
        // Built without IstekAsync, so the login request carries no authentication header and
        // cannot call back into BelirtecAsync.
        using var istek = new HttpRequestMessage(HttpMethod.Post, Taban() + yol)
        {
            Content = JsonContent.Create(girdi, options: Json)
        };
        istek.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        var govde = await GonderAsync(istek, ct);
        try
        {
            using var d = JsonDocument.Parse(govde);
            // Belirtecin alan adı platforma göre değişir; ilk dolu olan alınır.
            var belirtec = d.RootElement.ValueKind == JsonValueKind.Object
                ? new[] { "access_token", "accessToken", "token" }
                    .Select(a => d.RootElement.TryGetProperty(a, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null)
                    .FirstOrDefault(x => !string.IsNullOrEmpty(x))
                : null;
            // A reply that is not an object, or that lacks all three fields, throws before the
            // assignment, so the previous cache stays as it was.
            _belirtec = belirtec
                ?? throw new InvalidOperationException(_tanim.Ad + ": giriş yanıtında belirteç yok.");
            // The lifetime is a fixed thirty minutes and is not read from the reply.
            _belirtecBitis = _zaman.GetUtcNow().UtcDateTime.AddMinutes(30);
            return _belirtec;
        }
        catch (JsonException)
        {
            throw new InvalidOperationException(_tanim.Ad + ": giriş yanıtı okunamadı.");
        }
    }

    /// <summary>Yanıt akışla okunup bayttan sonra çözülür: Content-Length başlığı yokken de üst sınır korunur.</summary>
    private async Task<string> GonderAsync(HttpRequestMessage m, CancellationToken ct)
    {
        if (_http is null) throw new InvalidOperationException("HTTP istemcisi yok.");
        // Zaman aşımı çağrı bazında sınırlanır.
        using var zs = CancellationTokenSource.CreateLinkedTokenSource(ct);
        // The linked source cancels on either the caller's token or the timeout.
        zs.CancelAfter(ZamanAsimi);
        HttpResponseMessage yanıt;
        // ResponseHeadersRead returns once the headers arrive, so the body can be streamed under
        // the cap. A cancellation the caller did not request is reported as a timeout, while the
        // caller's own cancellation passes through unchanged.
        try { yanıt = await _http.SendAsync(m, HttpCompletionOption.ResponseHeadersRead, zs.Token); }
        catch (OperationCanceledException) when (!ct.IsCancellationRequested)
        { throw new TimeoutException($"{_tanim.Ad} {ZamanAsimi.TotalSeconds:0} sn içinde yanıt vermedi."); }
        using (yanıt)
        {
            // 401/403: belirteç geçersiz ya da iptal edilmiş olabilir — önbelleği temizle.
            if (yanıt.StatusCode == HttpStatusCode.Unauthorized || yanıt.StatusCode == HttpStatusCode.Forbidden)
                _belirtec = string.Empty;
            // Başarısız yanıtı durum koduyla birlikte at.
            if (!yanıt.IsSuccessStatusCode) throw new HttpRequestException($"{_tanim.Ad} isteği reddetti (HTTP {(int)yanıt.StatusCode}).", null, yanıt.StatusCode);
            if (yanıt.Content.Headers.ContentLength is > EnBuyukYanit)
                throw new InvalidOperationException(_tanim.Ad + ": yanıt çok büyük.");
            using var akis = await yanıt.Content.ReadAsStreamAsync(zs.Token);
            using var bellek = new MemoryStream();
            var tampon = new byte[16 * 1024];
            int okunan;
            while ((okunan = await akis.ReadAsync(tampon, zs.Token)) > 0)
            {
                // For example, without Content-Length, 128 full 16 KB reads reach exactly
                // 2,097,152 bytes, which is allowed, and any further byte throws before it is
                // written.
                if (bellek.Length + okunan > EnBuyukYanit)
                    throw new InvalidOperationException(_tanim.Ad + ": yanıt çok büyük.");
                bellek.Write(tampon, 0, okunan);
            }
            // The bytes are decoded only after the whole body has been read, so a multi-byte
            // character split across reads stays intact.
            return Encoding.UTF8.GetString(bellek.ToArray());
        }
    }
}
