/*
 * Polls online ordering platforms through adapters built from database settings, saves each newly
 * polled order to an optional cloud channel and can auto-accept waiting orders. TurAsync drives
 * one round: it refreshes the adapters, polls only the platforms this register owns by the cloud
 * routing rules, saves each new order to the cloud, raises YeniSiparis, auto-accepts when a staff
 * id is given, and retries pending platform notifications. Accept and reject go to the cloud
 * first, and if another register won, the local record is moved to the cloud's stage and a
 * PlatformIslemException is thrown. The adapter dictionary is shared state guarded by a lock on
 * itself, and a semaphore keeps rounds from overlapping.
 */
using VelnoZo.BulutIstemci;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Donanim;
using VelnoZo.Ortak.Platform;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Servisler.Platform;
using VelnoZo.Sunum.MasaSatis;
using VelnoZo.Sunum.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.Platform;

/// <summary>
/// Online platform siparişlerini yoklar, buluta kaydeder, açıksa otomatik
/// kabul eder ve kabul/red/aşama işlemlerini bulut kanalıyla uzlaştırır.
/// </summary>
public sealed class PlatformOtomasyonu
{
    /// <summary>
    /// Every operation creates its own short-lived context from this factory and disposes it when
    /// the operation ends, so no context is shared between calls.
    /// </summary>
    private readonly IDbContextFactory<PosDbContext> _fabrika;
    private readonly IGizliVeriKoruyucu _koruyucu;
    private readonly HttpClient? _http;
    private readonly TimeProvider _zaman;
    private readonly IPlatformBulutKanali? _kanal;
    private readonly Func<AyarDegerleri>? _ayarlar;
    /// <summary>
    /// A single-slot semaphore that TurAsync takes with a zero timeout, so a second concurrent
    /// round returns at once instead of queueing.
    /// </summary>
    private readonly SemaphoreSlim _kilit = new(1, 1);

    /// <summary>
    /// Keyed by platform code with ordinal comparison, and each entry pairs the adapter with a
    /// settings fingerprint so an adapter is rebuilt only when its settings change; every access
    /// locks this dictionary itself.
    /// </summary>
    private readonly Dictionary<string, (string Parmak, PlatformAdaptoru Adaptor)> _adaptorler =
        new(StringComparer.Ordinal);

    public PlatformOtomasyonu(
        IDbContextFactory<PosDbContext> fabrika,
        IGizliVeriKoruyucu koruyucu,
        HttpClient? http = null,
        TimeProvider? zaman = null,
        IPlatformBulutKanali? kanal = null,
        Func<AyarDegerleri>? ayarlar = null)
    {
        // Only the factory and the protector are required; a missing TimeProvider falls back to
        // the system clock, and a null channel or settings function switches the matching features
        // off.
        _fabrika = fabrika ?? throw new ArgumentNullException(nameof(fabrika));
        _koruyucu = koruyucu ?? throw new ArgumentNullException(nameof(koruyucu));
        _http = http;
        _zaman = zaman ?? TimeProvider.System;
        _kanal = kanal;
        _ayarlar = ayarlar;
    }

    public IGizliVeriKoruyucu Koruyucu => _koruyucu;

    /// <summary>
    /// Sipariş kabul/red kararlarının kasalar arasında uzlaştırıldığı bulut kanalı.
    /// <c>null</c> ise yalnızca yerel çalışılır.
    /// </summary>
    public IPlatformBulutKanali? Kanal => _kanal;

    /// <summary>Modül aç/kapa.</summary>
    public Func<bool>? ModulAcik { get; set; }

    /// <summary>
    /// Otomatik kabul sonrası mutfak fişi basma: kabul sonucu ve platform verilir,
    /// kullanıcıya gösterilecek uyarılar döndürülür.
    /// </summary>
    public Func<PlatformKabulSonucu, string, Task<IReadOnlyList<string>>>? MutfagaGonder { get; set; }

    /// <summary>Yoklamada yeni gelen sipariş (yerel kimlik, platform).</summary>
    public event EventHandler<(Guid Id, string Platform)>? YeniSiparis;

    /// <summary>Otomatik kabul edilen sipariş (fiş başlığı ve varsa uyarılar).</summary>
    public event EventHandler<string>? OtomatikKabulEdildi;

