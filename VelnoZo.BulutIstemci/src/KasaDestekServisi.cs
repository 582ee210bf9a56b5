/*
 * Sends a device's support tickets and replies to a cloud API and reads them back. Each call uses
 * a device key and hardware id from an injected delegate. When the API throws BulutErisimHatasi,
 * new tickets and replies go into a JSON queue in BulutAyarDeposu, and KuyruguGonderAsync later
 * pushes them. Ticket lists and the login panel are cached under their own keys and returned from
 * cache when the call fails. One SemaphoreSlim guards the queue so that appending and flushing
 * never interleave their read-modify-write of the stored JSON.
 */
using System.Text.Json;
using VelnoZo.Ortak.Sozlesmeler;

namespace VelnoZo.BulutIstemci;

public sealed class KasaDestekServisi : IKasaDestek
{
    public const string KuyrukAnahtari = "Bulut.DestekKuyrugu";
    public const string TaleplerOnbellekAnahtari = "Bulut.DestekTalepleri";
    public const string GirisPaneliOnbellekAnahtari = "Bulut.GirisPaneli";
    private readonly IBulutApi _api;
    /// <summary>
    /// Returns null while the device is not identified. CihazTanimliMiAsync, KuyruguGonderAsync and
    /// GirisPaneliAsync treat null as a normal state, while the others turn it into a 403 through
    /// KimlikAsync.
    /// </summary>
    private readonly Func<CancellationToken, Task<(string CihazAnahtari, string Hwid)?>> _kimlik;
    private readonly BulutAyarDeposu _depo;
    private readonly TimeProvider _zaman;
    /// <summary>
    /// With a count of 1 only one queue operation runs at a time. KuyrugaEkleAsync waits for it,
    /// but KuyruguGonderAsync only tries and gives up at once.
    /// </summary>
    private readonly SemaphoreSlim _kilit = new(1, 1);
    /// <summary>
    /// The same Web defaults are used to write and read the cache and queue, so stored JSON
    /// round-trips with matching property names.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    private const string TanimsizMesaji =
        "Bu bilgisayar henüz etkinleştirilmemiş; destek talebini web panelinden (Destek) açabilirsiniz.";

    public KasaDestekServisi(
        IBulutApi api,
        Func<CancellationToken, Task<(string CihazAnahtari, string Hwid)?>> kimlik,
        BulutAyarDeposu depo,
        TimeProvider zaman)
    {
        _api = api;
        _kimlik = kimlik;
        _depo = depo;
        _zaman = zaman;
    }

    /// <summary>
    /// Adapts a LisansKapisi to the identity delegate the main constructor expects.
    /// </summary>
    public KasaDestekServisi(IBulutApi api, LisansKapisi kapi, BulutAyarDeposu depo, TimeProvider zaman)
        : this(api, ct => kapi.CihazKimligiAsync(ct), depo, zaman)
    {
    }

    public async Task<bool> CihazTanimliMiAsync(CancellationToken ct = default) =>
        (await _kimlik(ct)) != null;

    /// <summary>
    /// A missing identity becomes a 403 BulutIstekHatasi carrying the web-panel hint, so callers
    /// get a user-readable message.
    /// </summary>
    private async Task<(string CihazAnahtari, string Hwid)> KimlikAsync(CancellationToken ct) =>
        (await _kimlik(ct)) ?? throw new BulutIstekHatasi(TanimsizMesaji, 403);

    public async Task<DestekGonderimSonucu> TalepGonderAsync(DestekTalebiIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        // Validation runs before identity lookup and the network call, so an invalid ticket is
        // never queued and queued tickets already meet the limits.
        Dogrula(istek);
        var k = await KimlikAsync(ct);

        try
        {
            var talep = await _api.DestekGonderAsync(istek, k.CihazAnahtari, k.Hwid, ct);
            return new DestekGonderimSonucu(true, false, talep,
                $"Destek talebiniz alındı (#{talep.Ozet.No}). Yanıt geldiğinde burada ve giriş ekranında görünür.");
        }
        catch (BulutErisimHatasi)
        {
            // The queue id is the request's own IstekId, so submitting the same request twice
            // while offline stores it once. Other API exceptions are not caught here and reach the
            // caller.
            await KuyrugaEkleAsync(new KuyrukOgesi(istek.IstekId, istek, null, null, Simdi), ct);
            return new DestekGonderimSonucu(false, true, null,
                "İnternet bağlantısı yok: talebiniz kaydedildi, bağlantı gelince otomatik gönderilecek.");
        }
    }

