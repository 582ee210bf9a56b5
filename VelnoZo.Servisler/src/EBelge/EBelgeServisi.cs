using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.EBelge;

/// <summary>e-Belge kuyruğu — kuyruğa düşen belgeyi entegratöre göndermek ve
/// &quot;gönderilemedi&quot; kayıtlarını yeniden denemek. Entegratör
/// <see cref="IEBelgeEntegratoru"/> sözleşmesiyle tüketilir.</summary>
public sealed class EBelgeServisi
{
    /// <summary>Otomatik gönderimde bir kaydın azami deneme sayısı; aşılınca
    /// kayıt otomatik işlemde artık seçilmez.</summary>
    public const int AzamiOtomatikDeneme = 5;

    /// <summary>Son entegrator yanıtı/hatası kuyrukta tutulan azami uzunluk.</summary>
    private const int HataUzunlugu = 500;

    private readonly PosDbContext _db;
    private readonly IEBelgeEntegratoru _entegrator;
    private readonly TimeProvider _zaman;

    public EBelgeServisi(PosDbContext db,
                         IEBelgeEntegratoru entegrator,
                         TimeProvider? zaman = null)
    {
        _db = db ?? throw new ArgumentNullException(nameof(db));
        _entegrator = entegrator ?? throw new ArgumentNullException(nameof(entegrator));
        _zaman = zaman ?? TimeProvider.System;
    }

    /// <summary>Bekleyen ve azami denemeyi aşmamış başarısız kuyruk kayıtlarını
    /// en eskiden başlayarak sırayla gönderir; gönderilen sayısını döner.</summary>
    public async Task<int> IsleAsync(int azami = 50,
                                     CancellationToken ct = default)
    {
        // Only the ids are loaded here; each record is then reloaded and saved on its own by
        // GonderAsync, so one failure never rolls back items already sent. Failed records stop
        // being picked once Deneme reaches AzamiOtomatikDeneme, e.g. after the fifth failure.
        var idler = await _db.EBelgeKuyrugu
            .Where(k => k.Durum == GibDurumu.Bekliyor
                     || (k.Durum == GibDurumu.Hata && k.Deneme < AzamiOtomatikDeneme))
            .OrderBy(k => k.OlusturmaZamani)
            .Take(azami)
            .Select(k => k.Id)
            .ToListAsync(ct);

        var gonderilen = 0;
        foreach (var id in idler)
        {
            // Items are sent one after another because they share one DbContext, which does not
            // allow concurrent operations.
            if (await GonderAsync(id, ct)) gonderilen++;
        }

        return gonderilen;
    }

    /// <summary>Tek bir kuyruk kaydını entegratöre gönderir; başarılıysa
    /// <c>true</c>. Ağ/timeout/entegratör hatası „Gönderilemedi" olarak kuyrukta
    /// kalır ve deneme sayacı artar; süreç çökmez.</summary>
    public async Task<bool> GonderAsync(Guid kuyrukId,
                                        CancellationToken ct = default)
    {
        var kayit = await _db.EBelgeKuyrugu
            .Include(x => x.Satis).ThenInclude(s => s.Musteri)
            .FirstOrDefaultAsync(x => x.Id == kuyrukId, ct);

        // A missing or already sent record is reported as false, the same as a failed send, and
        // its retry counter is left unchanged.
        if (kayit is null || kayit.Durum == GibDurumu.Gonderildi) return false;

        var satis = kayit.Satis!;

        EBelgeSonucu sonuc;
        try
        {
            // When the sale has no Ettn, its Id is used in its place as the document identifier.
            sonuc = await _entegrator.GonderAsync(new EBelgeIstegi(
                satis.Id,
                satis.FisNo,
                kayit.BelgeTuru,
                satis.Ettn ?? satis.Id,
                satis.Tarih,
                satis.GenelToplam,
                satis.KdvToplam,
                satis.Musteri?.VknTckn), ct);
        }
        catch (Exception ex) when (ex is HttpRequestException or TimeoutException
                                    or IOException or InvalidOperationException
                                    or FormatException or System.Text.Json.JsonException
                                    || (ex is OperationCanceledException && !ct.IsCancellationRequested))
        {
            // Hata kuyrukta tutulur, süreç düşmez.
            sonuc = new EBelgeSonucu(false, ex.Message);
        }

        var simdi = _zaman.GetUtcNow().UtcDateTime;
        // The counter grows on success and failure alike, so Deneme counts every attempt,
        // including the one that succeeded.
        kayit.Deneme++;
        kayit.SonDenemeZamani = simdi;
        kayit.Entegrator = _entegrator.Ad;
        kayit.Durum = sonuc.Basarili ? GibDurumu.Gonderildi : GibDurumu.Hata;
        kayit.SonHata = sonuc.Basarili ? null : Kisalt(sonuc.Yanit);
        // On failure the last successful response is kept and only SonHata changes; on success
        // SonHata is cleared.
        kayit.Yanit = sonuc.Basarili ? Kisalt(sonuc.Yanit) : kayit.Yanit;
        if (sonuc.Basarili) kayit.GonderimZamani = simdi;

        // Denormalize geri-bildirim alanı — satış, kuyruğa bakmadan durumu gösterir.
        satis.GibDurumu = kayit.Durum;

        await _db.SaveChangesAsync(ct);
        return sonuc.Basarili;
    }

    /// <summary>Gönderilmemiş (bekleyen ve gönderilemeyen) kuyruk kayıtları,
    /// satış özetleriyle, en eski başta.</summary>
    public async Task<IReadOnlyList<EBelgeKuyrukSatiri>> GonderilemeyenlerAsync(CancellationToken ct = default)
    {
        return await _db.EBelgeKuyrugu.AsNoTracking()
            .Where(k => k.Durum != GibDurumu.Gonderildi)
            .OrderBy(k => k.OlusturmaZamani)
            .Select(k => new EBelgeKuyrukSatiri(
                k.Id,
                k.SatisId,
                k.Satis!.FisNo,
                k.BelgeTuru,
                k.Durum,
                k.Deneme,
                k.SonHata,
                k.OlusturmaZamani,
                k.Satis.GenelToplam))
            .ToListAsync(ct);
    }

    /// <summary>
    /// Strings longer than 500 characters keep their first 500; null and shorter strings are
    /// returned as they are.
    /// </summary>
    private static string? Kisalt(string? m) =>
        m is { Length: > HataUzunlugu } ? m[..HataUzunlugu] : m;

    /// <summary>Gönderim durumunun Türkçe görünen adı.</summary>
    public static string DurumAdi(GibDurumu d) => d switch
    {
        GibDurumu.Bekliyor => "Bekliyor",
        GibDurumu.Gonderildi => "Gönderildi",
        GibDurumu.Hata => "Gönderilemedi",
        _ => "—"
    };

    /// <summary>Belge türünün Türkçe görünen adı.</summary>
    public static string TurAdi(EBelgeTuru t) => t switch
    {
        EBelgeTuru.EArsiv => "e-Arşiv",
        EBelgeTuru.EAdisyon => "e-Adisyon",
        EBelgeTuru.Okc => "ÖKC",
        _ => "—"
    };
}
