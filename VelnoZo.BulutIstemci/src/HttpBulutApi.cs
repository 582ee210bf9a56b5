/*
 * Wraps an injected HttpClient as the cloud API client. Each public method builds a fresh request
 * inside a factory and runs it through GonderGuvenliAsync, which turns network failures and
 * timeouts into BulutErisimHatasi. The response then goes to one of three readers, chosen by
 * endpoint family: LisansIstegiAsync handles the licence calls, CihazYanitiAsync handles sync,
 * backup and announcements, and KasaYanitiAsync handles the Kasa, support, invoice, receipt and
 * platform calls. Device calls send the device key and hardware id as headers, routes lose their
 * leading slash so they resolve against the client's base address, and JSON is written and read
 * with LisansMuhurleri.Json throughout.
 */
using System.Net.Http.Json;
using System.Text.Json;
using VelnoZo.Ortak;
using VelnoZo.Ortak.Fisler;
using VelnoZo.Ortak.Platform;
using VelnoZo.Ortak.Sozlesmeler;

namespace VelnoZo.BulutIstemci;

/// <summary>
/// HttpClient tabanlı gerçek BulutApi istemcisi.
/// </summary>
/// <remarks>
/// Cihaz kimlik başlıkları:
///   X-VelnoZo-Cihaz → CihazAnahtari   X-VelnoZo-Hwid → DonanimKimligi
/// </remarks>
public sealed class HttpBulutApi : IBulutApi
{
    /// <summary>
    /// The only state the class holds. It comes from the caller, so its base address and timeout
    /// are set outside this class, and nothing here disposes it.
    /// </summary>
    private readonly HttpClient _http;

    public HttpBulutApi(HttpClient http) => _http = http;

    // ---------------------------------------------------------------
    //  Lisans — dogrula / kontrol
    // ---------------------------------------------------------------

    public Task<LisansDogrulamaYaniti> DogrulaAsync(LisansDogrulamaIstegi istek, CancellationToken ct = default) =>
        LisansIstegiAsync("/api/lisans/dogrula", istek, ct);

    public Task<LisansDogrulamaYaniti> KontrolAsync(LisansKontrolIstegi istek, CancellationToken ct = default) =>
        // kontrol isteği anahtarı hem başlıkta hem gövdede taşır
        LisansIstegiAsync("/api/lisans/kontrol", istek, ct, istek.CihazAnahtari);

    /// <summary>
    /// Common path for both licence calls. The outcome is chosen in order: a 429 becomes a negative
    /// answer, any 5xx throws, and every other status, 4xx included, is parsed as a
    /// LisansDogrulamaYaniti. This lets a server refusal body come back to the caller as data.
    /// </summary>
    private async Task<LisansDogrulamaYaniti> LisansIstegiAsync<T>(
        string rota, T istek, CancellationToken ct, string? cihazAnahtari = null)
    {
        // The message is built inside the lambda so the send runs within GonderGuvenliAsync's try.
        // The using disposes the response on every exit, including the throws below.
        using var yanit = await GonderGuvenliAsync(() =>
        {
            var ileti = new HttpRequestMessage(HttpMethod.Post, Rota(rota))
            {
                Content = JsonContent.Create(istek, options: LisansMuhurleri.Json),
            };
            // A null or empty key adds no header. DogrulaAsync passes none, so only the check call
            // sends the device header.
            if (!string.IsNullOrEmpty(cihazAnahtari))
                ileti.Headers.Add("X-VelnoZo-Cihaz", cihazAnahtari);
            return _http.SendAsync(ileti, ct);
        });

        // This is checked before the 5xx test. A rate-limited attempt returns
        // LisansDogrulamaYaniti(false, null, null, message) instead of throwing, so the caller can
        // show the wait text.
        if (yanit.StatusCode == System.Net.HttpStatusCode.TooManyRequests)
            return new LisansDogrulamaYaniti(false, null, null,
                "Çok fazla deneme yapıldı. Bir dakika sonra tekrar deneyin.");
        // For example, a 503 throws with "(503)" in the text, while a 404 passes on to the JSON
        // read below.
        if ((int)yanit.StatusCode >= 500)
            throw new BulutErisimHatasi($"Sunucu hatası ({(int)yanit.StatusCode}).");

        try
        {
            // A body that deserialises to null throws instead of returning null. Malformed JSON is
            // rethrown as BulutErisimHatasi with the JsonException kept as the inner exception.
            return await yanit.Content.ReadFromJsonAsync<LisansDogrulamaYaniti>(
                LisansMuhurleri.Json, ct)
                ?? throw new BulutErisimHatasi("Sunucudan boş yanıt geldi.");
        }
        catch (JsonException e)
        {
            throw new BulutErisimHatasi("Sunucu yanıtı okunamadı.", e);
        }
    }