    public async Task<DestekGonderimSonucu> YanitGonderAsync(Guid talepId, DestekYanitIstegi istek,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        var mesaj = DestekKurallari.Temizle(istek.Mesaj);
        // Replies are checked only for 1..MesajEnUzun after cleaning; new tickets use MesajEnKisa
        // instead, in Dogrula.
        if (mesaj.Length is < 1 or > DestekKurallari.MesajEnUzun)
        {
            throw new BulutIstekHatasi(
                $"Mesaj 1–{DestekKurallari.MesajEnUzun} karakter olmalıdır.", 400);
        }

        var k = await KimlikAsync(ct);
        // Unlike tickets, a queued reply gets a fresh Guid, so sending the same reply twice
        // offline queues it twice. The cleaned message replaces the original via the
        // with-expression.
        try
        {
            var talep = await _api.DestekYanitAsync(talepId, istek with { Mesaj = mesaj }, k.CihazAnahtari, k.Hwid, ct);
            return new DestekGonderimSonucu(true, false, talep, "Mesajınız gönderildi.");
        }
        catch (BulutErisimHatasi)
        {
            // Hangi talebe yapıldığı korunur; bağlantı gelince doğru talebe iletilir.
            await KuyrugaEkleAsync(new KuyrukOgesi(Guid.NewGuid(), null, talepId, istek with { Mesaj = mesaj }, Simdi), ct);
            return new DestekGonderimSonucu(false, true, null,
                "İnternet bağlantısı yok: mesajınız kaydedildi, bağlantı gelince otomatik gönderilecek.");
        }
    }

    public async Task<OnbellekliSonuc<IReadOnlyList<DestekTalebiOzetiDto>>> TalepleriGetirAsync(
        CancellationToken ct = default)
    {
        var k = await KimlikAsync(ct);
        try
        {
            var liste = await _api.DestekTalepleriAsync(k.CihazAnahtari, k.Hwid, ct);
            // The list is cached with its fetch time. On a network failure the cached list comes
            // back flagged as cached with that time, or an empty list with a null time if nothing
            // readable is stored.
            await _depo.YazAsync(TaleplerOnbellekAnahtari,
                JsonSerializer.Serialize(new Onbellek<IReadOnlyList<DestekTalebiOzetiDto>>(liste, Simdi), Json), ct);
            return new OnbellekliSonuc<IReadOnlyList<DestekTalebiOzetiDto>>(liste, false, Simdi);
        }
        catch (BulutErisimHatasi)
        {
            var o = await OnbellekOkuAsync<IReadOnlyList<DestekTalebiOzetiDto>>(TaleplerOnbellekAnahtari, ct);
            return new OnbellekliSonuc<IReadOnlyList<DestekTalebiOzetiDto>>(o?.Veri ?? [], true, o?.ZamanUtc);
        }
    }

    /// <summary>
    /// No cache or queue fallback here: any API failure reaches the caller.
    /// </summary>
    public async Task<DestekTalebiDto> TalepGetirAsync(Guid talepId, CancellationToken ct = default)
    {
        var k = await KimlikAsync(ct);
        return await _api.DestekTalebiAsync(talepId, k.CihazAnahtari, k.Hwid, ct);
    }

    /// <summary>
    /// Reads the stored queue without taking the lock, so the count can lag behind a flush in
    /// progress.
    /// </summary>
    public async Task<int> BekleyenSayisiAsync(CancellationToken ct = default) =>
        (await KuyrukOkuAsync(ct)).Count;