    // ---- Adaptörler ----

    public IReadOnlyList<PlatformAdaptoru> Adaptorler
    {
        // Returns a list copied under the lock, so callers can iterate it while a refresh changes
        // the dictionary.
        get { lock (_adaptorler) return _adaptorler.Values.Select(x => x.Adaptor).ToList(); }
    }

    public PlatformAdaptoru? Adaptor(string platform)
    {
        // Returns null for a platform with no loaded adapter; TurAsync also passes this method as
        // a lookup delegate for pending notifications.
        lock (_adaptorler)
            return _adaptorler.TryGetValue(platform, out var c) ? c.Adaptor : null;
    }

    /// <summary>Adaptörleri DB ayarlarından oluşturur/günceller. Test ürünlerini tek seferde okur.</summary>
    public async Task<IReadOnlyList<PlatformAdaptoru>> AdaptorleriYenileAsync(CancellationToken ct = default)
    {
        await using var db = await _fabrika.CreateDbContextAsync(ct);
        // Only active connection settings are read; platforms missing from this list lose their
        // adapter below.
        var ayarlar = await new PlatformBaglantiServisi(db, _koruyucu, _zaman).AktifAyarlarAsync(ct);
        // The test menu takes at most 12 products, ordered by name, that are active, open for
        // sale, sold in whole units and priced above zero.
        var testMenu = await db.Urunler.AsNoTracking()
            .Where(u => u.Aktif && !u.SatisaKapali && !u.Birim.OndalikliMi && u.SatisFiyati > 0)
            .OrderBy(u => u.Ad).Take(12)
            .Select(u => new { u.Id, u.Ad, u.SatisFiyati })
            .ToListAsync(ct);
        // Each test item id is "U-" plus the first 8 hex digits of the product Guid, e.g. Guid
        // 1a2b3c4d-… gives "U-1a2b3c4d"; the extras list is empty.
        var menu = testMenu.Select(u => new TestMenuOgesi(
            "U-" + u.Id.ToString("N")[..8], u.Ad, u.SatisFiyati, [])).ToList();

        lock (_adaptorler)
        {
            // The keys are copied with ToList before removal, since removing entries while
            // enumerating the dictionary's own key view would throw.
            foreach (var eski in _adaptorler.Keys
                         .Where(k => ayarlar.All(a => a.Platform != k)).ToList())
                _adaptorler.Remove(eski);
            foreach (var a in ayarlar)
            {
                // Field keys are sorted so their order does not change the fingerprint, and field
                // values enter only as hash codes. The test menu is not part of the fingerprint,
                // so a changed product list alone does not replace an existing adapter.
                var parmak = $"{a.TestModu}|{a.TabanAdres}|{a.HazirlikDakika}|{a.OtomatikKabul}|" +
                             $"{string.Join(";", a.Alanlar.OrderBy(x => x.Key).Select(x => $"{x.Key}={x.Value.GetHashCode()}"))}";
                // An adapter is replaced only when missing or when its fingerprint differs, so an
                // unchanged platform keeps the same adapter instance; an empty test menu is passed
                // as null.
                if (!_adaptorler.TryGetValue(a.Platform, out var mevcut) || mevcut.Parmak != parmak)
                    _adaptorler[a.Platform] = (parmak,
                        new PlatformAdaptoru(a, _http, _zaman, menu.Count > 0 ? menu : null));
            }
            return _adaptorler.Values.Select(x => x.Adaptor).ToList();
        }
    }

    // ---- yoklama + sipariş çekme ----

    private async Task<(BildirimYonlendirmeDto Dto, Guid? Cihaz)> YonlendirmeAsync(CancellationToken ct)
    {
        // Without a channel the empty routing record and a null device are returned, and the
        // routing rules decide ownership from those.
        if (_kanal is null)
            return (BildirimYonlendirmeDto.Bos, null);
        var dto = await _kanal.YonlendirmeAsync(ct);
        var bendekiCihaz = await _kanal.KendiCihazIdAsync(ct);
        return (dto, bendekiCihaz);
    }

    /// <summary>
    /// Each call queries the channel again for routing and for the device id, so loops calling this
    /// make two channel calls per item.
    /// </summary>
    public async Task<bool> SahipMiAsync(string platform, CancellationToken ct = default)
    {
        var (dto, bendeki) = await YonlendirmeAsync(ct);
        return BildirimYonlendirmeKurallari.SahipMi(dto, bendeki, platform);
    }