    // ---------------------------------------------------------------
    //  Senkron — /api/sync/*  ·  /api/yedek
    // ---------------------------------------------------------------

    public async Task<SenkronGonderYaniti> GonderAsync(
        SenkronGonderIstegi istek, string cihazAnahtari, string hwid, CancellationToken ct = default)
    {
        // Posts the outgoing sync batch with both device headers. Because the reply goes through
        // CihazYanitiAsync, a 402 or 403 surfaces as BulutLisansReddi.
        using var yanit = await GonderGuvenliAsync(() =>
        {
            var ileti = CihazIstegi(HttpMethod.Post, "/api/sync/gonder", cihazAnahtari, hwid);
            ileti.Content = JsonContent.Create(istek, options: LisansMuhurleri.Json);
            return _http.SendAsync(ileti, ct);
        });
        return await CihazYanitiAsync<SenkronGonderYaniti>(yanit, ct);
    }

    /// <summary>
    /// The backup travels as raw bytes, not JSON. The reason is escaped into the query, so "a b" is
    /// sent as neden=a%20b.
    /// </summary>
    public async Task<BulutYedekDto> YedekGonderAsync(
        byte[] icerik, string neden, string cihazAnahtari, string hwid, CancellationToken ct = default)
    {
        using var yanit = await GonderGuvenliAsync(() =>
        {
            var ileti = CihazIstegi(HttpMethod.Post, "/api/yedek?neden=" + Uri.EscapeDataString(neden),
                cihazAnahtari, hwid);
            // ByteArrayContent sets no media type by itself, so octet-stream is set explicitly on
            // the next line.
            ileti.Content = new ByteArrayContent(icerik);
            ileti.Content.Headers.ContentType =
                new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
            return _http.SendAsync(ileti, ct);
        });
        return await CihazYanitiAsync<BulutYedekDto>(yanit, ct);
    }

    /// <summary>
    /// A GET with no body. The position is written straight into the query, so sonra 1500 requests
    /// /api/sync/cek?sonra=1500.
    /// </summary>
    public async Task<SenkronCekYaniti> CekAsync(
        long sonra, string cihazAnahtari, string hwid, CancellationToken ct = default)
    {
        using var yanit = await GonderGuvenliAsync(() =>
            _http.SendAsync(CihazIstegi(HttpMethod.Get, $"/api/sync/cek?sonra={sonra}",
                cihazAnahtari, hwid), ct));
        return await CihazYanitiAsync<SenkronCekYaniti>(yanit, ct);
    }

    // ---------------------------------------------------------------
    //  Güncelleme + duyurular
    // ---------------------------------------------------------------

    public Task<GuncellemeKontrolYaniti> GuncellemeKontrolAsync(string mevcutSurum,
        CancellationToken ct = default) => GuncellemeKontrolAsync(mevcutSurum, null, null, ct);