    public async Task<int> KuyruguGonderAsync(CancellationToken ct = default)
    {
        // A zero timeout makes this return at once. If an append or another flush holds the lock,
        // nothing is sent and 0 is returned.
        if (!await _kilit.WaitAsync(0, ct))
        {
            return 0;
        }
        try
        {
            var kuyruk = await KuyrukOkuAsync(ct);
            if (kuyruk.Count == 0)
            {
                return 0;
            }
            // An unidentified device leaves the queue untouched for a later attempt.
            var k = await _kimlik(ct);
            if (k is null)
            {
                return 0;
            }

            var gonderilen = 0;
            // Items are removed from a copy, so the loop over kuyruk is not disturbed. For a queue
            // [A, B, C] where A succeeds and B hits a network error, gonderilen is 1 and [B, C] is
            // written back in order.
            var kalan = new List<KuyrukOgesi>(kuyruk);
            foreach (var o in kuyruk)
            {
                try
                {
                    // An item with neither a ticket nor a complete reply sends nothing, yet it is
                    // counted and removed.
                    if (o.Talep is { } talep)
                    {
                        await _api.DestekGonderAsync(talep, k.Value.CihazAnahtari, k.Value.Hwid, ct);
                    }
                    else if (o.TalepId is { } id && o.Yanit is { } yanit)
                    {
                        await _api.DestekYanitAsync(id, yanit, k.Value.CihazAnahtari, k.Value.Hwid, ct);
                    }
                    gonderilen++;
                    kalan.Remove(o);
                }
                catch (BulutErisimHatasi)
                {
                    break; // İnternet gitti — kalanı sonraki denemeye bırak.
                }
                catch (BulutIstekHatasi)
                {
                    // Request errors drop the item without counting it as sent.
                    kalan.Remove(o); // 400/404 tekrarıyla düzelmez — denemeden çıkar.
                }
                catch (BulutLisansReddi)
                {
                    // A license refusal stops the loop like a network failure, keeping this item
                    // and the rest.
                    break; // 403: deneme anlamsız — lisans akışı ele alsın.
                }
            }

            // Passes null instead of an empty JSON array once every item is gone.
            await _depo.YazAsync(KuyrukAnahtari,
                kalan.Count == 0 ? null : JsonSerializer.Serialize(kalan, Json), ct);
            return gonderilen;
        }
        finally
        {
            _kilit.Release();
        }
    }

    public async Task<OnbellekliSonuc<GirisPaneliDto>> GirisPaneliAsync(CancellationToken ct = default)
    {
        // Placeholder panel with no entries, stamped with the current time.
        var bos = new GirisPaneliDto([], [], 0, Simdi);
        var kimlik = await _kimlik(ct);
        if (kimlik is null)
        {
            // Without an identity the API is not called, and the empty panel is returned flagged
            // as cached with no timestamp.
            return new OnbellekliSonuc<GirisPaneliDto>(bos, true, null);
        }

        try
        {
            var panel = await _api.GirisPaneliAsync(kimlik.Value.CihazAnahtari, kimlik.Value.Hwid, ct);
            await _depo.YazAsync(GirisPaneliOnbellekAnahtari,
                JsonSerializer.Serialize(new Onbellek<GirisPaneliDto>(panel, Simdi), Json), ct);
            return new OnbellekliSonuc<GirisPaneliDto>(panel, false, Simdi);
        }
        catch (Exception ex) when (ex is BulutErisimHatasi or BulutLisansReddi or BulutIstekHatasi
                                       or NotSupportedException)
        {
            // Başlangıç sorgusu kullanıcıya hata yansıtmamalı — önbelleğe düş.
            var o = await OnbellekOkuAsync<GirisPaneliDto>(GirisPaneliOnbellekAnahtari, ct);
            // Only the four exception types in the filter fall back to the cache. Others, such as
            // cancellation, still propagate.
            return new OnbellekliSonuc<GirisPaneliDto>(o?.Veri ?? bos, true, o?.ZamanUtc);
        }
    }

    public async Task<IReadOnlyList<FaturaDto>> FaturalarAsync(CancellationToken ct = default)
    {
        var k = await KimlikAsync(ct);
        return await _api.FaturalarAsync(k.CihazAnahtari, k.Hwid, ct);
    }

    /// <summary>
    /// Evaluated on each access, so the time stored in a cache entry and the one returned can
    /// differ slightly.
    /// </summary>
    private DateTime Simdi => _zaman.GetUtcNow().UtcDateTime;