    public async Task<bool> KabulEdebilirMiAsync(string platform, CancellationToken ct = default)
    {
        var (dto, bendeki) = await YonlendirmeAsync(ct);
        return BildirimYonlendirmeKurallari.KabulEdebilirMi(dto, bendeki, platform);
    }

    /// <summary>
    /// Bir yoklama turu. Dönen <c>(Cekilen, Otomatik)</c>: yoklamada gelen yeni
    /// sipariş sayısı ve otomatik kabul edilen sayı. Başka bir tur sürüyorsa
    /// beklemeden (0, 0) döner. Platform hataları <paramref name="hatalar"/> listesine eklenir.
    /// </summary>
    public async Task<(int Cekilen, int Otomatik)> TurAsync(Guid kasaId, Guid? personelId,
        List<string>? hatalar = null, CancellationToken ct = default)
    {
        // WaitAsync with a zero timeout returns false immediately when another round holds the
        // slot; cancellation can still throw here.
        if (!await _kilit.WaitAsync(0, ct))
            return (0, 0);
        try
        {
            // Adapters are refreshed on every round, so settings changes take effect on the next
            // round.
            var adaptorler = await AdaptorleriYenileAsync(ct);
            var toplam = 0;
            foreach (var a in adaptorler.Where(a => a.YoklamaYapar))
            {
                // Sahip olmayan kasa platformu yoklamaz.
                if (!await SahipMiAsync(a.Platform, ct))
                    continue;
                try
                {
                    // A new context per platform keeps a failure on one platform from leaving
                    // tracked changes that would affect the next.
                    await using var db = await _fabrika.CreateDbContextAsync(ct);
                    // Returns the local ids of orders newly stored by this poll.
                    var idler = await new PlatformSiparisServisi(db, _zaman).YoklaVeGetirAsync(a, ct);
                    foreach (var id in idler)
                    {
                        // The order is saved to the cloud before the event fires; a listed
                        // exception from saving is caught below and ends the remaining ids of this
                        // platform only.
                        await BulutaKaydetAsync(id, ct);
                        toplam++;
                        try
                        {
                            // Subscriber exceptions are swallowed so a faulty handler cannot stop
                            // the round.
                            YeniSiparis?.Invoke(this, (id, a.Platform));
                        }
                        catch
                        {
                        }
                    }
                }
                catch (Exception ex) when (ex is HttpRequestException or TimeoutException
                    or InvalidOperationException or PlatformIslemException)
                {
                    // Only the four listed exception types become messages with the platform's
                    // display name; any other exception leaves TurAsync after the finally block
                    // releases the semaphore.
                    hatalar?.Add($"{PlatformKatalogu.Ad(a.Platform)}: {ex.Message}");
                }
            }

            // Auto-accept runs only when a staff id is supplied, e.g. the opener of an open shift;
            // otherwise it counts as 0.
            var otomatik = personelId is { } p ? await OtomatikKabulAsync(kasaId, p, hatalar, ct) : 0;
            // Gönderilemeyip bekleyen platform bildirimleri her turda yeniden denenir.
            await using (var db = await _fabrika.CreateDbContextAsync(ct))
                await new PlatformSiparisServisi(db, _zaman)
                    .BekleyenBildirimleriGonderAsync(Adaptor, ct);
            return (toplam, otomatik);
        }
        finally
        {
            // Releasing in finally keeps an exception from leaving the semaphore taken, which
            // would make every later round return (0, 0).
            _kilit.Release();
        }
    }

