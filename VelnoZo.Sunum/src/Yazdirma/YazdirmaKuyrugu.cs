using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Donanim;
using Microsoft.EntityFrameworkCore;
using VelnoZo.Sunum.MasaSatis;

using System.Text.Json;

namespace VelnoZo.Sunum.Yazdirma;

/// <summary>
/// Yazdırma işlerini veritabanında saklayan kuyruk. Her iş önce kaydedilir, sonra hemen
/// denenir; basılamayan iş veritabanından gitmez, kuyrukta kalıp yeniden denenebilir.
/// </summary>
public sealed partial class YazdirmaKuyrugu
{
    /// <summary>Hazırlık işi için deneme üst sınırı; aşan hata kesin başarısızlık sayılır.</summary>
    public const int AzamiDeneme = 5;

    /// <summary>Basılmış ya da iptal edilmiş kayıtlar bu süre dolunca silinir.</summary>
    public static readonly TimeSpan SaklamaSuresi = TimeSpan.FromDays(7);

    private static readonly JsonSerializerOptions Json = new() { IncludeFields = false };
    private readonly IDbContextFactory<PosDbContext> _fabrika;
    private readonly IBolumYaziciSaglayici _saglayici;
    private readonly TimeProvider _zaman;
    private readonly SemaphoreSlim _kilit = new(1, 1);

    public YaziciDurumu Durum { get; } = new();

    public YazdirmaKuyrugu(
        IDbContextFactory<PosDbContext> fabrika,
        IBolumYaziciSaglayici saglayici,
        TimeProvider? zaman = null)
    {
        _fabrika = fabrika ?? throw new ArgumentNullException(nameof(fabrika));
        _saglayici = saglayici ?? throw new ArgumentNullException(nameof(saglayici));
        // Without an injected clock the system UTC clock is used. Retry waits and record age
        // depend on this clock.
        _zaman = zaman ?? TimeProvider.System;
    }

    /// <summary>
    /// Denemeler arası bekleme: 10 sn · 30 sn · 1 dk · sonra 2 dk.
    /// İş kuyrukta kaldığı için beklemek işi kaybettirmez.
    /// </summary>
    public static TimeSpan BeklemeSuresi(int deneme) => deneme switch
    {
        <= 1 => TimeSpan.FromSeconds(10),
        2 => TimeSpan.FromSeconds(30),
        3 => TimeSpan.FromMinutes(1),
        _ => TimeSpan.FromMinutes(2),
    };

    /// <summary>Hazırlık fişini bölüm yazıcısına basmak üzere kuyruğa alır.</summary>
    public Task HazirlikBasAsync(string bolum, HazirlikFisi fis, CancellationToken ct = default) =>
        YeniIsAsync(YazdirmaTuru.Hazirlik, bolum, fis.Baslik + " · " + fis.FisNo,
            JsonSerializer.Serialize(fis, Json), ct);

    /// <summary>Satış fişi.</summary>
    public Task FisBasAsync(FisVerisi fis, CancellationToken ct = default) =>
        YeniIsAsync(YazdirmaTuru.Fis, null,
            (fis.IadeMi ? "İade fişi " : "Fiş ") + fis.FisNo,
            JsonSerializer.Serialize(fis, Json), ct);

    private async Task YeniIsAsync(YazdirmaTuru tur, string? hedef, string baslik, string yuk, CancellationToken ct)
    {
        var is_ = new YazdirmaIsi { Tur = tur, Hedef = hedef, Baslik = Kisalt(baslik, 120), Yuk = yuk };
        // The job is saved before printing so it survives a printer that is off or a crash during
        // printing.
        await KaydetAsync(is_, ct); // önce sakla: yazıcı şu an açılmıyor olabilir.
        var hata = await DeneAsync(is_, ct);
        // The exception is thrown even though the job is already stored. The message tells staff
        // whether a retry will happen on its own.
        if (hata is not null)
            throw new FisYazdirmaException(tur == YazdirmaTuru.Hazirlik
                ? $"{hata} · Kuyruğa alındı, otomatik tekrar denenecek."
                : $"{hata} · 'Yazdırılamayanlar' listesinden tekrar yazdırabilirsiniz.", null);
    }