    /// <summary>
    /// Returns null for a missing, blank or malformed entry, so callers fall back to their empty
    /// defaults.
    /// </summary>
    private async Task<Onbellek<T>?> OnbellekOkuAsync<T>(string anahtar, CancellationToken ct)
    {
        var ham = await _depo.OkuAsync(anahtar, ct);
        if (string.IsNullOrWhiteSpace(ham))
        {
            return null;
        }
        try
        {
            return JsonSerializer.Deserialize<Onbellek<T>>(ham, Json);
        }
        catch (JsonException)
        {
            return null; // Bozuk/eski önbellek: taban duruma dön, kullanıcı hata görmesin.
        }
    }

    /// <summary>
    /// A missing, blank or unparsable queue reads as empty. A later write then replaces the
    /// unreadable JSON.
    /// </summary>
    private async Task<List<KuyrukOgesi>> KuyrukOkuAsync(CancellationToken ct)
    {
        var ham = await _depo.OkuAsync(KuyrukAnahtari, ct);
        if (string.IsNullOrWhiteSpace(ham))
        {
            return [];
        }
        try
        {
            return JsonSerializer.Deserialize<List<KuyrukOgesi>>(ham, Json) ?? [];
        }
        catch (JsonException)
        {
            return [];
        }
    }

    /// <summary>
    /// Waits for the lock, unlike the flush, so an offline item is not lost while a flush is
    /// running.
    /// </summary>
    private async Task KuyrugaEkleAsync(KuyrukOgesi o, CancellationToken ct)
    {
        await _kilit.WaitAsync(ct);
        try
        {
            var kuyruk = await KuyrukOkuAsync(ct);
            // An item whose Id is already queued is silently skipped.
            if (kuyruk.Any(x => x.Id == o.Id))
            {
                return;
            }
            kuyruk.Add(o);
            await _depo.YazAsync(KuyrukAnahtari, JsonSerializer.Serialize(kuyruk, Json), ct);
        }
        finally
        {
            _kilit.Release();
        }
    }

    /// <summary>
    /// Konu/mesaj/ekran detayı sınırlarını ve önceliği talep gönderilmeden ya da kuyruğa
    /// alınmadan önce denetler.
    /// </summary>
    public static void Dogrula(DestekTalebiIstegi i)
    {
        // Limits apply to the cleaned text. The cleaned values are not written back, so the
        // request is sent or queued with its original text.
        var konu = DestekKurallari.Temizle(i.Konu);
        var mesaj = DestekKurallari.Temizle(i.Mesaj);
        if (konu.Length is < DestekKurallari.KonuEnKisa or > DestekKurallari.KonuEnUzun)
        {
            throw new BulutIstekHatasi($"Konu {DestekKurallari.KonuEnKisa}–{DestekKurallari.KonuEnUzun} karakter olmalıdır.", 400);
        }
        if (mesaj.Length is < DestekKurallari.MesajEnKisa or > DestekKurallari.MesajEnUzun)
        {
            throw new BulutIstekHatasi($"Mesaj {DestekKurallari.MesajEnKisa}–{DestekKurallari.MesajEnUzun} karakter olmalıdır.", 400);
        }
        if (DestekKurallari.Temizle(i.EkranDetayi).Length > DestekKurallari.EkranDetayiEnUzun)
        {
            throw new BulutIstekHatasi(
                $"Ekran / işlem ayrıntısı en fazla {DestekKurallari.EkranDetayiEnUzun} karakter olabilir.", 400);
        }
        // Rejects numeric values cast to the enum that match no named member.
        if (!Enum.IsDefined(i.Oncelik))
        {
            throw new BulutIstekHatasi("Öncelik geçersiz.", 400);
        }
    }

    /// <summary>
    /// Holds either a new ticket in Talep, or a reply in Yanit with its target in TalepId. It is
    /// public because it is serialized into the stored queue.
    /// </summary>
    public sealed record KuyrukOgesi(Guid Id, DestekTalebiIstegi? Talep, Guid? TalepId, DestekYanitIstegi? Yanit,
        DateTime ZamanUtc);

    /// <summary>
    /// Wraps cached data with the UTC time it was fetched, which is returned as the cache
    /// timestamp.
    /// </summary>
    private sealed record Onbellek<T>(T Veri, DateTime ZamanUtc);
}