    /// <summary>Henüz bulutta olmayan yerel platform siparişini buluta kaydeder ve bulut kimliğini saklar.</summary>
    private async Task BulutaKaydetAsync(Guid yerelId, CancellationToken ct)
    {
        if (_kanal is null)
            return;
        await using var db = await _fabrika.CreateDbContextAsync(ct);
        var p = await db.PlatformSiparisleri.FirstOrDefaultAsync(x => x.Id == yerelId, ct);
        // Orders that are missing or already carry a cloud id are skipped, so repeated calls for
        // the same order do nothing further.
        if (p is null || p.BulutId is not null)
            return;
        var o = await new PlatformSiparisServisi(db, _zaman).GetirAsync(yerelId, ct);
        // The cloud input is built from the stored order summary and then put into the platform's
        // canonical form by Kanonik.
        var girdi = new PlatformSiparisGirdisi(o.DisSiparisNo, o.MusteriAdi, o.Adres, o.Not, o.Toplam,
            o.Kalemler, o.GelisZamani)
        {
            KisaKod = o.KisaKod, Telefon = o.Telefon, AdresTarifi = o.AdresTarifi,
            OdemeTuru = o.OdemeTuru, Teslimat = o.Teslimat, Indirim = o.Indirim,
            TeslimatUcreti = o.TeslimatUcreti, Komisyon = o.Komisyon, HazirlikDakika = o.HazirlikDakika
        }.Kanonik(o.Platform);
        var buluttaki = await _kanal.SiparisKaydetAsync(girdi, ct);
        // The cloud id is stored only when the channel returns one; a null result leaves BulutId
        // unset.
        if (buluttaki is { } bulut)
        {
            p.BulutId = bulut;
            await db.SaveChangesAsync(ct);
        }
    }

    /// <summary>
    /// Otomatik kabul açık platformların bekleyen siparişlerini geliş sırasıyla kabul eder,
    /// varsa mutfak fişini bastırır ve <see cref="OtomatikKabulEdildi"/> olayını yayar.
    /// Kabul edilen sipariş sayısını döndürür.
    /// </summary>
    private async Task<int> OtomatikKabulAsync(Guid kasaId, Guid personelId, List<string>? hatalar, CancellationToken ct)
    {
        await using var db = await _fabrika.CreateDbContextAsync(ct);
        // Yalnızca bu kasanın sahip olduğu platformların siparişleri otomatik kabul edilir.
        var otomatikPlatformlar = await db.PlatformBaglantilari.AsNoTracking()
            .Where(b => b.Aktif && b.OtomatikKabul).Select(b => b.Platform).ToListAsync(ct);
        if (otomatikPlatformlar.Count == 0)
            return 0;
        // Only orders still in the Yeni state and not marked as handled at another register
        // qualify, oldest arrival first.
        var adaylar = await db.PlatformSiparisleri.AsNoTracking()
            .Where(x => x.Durum == PlatformSiparisDurumu.Yeni && !x.BaskaKasada &&
                        otomatikPlatformlar.Contains(x.Platform))
            .OrderBy(x => x.GelisZamani)
            .Select(x => new { x.Id, x.Platform })
            .ToListAsync(ct);
        var kabuller = adaylar.Select(x => (x.Id, x.Platform)).ToList();
        var sayac = 0;
        foreach (var (id, platform) in kabuller)
        {
            // Ownership is asked of the channel again for every candidate order, so routing
            // changes during the loop are respected.
            if (!await SahipMiAsync(platform, ct))
                continue;
            try
            {
                // The counter grows only after the accept succeeded; printing problems come back
                // as warning strings rather than exceptions.
                var sonuc = await KabulEtAsync(id, kasaId, personelId, ct);
                sayac++;
                IReadOnlyList<string> fisHatalari = MutfagaGonder is not null
                    ? await MutfagaGonder(sonuc, platform)
                    : Array.Empty<string>();
                try
                {
                    // The event text is the title plus " · " and the warnings joined by spaces,
                    // e.g. title "#12" with warning "X" gives "#12 · X".
                    OtomatikKabulEdildi?.Invoke(this, sonuc.Baslik + (fisHatalari.Count > 0 ? " · " + string.Join(" ", fisHatalari) : string.Empty));
                }
                catch
                {
                }
            }
            catch (PlatformIslemException ex)
            {
                // Only PlatformIslemException, such as losing the cloud race, is recorded and
                // skipped; other exceptions end the loop and propagate to TurAsync.
                hatalar?.Add(ex.Message);
            }
        }

        return sayac;
    }

    // ---- işlem + bildirim ----