    /// <summary>
    /// The device headers here are optional, but they go as a pair: both the key and the hwid must
    /// be non-empty, otherwise neither is sent and the check goes out without device identity.
    /// </summary>
    public async Task<GuncellemeKontrolYaniti> GuncellemeKontrolAsync(
        string mevcutSurum, string? cihazAnahtari, string? hwid, CancellationToken ct = default)
    {
        using var yanit = await GonderGuvenliAsync(() =>
        {
            var ileti = new HttpRequestMessage(HttpMethod.Get,
                Rota("/api/guncelleme/kontrol?surum=" + Uri.EscapeDataString(mevcutSurum)));
            // Anahtar ve HWID varsa cihaz başlıkları da gönderilir
            if (!string.IsNullOrEmpty(cihazAnahtari) && !string.IsNullOrEmpty(hwid))
            {
                ileti.Headers.Add("X-VelnoZo-Cihaz", cihazAnahtari);
                ileti.Headers.Add("X-VelnoZo-Hwid", hwid);
            }
            return _http.SendAsync(ileti, ct);
        });
        // Every non-success status, 403 included, throws BulutErisimHatasi with its code. This
        // endpoint has no licence-refusal mapping.
        if (!yanit.IsSuccessStatusCode)
            throw new BulutErisimHatasi($"Güncelleme sunucusu yanıt vermedi ({(int)yanit.StatusCode}).");

        return await yanit.Content.ReadFromJsonAsync<GuncellemeKontrolYaniti>(
            LisansMuhurleri.Json, ct);
    }

    /// <summary>
    /// The body is read as List&lt;DuyuruDto&gt; and returned through the IReadOnlyList interface.
    /// </summary>
    public async Task<IReadOnlyList<DuyuruDto>> DuyurularAsync(string cihazAnahtari, string hwid,
        CancellationToken ct = default)
    {
        using var yanit = await GonderGuvenliAsync(() =>
            _http.SendAsync(CihazIstegi(HttpMethod.Get, "/api/duyurular", cihazAnahtari, hwid), ct));
        return await CihazYanitiAsync<List<DuyuruDto>>(yanit, ct);
    }

    public async Task DuyuruOkunduAsync(Guid duyuruId, string cihazAnahtari,
        string hwid, CancellationToken ct = default)
    {
        // The route template's placeholder is replaced with the Guid's default hyphenated string
        // before Rota strips the leading slash.
        using var yanit = await GonderGuvenliAsync(() =>
            _http.SendAsync(CihazIstegi(HttpMethod.Post,
                "/api/duyurular/{id:guid}/okundu".Replace("{id:guid}", duyuruId.ToString()),
                cihazAnahtari, hwid), ct));
    }

    // ---------------------------------------------------------------
    //  Birim Kasa — /api/platform/kasa/*  ·  /api/destek/*  ·  /api/faturalar
    // ---------------------------------------------------------------

    public Task<GirisPaneliDto> GirisPaneliAsync(
        string cihazAnahtari, string hwid, CancellationToken ct = default) =>
        KasaGetAsync<GirisPaneliDto>("/api/giris-paneli", cihazAnahtari, hwid, ct);

    /// <summary>
    /// The await is needed because Task&lt;List&lt;...&gt;&gt; does not convert to
    /// Task&lt;IReadOnlyList&lt;...&gt;&gt;, so the helper's task cannot be returned directly.
    /// </summary>
    public async Task<IReadOnlyList<DestekTalebiOzetiDto>> DestekTalepleriAsync(
        string cihazAnahtari, string hwid, CancellationToken ct = default) =>
        await KasaGetAsync<List<DestekTalebiOzetiDto>>(
            "/api/destek/talepler", cihazAnahtari, hwid, ct);

    /// <summary>
    /// The route comes from ApiRotalari with the id inserted. Status handling is the same as for
    /// the other Kasa GETs.
    /// </summary>
    public Task<DestekTalebiDto> DestekTalebiAsync(
        Guid id, string cihazAnahtari, string hwid, CancellationToken ct = default) =>
        KasaGetAsync<DestekTalebiDto>(ApiRotalari.DestekTalebiAdresi(id), cihazAnahtari, hwid, ct);

    /// <summary>
    /// A new ticket and a reply to a ticket both go through the Kasa POST path and get the updated
    /// DestekTalebiDto back.
    /// </summary>
    public Task<DestekTalebiDto> DestekGonderAsync(
        DestekTalebiIstegi istek, string cihazAnahtari, string hwid, CancellationToken ct = default) =>
        KasaPostAsync<DestekTalebiDto>("/api/destek/talepler",
            istek, cihazAnahtari, hwid, ct);

    public Task<DestekTalebiDto> DestekYanitAsync(
        Guid id, DestekYanitIstegi istek, string cihazAnahtari, string hwid,
        CancellationToken ct = default) =>
        KasaPostAsync<DestekTalebiDto>(ApiRotalari.DestekYanitAdresi(id),
            istek, cihazAnahtari, hwid, ct);

