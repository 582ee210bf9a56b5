using VelnoZo.Data;
using VelnoZo.Ortak.Sozlesmeler;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace VelnoZo.BulutIstemci;

/// <summary>
/// Kasa'nın kendi veritabanını günde 1 kez bulut güvenlik kasasına yollar. Yerel yedek ana
/// makineyle birlikte kaybolursa veriyle beraber gider; bulut kopyası ise kurtarmaya yeter.
/// Son gönderimden sonra kapanan bir vardiya varsa gün dolmadan da gönderilir.
/// </summary>
public sealed class BulutYedekleyici
{
    public const string SonGonderimAnahtari = "Bulut.SonYedekUtc";

    public static readonly TimeSpan Aralik = TimeSpan.FromHours(24);

    private readonly IBulutApi _api;
    private readonly LisansKapisi _kapi;
    private readonly BulutAyarDeposu _depo;
    private readonly TimeProvider _zaman;
    private readonly IVeritabaniYedekUretici? _uretici;
    private readonly ILogger? _log;
    private readonly IDbContextFactory<PosDbContext>? _fabrika;

    /// <summary>
    /// Volatile because the request can be set from another thread while an upload is running.
    /// </summary>
    private volatile string? _bekleyenNeden;

    public BulutYedekleyici(IBulutApi api, LisansKapisi kapi, BulutAyarDeposu depo, TimeProvider zaman,
        IVeritabaniYedekUretici? uretici = null, ILogger<BulutYedekleyici>? log = null,
        IDbContextFactory<PosDbContext>? fabrika = null)
    {
        _api = api;
        _kapi = kapi;
        _depo = depo;
        _zaman = zaman;
        _uretici = uretici;
        _log = log;
        _fabrika = fabrika;
    }

    /// <summary>Bir sonraki tekil gönderimi GünSonu nedeniyle yap.</summary>
    public void GunSonuYedegiIste() => _bekleyenNeden = "GunSonu";

    /// <summary>Son bulut gönderiminin zamanı; kayıt yoksa null.</summary>
    public async Task<DateTime?> SonGonderimAsync(CancellationToken ct = default)
        => DateTime.TryParse(await _depo.OkuAsync(SonGonderimAnahtari, ct), null,
            System.Globalization.DateTimeStyles.RoundtripKind, out var t) ? t : null;

    /// <summary>Yedek gerçekten göndermeye değerse gönderir (gün dolmamışsa veya üretici yedek
    /// vermezse atlar).</summary>
    public async Task<BulutYedekDto?> GerekirseGonderAsync(CancellationToken ct = default)
    {
        if (_uretici is null) return null;
        var simdi = _zaman.GetUtcNow().UtcDateTime;
        var neden = _bekleyenNeden;
        var son = await SonGonderimAsync(ct);
        // With no recorded upload, or with a pending day-end request, the 24-hour wait is skipped.
        if (neden is null && son is { } s)
        {
            // Son gönderimden sonra kapanan vardiya varsa gün sonu yedeği gönderilir.
            if (_fabrika is not null)
            {
                await using var veri = await _fabrika.CreateDbContextAsync(ct);
                // Any shift closed after the last upload forces an early upload, e.g. last upload
                // 08:00 and a shift closed at 18:00 sends before the next 08:00.
                if (await veri.Vardiyalar.AnyAsync(v => v.KapanisZamani != null && v.KapanisZamani > s, ct))
                    neden = "GunSonu";
            }
            // Otherwise uploads wait a full interval: last upload 08:00 means nothing is sent
            // until 08:00 the next day.
            if (neden is null && simdi - s < Aralik) return null;
        }
        neden ??= "Gunluk";
        var kimlik = await _kapi.CihazKimligiAsync(ct);
        // Without a device identity, nothing is sent and no time is recorded, so the next call
        // tries again.
        if (kimlik is not { } k) return null;
        var paket = await _uretici.UretAsync(ct);
        if (paket is null) return null;
        var dto = await _api.YedekGonderAsync(paket, neden, k.CihazAnahtari, k.Hwid, ct);
        // The pending reason and the timestamp change only after the API call returns; if the
        // upload throws, the request stays pending.
        _bekleyenNeden = null;
        // The start time of this attempt is stored, not the finish time, in round-trip format so
        // SonGonderimAsync can parse it back as UTC.
        await _depo.YazAsync(SonGonderimAnahtari, simdi.ToString("O"), ct);
        _log?.LogInformation("Bulut güvenlik yedeği gönderildi ({Neden}, {Boyut} KB).", neden, paket.Length / 1024);
        return dto;
    }
}