    /// <summary>Tek deneme: saklanan yükü okuyup yazıcıya basar. Hata mesajı ya da null.</summary>
    private async Task<string?> DeneAsync(YazdirmaIsi is_, CancellationToken ct)
    {
        // Only one job talks to a printer at a time. The lock covers just the print call, so the
        // record update below runs after the lock is released.
        await _kilit.WaitAsync(ct);
        string? hata;
        try { hata = await BasAsync(is_, ct); }
        finally { _kilit.Release(); }

        var simdi = _zaman.GetUtcNow().UtcDateTime;
        // Deneme is raised after the attempt, so it counts finished attempts and feeds
        // BeklemeSuresi. After the first failure Deneme is 1 and the next try waits 10 s. A
        // preparation job whose fifth attempt fails reaches Deneme 5, which is not below
        // AzamiDeneme, so it becomes Basarisiz.
        is_.Deneme++;
        is_.SonDenemeZamani = simdi;
        if (hata is null)
        {
            is_.Durum = YazdirmaDurumu.Basildi;
            is_.BasilmaZamani = simdi;
            is_.SonHata = null;
        }
        else
        {
            is_.SonHata = Kisalt(hata, 500);
            // Hazırlık işi AzamiDeneme'ye kadar yeniden denenir; fiş hemen başarısız sayılır.
            is_.Durum = is_.Tur == YazdirmaTuru.Hazirlik && is_.Deneme < AzamiDeneme ? YazdirmaDurumu.Bekliyor : YazdirmaDurumu.Basarisiz;
        }
        await KaydetAsync(is_, ct);
        await DurumuYenileAsync(ct);
        return hata;
    }

    /// <summary>
    /// İşi hedef bölümün yazıcısına basar; o basamazsa bölümün yedek yazıcısı denenir. Basıldıysa
    /// null, basılamadıysa hata mesajı döner.
    /// </summary>
    private async Task<string?> BasAsync(YazdirmaIsi is_, CancellationToken ct)
    {
        var bolum = is_.Hedef ?? string.Empty;
        if (_saglayici.YaziciGetir(bolum) is not { } yazici)
            return $"'{bolum}' bölümü için yazıcı tanımlı değil.";
        try
        {
            await TekYaziciylaBasAsync(yazici, is_, ct);
            is_.YedekKullanildi = false;
            return null;
        }
        catch (Exception ex) when (YaziciHatasi(ex))
        {
            if (_saglayici.YedekYaziciGetir(is_.Hedef) is not { } yedek)
                return ex.Message;
            try
            {
                await TekYaziciylaBasAsync(yedek, is_, ct);
                is_.YedekKullanildi = true;
                return null;
            }
            catch (Exception ex2) when (YaziciHatasi(ex2))
            {
                return ex.Message + " · Yedek yazıcı: " + ex2.Message;
            }
        }
    }

    /// <summary>
    /// The payload is read back from JSON on every attempt. A JsonException from a bad payload is
    /// listed in YaziciHatasi alongside printer errors.
    /// </summary>
    private static Task TekYaziciylaBasAsync(IFisYazici y, YazdirmaIsi is_, CancellationToken ct) =>
        is_.Tur == YazdirmaTuru.Hazirlik
            ? y.HazirlikFisiYazdirAsync(JsonSerializer.Deserialize<HazirlikFisi>(is_.Yuk, Json)!, ct)
            : y.YazdirAsync(JsonSerializer.Deserialize<FisVerisi>(is_.Yuk, Json)!, ct);

    /// <summary>Yazıcı hatası sayılan istisnalar.</summary>
    internal static bool YaziciHatasi(Exception ex) => ex is
        FisYazdirmaException or IOException or InvalidOperationException
        or TimeoutException or UnauthorizedAccessException
        or System.Net.Sockets.SocketException or JsonException;