    /// <summary>
    /// This awaits for the same reason as DestekTalepleriAsync: the List result has to become an
    /// IReadOnlyList.
    /// </summary>
    public async Task<IReadOnlyList<FaturaDto>> FaturalarAsync(
        string cihazAnahtari, string hwid, CancellationToken ct = default) =>
        await KasaGetAsync<List<FaturaDto>>("/api/faturalar", cihazAnahtari, hwid, ct);

    public Task<FisPaylasimYaniti> FisPaylasAsync(FisPaylasimIstegi istek,
        string cihazAnahtari, string hwid, CancellationToken ct = default) =>
        KasaPostAsync<FisPaylasimYaniti>("/api/fis/paylas", istek,
            cihazAnahtari, hwid, ct);

    public Task<PlatformKasaAyarlariDto> PlatformAyarlariAsync(
        string cihazAnahtari, string hwid, CancellationToken ct = default) =>
        KasaGetAsync<PlatformKasaAyarlariDto>("/api/platform/kasa/ayarlar", cihazAnahtari, hwid, ct);

    public Task<PlatformSiparisKaydiYaniti> PlatformSiparisKaydetAsync(
        PlatformSiparisKaydiIstegi istek, string cihazAnahtari, string hwid,
        CancellationToken ct = default) =>
        KasaPostAsync<PlatformSiparisKaydiYaniti>("/api/platform/kasa/siparis",
            istek, cihazAnahtari, hwid, ct);

    /// <summary>
    /// PlatformKabulAsync and PlatformDurumAsync post different request types but read the same
    /// PlatformKabulYaniti reply.
    /// </summary>
    public Task<PlatformKabulYaniti> PlatformKabulAsync(
        PlatformKabulIstegi istek, string cihazAnahtari, string hwid,
        CancellationToken ct = default) =>
        KasaPostAsync<PlatformKabulYaniti>("/api/platform/kasa/kabul",
            istek, cihazAnahtari, hwid, ct);

    public Task<PlatformKabulYaniti> PlatformDurumAsync(
        PlatformDurumIstegi istek, string cihazAnahtari, string hwid,
        CancellationToken ct = default) =>
        KasaPostAsync<PlatformKabulYaniti>("/api/platform/kasa/durum",
            istek, cihazAnahtari, hwid, ct);

    // Düzenleyici uçları PUT ile gönderilir.
    public Task<BildirimYonlendirmeDto> YonlendirmeKaydetAsync(
        BildirimYonlendirmeDto m, string cihazAnahtari, string hwid,
        CancellationToken ct = default) =>
        KasaPostAsync<BildirimYonlendirmeDto>("/api/platform/kasa/yonlendirme", m,
            cihazAnahtari, hwid, ct, HttpMethod.Put);

    /// <summary>
    /// Passes HttpMethod.Put to override KasaPostAsync's default POST, like YonlendirmeKaydetAsync
    /// above.
    /// </summary>
    public Task<PlatformBaglantiDto> PlatformBaglantiYukleAsync(
        PlatformBaglantiYukleme y, string cihazAnahtari, string hwid,
        CancellationToken ct = default) =>
        KasaPostAsync<PlatformBaglantiDto>("/api/platform/kasa/baglanti", y,
            cihazAnahtari, hwid, ct, HttpMethod.Put);

    /// <summary>
    /// The route is built from the platform name by ApiRotalari. This is a plain Kasa GET with
    /// device headers.
    /// </summary>
    public Task<PlatformGizliAlanlari> PlatformGizliAsync(
        string platform, string cihazAnahtari, string hwid,
        CancellationToken ct = default) =>
        KasaGetAsync<PlatformGizliAlanlari>(ApiRotalari.PlatformKasaGizliAdresi(platform),
            cihazAnahtari, hwid, ct);

    /// <summary>KDV asistanına doğrulanmış cihaz adına soru gönderir.</summary>
    public Task<KdvAsistaniYaniti> KdvSorAsync(
        KdvSorusuIstegi istek, string cihazAnahtari, string hwid,
        CancellationToken ct = default) =>
        KasaPostAsync<KdvAsistaniYaniti>("/api/yapay-zeka/kdv", istek, cihazAnahtari, hwid, ct);

