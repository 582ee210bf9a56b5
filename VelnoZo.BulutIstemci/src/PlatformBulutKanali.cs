/*
 * Wraps the cloud calls for external platform orders so that each one carries the device key and
 * hardware id from the licence gate, and caches two cloud-supplied values (own device id and
 * notification routing) in the local settings store. AyarlarAsync refreshes both cached values.
 * KendiCihazIdAsync and YonlendirmeAsync read the cache first and fall back to AyarlarAsync.
 * YonlendirmeKaydetAsync overwrites the cached routing with the cloud's reply. Settings and order
 * registration turn selected failures into null, while acceptance, stage and routing save let
 * every exception reach the caller.
 */
using System.Text.Json;
using VelnoZo.Ortak.Platform;

namespace VelnoZo.BulutIstemci;

/// <summary>
/// Dış platform siparişlerinin bulut kanalı: kasa ayarları, sipariş kaydı, kabul yarışı, aşama
/// bildirimi ve bildirim yönlendirmesi. Her çağrı lisans mührünün cihaz kimliğiyle yapılır.
/// </summary>
public sealed class PlatformBulutKanali : IPlatformBulutKanali
{
    /// <summary>Bulutun bu kasaya verdiği cihaz kimliği ve son yönlendirme (SenkronMotoru da yazar).</summary>
    internal const string KendiCihazIdAnahtari = "Bulut.KendiCihazId";
    internal const string YonlendirmeAnahtari = "Bulut.BildirimYonlendirmesi";
    /// <summary>
    /// Web defaults give camelCase names and case-insensitive reading; the cached routing is
    /// written and read with these same options, so they must stay in step.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);
    private readonly IBulutApi _api;
    private readonly LisansKapisi _kapi;
    private readonly BulutAyarDeposu _depo;

    public PlatformBulutKanali(IBulutApi api, LisansKapisi kapi, BulutAyarDeposu depo)
    {
        _api = api;
        _kapi = kapi;
        _depo = depo;
    }

    /// <summary>
    /// A missing licence identity becomes BulutLisansReddi, which the null-returning methods catch
    /// and the others pass on.
    /// </summary>
    private async Task<(string CihazAnahtari, string Hwid)> KimlikAsync(CancellationToken ct) =>
        await _kapi.CihazKimligiAsync(ct) ?? throw new BulutLisansReddi(LisansKapisi.LisansAktifDegilMesaji);

    /// <summary>Ayarları çeker; kendi cihaz kimliği ve yönlendirme yerelde de saklanır. Cihaz kimliği yoksa ya da bulut ulaşılamaz/reddederse null.</summary>
    public async Task<PlatformKasaAyarlariDto?> AyarlarAsync(CancellationToken ct = default)
    {
        try
        {
            var k = await KimlikAsync(ct);
            var ayarlar = await _api.PlatformAyarlariAsync(k.CihazAnahtari, k.Hwid, ct);
            // The device id is stored on every successful fetch, so KendiCihazIdAsync can answer
            // later without calling the cloud.
            await _depo.YazAsync(KendiCihazIdAnahtari, ayarlar.KendiCihazId.ToString(), ct);
            // Routing is cached only when the cloud sends one; a null reply leaves the earlier
            // cached value in place.
            if (ayarlar.Yonlendirme is { } y)
                await _depo.YazAsync(YonlendirmeAnahtari, JsonSerializer.Serialize(y, Json), ct);
            return ayarlar;
        }
        catch (Exception ex) when (ex is BulutErisimHatasi or BulutIstekHatasi or BulutLisansReddi or NotSupportedException)
        {
            // Exceptions outside the filter, such as cancellation, are not caught here and reach
            // the caller.
            return null;
        }
    }

    public async Task<Guid?> KendiCihazIdAsync(CancellationToken ct = default)
    {
        // A cached, parseable id wins without a cloud call; a missing or unparsable value falls
        // through to a fresh fetch.
        if (Guid.TryParse(await _depo.OkuAsync(KendiCihazIdAnahtari, ct), out var id)) return id;
        var kendi = (await AyarlarAsync(ct))?.KendiCihazId;
        // Guid.Empty from the cloud is reported as no id, the same as a failed fetch.
        return kendi == Guid.Empty ? null : kendi;
    }

    /// <summary>Yerelde saklanan yönlendirme; yoksa buluttan çekilir.</summary>
    public async Task<BildirimYonlendirmeDto> YonlendirmeAsync(CancellationToken ct = default)
    {
        var ham = await _depo.OkuAsync(YonlendirmeAnahtari, ct);
        if (!string.IsNullOrWhiteSpace(ham))
        {
            // A cached value that is not valid JSON, or that deserializes to null, is ignored and
            // the cloud is asked instead.
            try { if (JsonSerializer.Deserialize<BildirimYonlendirmeDto>(ham, Json) is { } y) return y; }
            catch (JsonException) { }
        }
        // If the cloud fetch also fails, the empty routing is returned, so this method never
        // returns null.
        return (await AyarlarAsync(ct))?.Yonlendirme ?? BildirimYonlendirmeDto.Bos;
    }

    public async Task<PlatformKabulYaniti> KabulAsync(Guid bulutId, CancellationToken ct = default)
    {
        var k = await KimlikAsync(ct);
        // The cashier code setting names this till in the acceptance request; when it is unset the
        // machine name is sent instead.
        var kasa = await _depo.OkuAsync(KasaKoduAtamasi.AyarAnahtari, ct) ?? Environment.MachineName;
        // Cloud errors are not caught here, so a failed acceptance reaches the caller as an
        // exception.
        return await _api.PlatformKabulAsync(new PlatformKabulIstegi(bulutId, kasa), k.CihazAnahtari, k.Hwid, ct);
    }

    public async Task<PlatformKabulYaniti> DurumAsync(Guid bulutId, PlatformSiparisAsamasi asama, string? sebep, CancellationToken ct = default)
    {
        var k = await KimlikAsync(ct);
        return await _api.PlatformDurumAsync(new PlatformDurumIstegi(bulutId, asama, sebep), k.CihazAnahtari, k.Hwid, ct);
    }

    /// <summary>Siparişi buluta kaydeder; bulut erişilemezse null.</summary>
    public async Task<Guid?> SiparisKaydetAsync(PlatformSiparisDto s, CancellationToken ct = default)
    {
        try
        {
            var k = await KimlikAsync(ct);
            return (await _api.PlatformSiparisKaydetAsync(new PlatformSiparisKaydiIstegi(s), k.CihazAnahtari, k.Hwid, ct)).SiparisId;
        }
        catch (Exception ex) when (ex is BulutErisimHatasi or BulutLisansReddi or NotSupportedException)
        {
            // Unlike AyarlarAsync, this filter does not include BulutIstekHatasi, so that
            // exception propagates to the caller.
            return null;
        }
    }

    public async Task<BildirimYonlendirmeDto> YonlendirmeKaydetAsync(BildirimYonlendirmeDto m, CancellationToken ct = default)
    {
        var k = await KimlikAsync(ct);
        var kayit = await _api.YonlendirmeKaydetAsync(m, k.CihazAnahtari, k.Hwid, ct);
        // The cache is written from the cloud's reply rather than from m, so a later
        // YonlendirmeAsync returns what the cloud stored.
        await _depo.YazAsync(YonlendirmeAnahtari, JsonSerializer.Serialize(kayit, Json), ct);
        return kayit;
    }
}