    /// <summary>
    /// Beklemesi dolmuş bekleyen işleri tekrar dener; basılmış ya da iptal edilmiş
    /// eski kayıtları da saklama süresi dolunca siler.
    /// </summary>
    public async Task<int> BekleyenleriDeneAsync(CancellationToken ct = default)
    {
        var simdi = _zaman.GetUtcNow().UtcDateTime;

        List<YazdirmaIsi> isler;
        await using (var db = await _fabrika.CreateDbContextAsync(ct))
        {
            var aday = await db.YazdirmaIsleri.AsNoTracking()
                .Where(i => i.Durum == YazdirmaDurumu.Bekliyor).OrderBy(i => i.OlusturmaZamani).ToListAsync(ct);
            // The wait check runs in memory on the pending rows, because BeklemeSuresi is a C#
            // method that cannot become part of the query. A job that has never been tried waits
            // from its creation time, so the caller that saved it makes the first attempt.
            isler = aday.Where(i =>
                (i.SonDenemeZamani ?? i.OlusturmaZamani) + BeklemeSuresi(i.Deneme) <= simdi).ToList();

            // Basıldı / elle iptal edilmiş eski kayıtları gereksiz tutma.
            var esik = simdi - SaklamaSuresi;
            // ExecuteDeleteAsync deletes straight in the database without loading rows. Age is
            // measured from OlusturmaZamani, not from the print time, so a job created 8 days ago
            // and printed today is still removed.
            await db.YazdirmaIsleri.Where(i =>
                (i.Durum == YazdirmaDurumu.Basildi || i.Durum == YazdirmaDurumu.Iptal) && i.OlusturmaZamani < esik
            ).ExecuteDeleteAsync(ct);
        }

        // Only jobs printed in this pass are counted. A job that fails again still counts as
        // handled but is not added.
        var basilan = 0;
        foreach (var is_ in isler)
        {
            if (await DeneAsync(is_, ct) is null) basilan++;
        }
        // DeneAsync refreshes the counts after each attempt, so an extra refresh is needed only
        // when nothing was tried.
        if (isler.Count == 0)
        {
            // Deneme olmadıysa deneme içindeki yenileme çalışmamıştı; ekran yine de doğru dursun.
            await DurumuYenileAsync(ct);
        }
        return basilan;
    }

    /// <summary>Hata ekranındaki "Tekrar yazdır". Sonuç ya da hata mesajı.</summary>
    public async Task<string?> TekrarYazdirAsync(Guid isId, CancellationToken ct = default)
    {
        YazdirmaIsi? is_;
        await using (var db = await _fabrika.CreateDbContextAsync(ct))
        {
            // The job is read without tracking because KaydetAsync writes it back through its own
            // fresh context.
            is_ = await db.YazdirmaIsleri.AsNoTracking().FirstOrDefaultAsync(i => i.Id == isId, ct);
        }
        if (is_ is null) return "Yazdırma kaydı bulunamadı.";

        var hata = await DeneAsync(is_, ct);
        // Elle yeniden basılmak istenen fiş arka planda otomatik olarak bir kez daha basılmasın.
        if (hata is not null && is_.Durum == YazdirmaDurumu.Bekliyor && is_.Tur == YazdirmaTuru.Fis)
        {
            is_.Durum = YazdirmaDurumu.Basarisiz;
            await KaydetAsync(is_, ct);
        }
        return hata;
    }

    /// <summary>
    /// Elle sonlandırma: bekleyen ya da sorunlu iş otomatik denemelerden çıkar,
    /// "Yazdırılamayanlar" listesinde "iptal edildi" diye görünür. Zaten teslim
    /// edilmiş işe dokunulmaz — basılmış fiş geri cekilemez.
    /// </summary>
    public async Task IptalEtAsync(Guid isId, CancellationToken ct = default)
    {
        await using (var db = await _fabrika.CreateDbContextAsync(ct))
        {
            var is_ = await db.YazdirmaIsleri.FirstOrDefaultAsync(i => i.Id == isId, ct);
            // An unknown id is ignored without error. Only printed jobs are kept as they are;
            // pending and failed jobs can both be cancelled.
            if (is_ is null || is_.Durum == YazdirmaDurumu.Basildi) return;
            is_.Durum = YazdirmaDurumu.Iptal;
            await db.SaveChangesAsync(ct);
        }
        await DurumuYenileAsync(ct);
    }