    /// <summary>
    /// A GET with device headers and no body. All status interpretation is left to KasaYanitiAsync.
    /// </summary>
    private async Task<T> KasaGetAsync<T>(string rota, string cihazAnahtari, string hwid, CancellationToken ct)
    {
        using var yanit = await GonderGuvenliAsync(() =>
            _http.SendAsync(CihazIstegi(HttpMethod.Get, rota, cihazAnahtari, hwid), ct));
        return await KasaYanitiAsync<T>(yanit, ct);
    }

    /// <summary>
    /// yontem is null for ordinary posts, which then use POST. The editor endpoints pass PUT.
    /// </summary>
    private async Task<T> KasaPostAsync<T>(string rota, object govde, string cihazAnahtari, string hwid,
        CancellationToken ct, HttpMethod? yontem = null)
    {
        using var yanit = await GonderGuvenliAsync(() =>
        {
            var ileti = CihazIstegi(yontem ?? HttpMethod.Post, rota, cihazAnahtari, hwid);
            // Because govde is typed object, its runtime type is passed as the input type, so the
            // concrete request's properties are serialised.
            ileti.Content = JsonContent.Create(govde, govde.GetType(),
                options: LisansMuhurleri.Json);
            return _http.SendAsync(ileti, ct);
        });
        return await KasaYanitiAsync<T>(yanit, ct);
    }

    /// <summary>Kasa yanıt sözleşmesi: başarıda gövde; 5xx erişim hatası; 403 lisans reddi;
    /// diğer kodlar ApiHata mesajıyla (yoksa koda göre) istek hatası.</summary>
    private static async Task<T> KasaYanitiAsync<T>(HttpResponseMessage yanit, CancellationToken ct)
    {
        // On success the body is read as T. The null-forgiving operator only silences the
        // compiler, so a JSON null body yields null, or default for a value type.
        if (yanit.IsSuccessStatusCode)
            return (await yanit.Content.ReadFromJsonAsync<T>(LisansMuhurleri.Json, ct))!;

        int kod = (int)yanit.StatusCode;
        // Any 5xx is rejected before the body is touched, so a server error page is never parsed
        // as ApiHata.
        if (kod >= 500)
            throw new BulutErisimHatasi($"VelnoZo şu an yanıt vermiyor ({kod}).");

        ApiHata? hata = null;
        try
        {
            // The refusal body is tried as ApiHata. A JsonException, or a NotSupportedException
            // from a content type the JSON reader refuses, leaves hata null, and the code-based
            // text below is used instead.
            hata = await yanit.Content.ReadFromJsonAsync<ApiHata>(LisansMuhurleri.Json, ct);
        }
        catch (Exception e) when (e is JsonException or NotSupportedException)
        {
            // gövdesiz red — kod yeterli
        }

        // Only 403 is a licence refusal on these routes. A 402 falls through to BulutIstekHatasi,
        // which differs from CihazYanitiAsync.
        if (yanit.StatusCode == System.Net.HttpStatusCode.Forbidden)
            throw new BulutLisansReddi(hata?.Mesaj ?? "Bu bilgisayar VelnoZo'ta tanınmadı.");
        // For example, a bodiless 429 throws BulutIstekHatasi with the rate text and code 429. A
        // 404 whose body carries Mesaj "x" throws with "x" and code 404.
        throw new BulutIstekHatasi(hata?.Mesaj
            ?? (kod == 429 ? "Çok fazla istek gönderildi. Biraz sonra tekrar deneyin."
                           : $"İstek reddedildi ({kod})."), kod);
    }

    // ---------------------------------------------------------------
    //  Güncelleme indirme
    // ---------------------------------------------------------------