    public async Task<PlatformKabulSonucu> KabulEtAsync(Guid id, Guid kasaId, Guid personelId,
        CancellationToken ct = default)
    {
        await using var db = await _fabrika.CreateDbContextAsync(ct);
        var servis = new PlatformSiparisServisi(db, _zaman);
        var ozet = await servis.GetirAsync(id, ct) ?? throw new PlatformIslemException("Sipariş bulunamadı.");
        // Sipariş buluttaysa kabul önce bulutta denenir; başka kasa önce kabul ettiyse
        // yerel kayıt buluttaki aşamaya çekilir ve kabul reddedilir.
        string? kasaAdi = null;
        // The cloud race is attempted only for orders that have a cloud id and only when a channel
        // exists.
        if (ozet.BulutId is { } bulutId && _kanal is not null)
        {
            var y = await _kanal.KabulAsync(bulutId, ct);
            // A null cloud reply is treated as no decision, and the local accept proceeds with no
            // register name.
            if (y is not null)
            {
                if (!y.Kazandi)
                {
                    // Before refusing, the local record is moved to the stage and register
                    // reported by the cloud so the screen shows the real state.
                    await servis.BuluttanAsamaAsync(bulutId, y.Asama, y.KabulEdenKasa, true, null, ct);
                    throw new PlatformIslemException(y.Mesaj ?? $"Başka kasa kabul etti ({y.KabulEdenKasa}).");
                }
                // The winning register's name from the cloud is handed to the local accept.
                kasaAdi = y.KabulEdenKasa;
            }
        }
        // The adapter may be null when the platform has no loaded adapter.
        return await servis.KabulEtAsync(id, kasaId, personelId, Adaptor(ozet.Platform), ct, kasaAdi);
    }

    public async Task RedAsync(Guid id, string sebep, Guid personelId, CancellationToken ct = default)
    {
        await using var db = await _fabrika.CreateDbContextAsync(ct);
        var servis = new PlatformSiparisServisi(db, _zaman);
        var ozet = await servis.GetirAsync(id, ct) ?? throw new PlatformIslemException("Sipariş bulunamadı.");
        if (ozet.BulutId is { } bulutId && _kanal is not null)
        {
            // Rejection is sent to the cloud as the Iptal stage with the reason; a null reply or a
            // win lets the local rejection go ahead.
            var y = await _kanal.DurumAsync(bulutId, PlatformSiparisAsamasi.Iptal, sebep, ct);
            if (y is not null && !y.Kazandi)
            {
                // On a lost race the local record follows the cloud's stage and register before
                // the exception is thrown.
                await servis.BuluttanAsamaAsync(bulutId, y.Asama, y.KabulEdenKasa, true, null, ct);
                throw new PlatformIslemException(y.Mesaj ?? "Sipariş başka kasada işlendi.");
            }
        }
        await servis.RedAsync(id, sebep, Adaptor(ozet.Platform), ct, personelId);
    }

    public async Task<PlatformAsamaSonucu> AsamaAsync(Guid id, PlatformSiparisDurumu yeni,
        Guid kasaId, Guid personelId, string? sebep = null, Guid? kuryeId = null, Guid? onaylayanId = null,
        CancellationToken ct = default)
    {
        await using var db = await _fabrika.CreateDbContextAsync(ct);
        var servis = new PlatformSiparisServisi(db, _zaman);
        var ozet = await servis.GetirAsync(id, ct) ?? throw new PlatformIslemException("Sipariş bulunamadı.");
        // Unlike accept and reject, the stage is set locally first and only then sent to the
        // cloud, whose reply is ignored.
        var sonuc = await servis.AsamaAyarlaAsync(id, yeni, kasaId, personelId, Adaptor(ozet.Platform), sebep, kuryeId, onaylayanId, ct);
        if (ozet.BulutId is { } bulutId && _kanal is not null)
            await _kanal.DurumAsync(bulutId, (PlatformSiparisAsamasi)yeni, sebep, ct);
        return sonuc;
    }

    // ---- adaptör üzerinden deneme ----

    public async Task<PlatformSiparisGirdisi> TestSiparisiAsync(string platform, CancellationToken ct = default)
    {
        // Refreshing first lets a platform just activated in settings be found.
        await AdaptorleriYenileAsync(ct);
        var adaptor = Adaptor(platform)
                      ?? throw new PlatformIslemException("Önce platformu aktif edin (Ayarlar → Online Sipariş Platformları).");
        return adaptor.TestSiparisiUret();
    }