    /// <summary>En yeni işler, özet kolonlarla (Yuk okunmaz).</summary>
    public async Task<IReadOnlyList<YazdirmaIsiOzeti>> ListeleAsync(
        bool yalnizSorunlu = true, int azami = 200, CancellationToken ct = default)
    {
        await using var db = await _fabrika.CreateDbContextAsync(ct);
        IQueryable<YazdirmaIsi> q = db.YazdirmaIsleri.AsNoTracking();
        if (yalnizSorunlu) q = q.Where(i => i.Durum == YazdirmaDurumu.Bekliyor || i.Durum == YazdirmaDurumu.Basarisiz);
        // Sorting comes before Take, so the result holds the newest azami jobs. The Select leaves
        // out Yuk so payloads are not loaded.
        return await q.OrderByDescending(i => i.OlusturmaZamani).Take(azami)
            .Select(i => new YazdirmaIsiOzeti(i.Id, i.Tur, i.Hedef, i.Baslik, i.Durum,
                i.Deneme, i.SonHata, i.OlusturmaZamani, i.SonDenemeZamani, i.YedekKullanildi))
            .ToListAsync(ct);
    }

    public async Task DurumuYenileAsync(CancellationToken ct = default)
    {
        await using var db = await _fabrika.CreateDbContextAsync(ct);
        var gruplar = await db.YazdirmaIsleri.AsNoTracking()
            .Where(i => i.Durum == YazdirmaDurumu.Bekliyor || i.Durum == YazdirmaDurumu.Basarisiz)
            .GroupBy(i => i.Durum).Select(g => new { Durum = g.Key, Adet = g.Count() }).ToListAsync(ct);
        // A status with no rows has no group, which gives a count of 0.
        Durum.Bekleyen = gruplar.FirstOrDefault(x => x.Durum == YazdirmaDurumu.Bekliyor)?.Adet ?? 0;
        Durum.Basarisiz = gruplar.FirstOrDefault(x => x.Durum == YazdirmaDurumu.Basarisiz)?.Adet ?? 0;
        // The latest error is looked up only while there is a pending or failed job. Otherwise it
        // is cleared.
        Durum.SonHata = Durum.Sorunlu
            ? await db.YazdirmaIsleri.AsNoTracking()
                .Where(i => i.SonHata != null && (i.Durum == YazdirmaDurumu.Bekliyor || i.Durum == YazdirmaDurumu.Basarisiz))
                .OrderByDescending(i => i.SonDenemeZamani).Select(i => i.SonHata).FirstOrDefaultAsync(ct)
            : null;
    }

    // Her kayıt taze bir bağlamla yapılır.
    private async Task KaydetAsync(YazdirmaIsi is_, CancellationToken ct)
    {
        await using var db = await _fabrika.CreateDbContextAsync(ct);
        // A missing row is inserted in full. An existing row only gets its attempt and status
        // fields updated, so Tur, Hedef, Baslik and Yuk stay as first saved.
        var mevcut = await db.YazdirmaIsleri.FirstOrDefaultAsync(i => i.Id == is_.Id, ct);
        if (mevcut is null)
        {
            db.YazdirmaIsleri.Add(new YazdirmaIsi
            {
                Id = is_.Id, Tur = is_.Tur, Hedef = is_.Hedef, Baslik = is_.Baslik, Yuk = is_.Yuk,
                Deneme = is_.Deneme, Durum = is_.Durum, SonHata = is_.SonHata,
                SonDenemeZamani = is_.SonDenemeZamani, BasilmaZamani = is_.BasilmaZamani,
                YedekKullanildi = is_.YedekKullanildi
            });
        }
        else
        {
            mevcut.Deneme = is_.Deneme;
            mevcut.Durum = is_.Durum;
            mevcut.SonHata = is_.SonHata;
            mevcut.SonDenemeZamani = is_.SonDenemeZamani;
            mevcut.BasilmaZamani = is_.BasilmaZamani;
            mevcut.YedekKullanildi = is_.YedekKullanildi;
        }
        await db.SaveChangesAsync(ct);
    }

    private static string Kisalt(string m, int n)
    {
        // The limit n counts UTF-16 chars. A 600-char message cut at 500 keeps its first 500
        // chars.
        return m.Length <= n ? m : m[..n];
    }
}