    public async Task<Stream> IndirAsync(string adres, CancellationToken ct = default)
    {
        // Göreli ise üs adresten birleşir (tam URL mutlak kalır)
        var yanit = await GonderGuvenliAsync(() =>
            _http.GetAsync(adres, HttpCompletionOption.ResponseHeadersRead, ct));
        // ResponseHeadersRead returns as soon as the headers arrive, so the package can be
        // streamed instead of buffered. The response has no using because the returned stream
        // reads from it.
        if (!yanit.IsSuccessStatusCode)
        {
            // Disposed by hand only on this failure path, since no using covers the response.
            yanit.Dispose();
            throw new BulutErisimHatasi($"Güncelleme paketi indirilemedi ({(int)yanit.StatusCode}).");
        }

        // The caller reads the package body from this stream, and the response stays open behind
        // it.
        return await yanit.Content.ReadAsStreamAsync(ct);
    }

    // ---------------------------------------------------------------
    //  Yardımcılar
    // ---------------------------------------------------------------

    /// <summary>"/api/x" mutlak yoldur; baseUrl bir path taşıyorsa atılırdı.
    /// Hem göreli ("api/x") hem mutlak ("/api/x") adres aynı istemciye gider.</summary>
    private static string Rota(string r) => r.TrimStart('/');

    /// <summary>
    /// Both device headers are always added through a collection initialiser on Headers. Routes
    /// that carry a query, such as the backup and pull routes, pass through Rota changed only by
    /// the removed leading slash.
    /// </summary>
    private static HttpRequestMessage CihazIstegi(HttpMethod yontem, string rota, string cihazAnahtari, string hwid) =>
        new(yontem, Rota(rota))
        {
            Headers = { { "X-VelnoZo-Cihaz", cihazAnahtari },
                        { "X-VelnoZo-Hwid",  hwid } },
        };

    /// <summary>Cihaz uçlarının ortak red sözleşmesi: 402/403 → lisans reddi
    /// (neden gövdede gelir).</summary>
    private static async Task<T> CihazYanitiAsync<T>(HttpResponseMessage yanit, CancellationToken ct)
    {
        // Only 402 and 403 are turned into a licence refusal here; every other non-success code,
        // 4xx included, becomes an access error with the status code in the message. A body the
        // reader cannot handle (NotSupportedException) is not caught, so only a JsonException
        // falls back to the default text.
        if (yanit.StatusCode is System.Net.HttpStatusCode.PaymentRequired
            or System.Net.HttpStatusCode.Forbidden)
        {
            ApiHata? hata = null;
            // The message from the refusal body is kept when it parses. A bodiless 402 or 403
            // still throws, using the default text.
            try { hata = await yanit.Content.ReadFromJsonAsync<ApiHata>(LisansMuhurleri.Json, ct); }
            catch (JsonException) { /* gövdesiz red — kod yine de üstte yakalandı */ }
            throw new BulutLisansReddi(hata?.Mesaj ?? "Lisans sunucu tarafından reddedildi.");
        }
        if (!yanit.IsSuccessStatusCode)
            throw new BulutErisimHatasi($"Senkronizasyon sunucusu yanıt vermedi ({(int)yanit.StatusCode}).");

        // The success body is read as T; as in KasaYanitiAsync, a JSON null body yields null
        // despite the null-forgiving operator.
        return (await yanit.Content.ReadFromJsonAsync<T>(LisansMuhurleri.Json, ct))!;
    }

    /// <summary>Ağ hatalarını tek tip hataya çevirir.</summary>
    private static async Task<HttpResponseMessage> GonderGuvenliAsync(
        Func<Task<HttpResponseMessage>> istek)
    {
        // Only HttpRequestException and timeouts are translated. A TaskCanceledException without a
        // TimeoutException inner, such as the one raised when ct itself is cancelled, propagates
        // unchanged, so callers see their own cancellation.
        try
        {
            return await istek();
        }
        catch (HttpRequestException e)
        {
            throw new BulutErisimHatasi("VelnoZo'a ulaşılamadı. İnternet bağlantınızı kontrol edin.", e);
        }
        catch (TaskCanceledException e) when (e.InnerException is TimeoutException)
        {
            throw new BulutErisimHatasi("VelnoZo zaman aşımına uğradı.", e);
        }
    }
}

/// <summary>Güncelleme dosya seçimi/indirmesi başarısız.</summary>
public sealed class GuncellemeHatasi : Exception
{
    /// <summary>
    /// A message-only exception with no overload for an inner exception.
    /// </summary>
    public GuncellemeHatasi(string mesaj) : base(mesaj) { }
}