    public async Task<(bool Ok, string Mesaj)> BaglantiTestAsync(string platform, CancellationToken ct = default)
    {
        await using var db = await _fabrika.CreateDbContextAsync(ct);
        var servis = new PlatformBaglantiServisi(db, _koruyucu, _zaman);
        var ayar = await servis.AdaptorAyariAsync(platform, ct);
        (bool Ok, string Mesaj) sonuc;
        try
        {
            // A fresh adapter is built from the stored settings instead of the cached one, and it
            // gets no test menu.
            var adaptor = new PlatformAdaptoru(ayar, _http, _zaman);
            var mesaj = await adaptor.BaglantiTestAsync(ct);
            // The contact time is written only when the connection test succeeds.
            await servis.TemasYazAsync(platform, ct);
            sonuc = (true, mesaj);
        }
        catch (Exception ex) when (ex is HttpRequestException or TimeoutException
                                       or InvalidOperationException or PlatformIslemException)
        {
            sonuc = (false, $"Bağlantı başarısız: {ex.Message}");
        }

        // The outcome message is stored for both success and failure; errors from reading the
        // settings occur before the try and propagate.
        await servis.TestSonucuYazAsync(platform, sonuc.Mesaj, ct);
        return sonuc;
    }

    // ---- fiş ----

    /// <summary>
    /// Kabul edilen siparişin mutfak fişini basar: bölüm yönlendirmesi açıksa
    /// bölüm yazıcılarına, değilse hazırlık fişi olarak fiş yazıcısına.
    /// Yazdırma hatası istisna yerine uyarı metni olarak döndürülür.
    /// </summary>
    public static async Task<IReadOnlyList<string>> MutfagaGonderAsync(
        PlatformKabulSonucu s, string platform,
        BolumYazdirici? bolumler, IFisYazici yazici, Func<AyarDegerleri> ayarlar)
    {
        // Fiş rozeti siparişin geldiği platformun adıyla basılır.
        var onEk = "PAKET · " + PlatformKatalogu.Ad(platform).ToUpper(Bicim.Tr);
        try
        {
            // The routing setting is read on each call; with no section printer the ticket always
            // goes to the receipt printer.
            if (bolumler is not null &&
                ayarlar().Mantik("Siparis.BolumYonlendirme"))
                return await bolumler.YazdirAsync(
                    s.Kalemler, s.Baslik ?? "", DateTime.UtcNow,
                    ct: default,
                    adisyonId: s.AdisyonId, ekranBasligi: onEk);
            // Each line carries the product name, the quantity formatted for whole or fractional
            // units, and the item's attributes followed by its note when one exists.
            await yazici.HazirlikFisiYazdirAsync(new HazirlikFisi(onEk, s.Baslik, null, DateTime.UtcNow,
                s.Kalemler.Select(k => new HazirlikSatiri(k.UrunAdi, Bicim.Miktar(k.Miktar, k.OndalikliMi),
                    k.Ozellikler.Concat(k.Not is { } n ? new[] { n } : Array.Empty<string>()).ToList())).ToList()));
            return [];
        }
        catch (FisYazdirmaException ex)
        {
            // Only FisYazdirmaException becomes a warning; other printer exceptions propagate to
            // the caller.
            return ["Mutfak fişi basılamadı: " + ex.Message];
        }
    }

    // ---- masa ----

    /// <summary>Kasada açık vardiyayı açan personel; açık vardiya yoksa <c>null</c>.</summary>
    public async Task<Guid?> VardiyaPersoneliAsync(Guid kasaId, CancellationToken ct = default)
    {
        await using var db = await _fabrika.CreateDbContextAsync(ct);
        // When several open shifts match, the first row returned is used; with none, the nullable
        // projection yields null.
        return await db.Vardiyalar.AsNoTracking()
            .Where(v => v.KasaId == kasaId && v.Durum == VardiyaDurumu.Acik)
            .Select(v => (Guid?)v.AcanPersonelId).FirstOrDefaultAsync(ct);
    }

    // yoklama aralığı

    /// <summary>Yoklama aralığı: ayardaki saniye (varsayılan 30), 10–600 arasına sınırlanır.</summary>
    public TimeSpan Aralik =>
        TimeSpan.FromSeconds(Math.Clamp(_ayarlar?.Invoke().Sayi("Platform.YoklamaSaniye") ?? 30, 10, 600));
}
