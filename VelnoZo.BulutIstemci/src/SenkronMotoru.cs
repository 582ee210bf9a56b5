/*
 * Applies cloud-delivered platform feeds (orders, order stages, notification routing, integrator
 * connections) to the till, uploads pending platform connections, screens and queues remote "reset
 * my data" commands, and sends end-of-day summaries. Each method opens and disposes its own
 * context from _fabrika, so no tracked entities carry between them; the state that persists lives
 * in _depo under fixed keys. Reset commands pass through three stages: ImzaliSifirlamalarAsync
 * filters them by signature, SifirlamalariBekletAsync merges them into a JSON list in _depo, and
 * BekleyenSifirlamalariUygulaAsync applies that list and removes what succeeds. Exceptions thrown
 * by event subscribers are caught and written to Debug so they cannot abort a sync.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Ortak.Platform;
using VelnoZo.Servisler.Platform;
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Servisler.Sifirlama;
using VelnoZo.Servisler.Oturum;

namespace VelnoZo.BulutIstemci;

public sealed partial class SenkronMotoru
{
    /// <summary>
    /// Raised with the KomutId of each reset command whose signature fails verification; that
    /// command is dropped, not queued.
    /// </summary>
    public event EventHandler<Guid>? SifirlamaReddedildi;

    /// <summary>Buluttan gelen dış platform akışını (sipariş, aşama, yönlendirme, bağlantı) kasaya uygular.</summary>
    private async Task PlatformAkisiUygulaAsync(
        KatalogDegisiklikTuru tur, PlatformAkisDto akis, string kimlikAnahtari, string hwid, CancellationToken ct)
    {
        await using var db = await _fabrika.CreateDbContextAsync(ct);
        var servis = new PlatformSiparisServisi(db, _zaman);
        // A branch runs only when the change type matches and its payload is non-null; any other
        // combination skips to the final PlatformDegisti event.
        if (tur == KatalogDegisiklikTuru.PlatformSiparisiGeldi && akis.Siparis is { } s)
        {
            var (kayitId, ilkKez) = await servis.BuluttanEkleAsync(s, akis.SiparisId, ct);
            // A false ilkKez means the order was already recorded, so a repeated delivery returns
            // before the notification, PlatformSiparisiGeldi and PlatformDegisti are raised again.
            if (!ilkKez) return;
            // Table number is 0, line items get Guid.Empty ids, the title falls back to
            // DisSiparisNo when KisaKod is null, and each item's flag is true when Miktar is not a
            // whole multiple of Olcekler.Miktar.
            Yayinla(new GarsonBildirimi(GarsonBildirimTuru.PlatformSiparisi,
                PlatformKatalogu.Ad(s.Platform), 0,
                PlatformKatalogu.Ad(s.Platform) + " #" + (s.KisaKod ?? s.DisSiparisNo), null, s.Not,
                s.Kalemler.Select(k => new GarsonBildirimKalemi(Guid.Empty, k.Ad, k.Miktar, k.Miktar % Olcekler.Miktar != 0,
                    [.. k.Secenekler.Select(o => o.Ad)], k.Not, null)).ToList(), s.ZamanUtc)
            { KaynakId = akis.SiparisId, Kaynak = BildirimKaynaklari.Platform(s.Platform), Tutar = s.Toplam });
            try { PlatformSiparisiGeldi?.Invoke(this, (kayitId, s.Platform)); }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex); }
        }
        else if (tur == KatalogDegisiklikTuru.PlatformSiparisiAsamasi && akis.Asama is { } asama)
        {
            // A missing or unparsable own device id leaves bizim null, so any non-null accepting
            // device id then counts as another device.
            Guid? bizim = Guid.TryParse(await _depo.OkuAsync(KendiCihazIdAnahtari, ct), out var kendi) ? kendi : null;
            // The flag is true only when an accepting device id is present and differs from this
            // device's id; a null KabulEdenCihazId gives false.
            await servis.BuluttanAsamaAsync(akis.SiparisId, asama, akis.KabulEdenKasa,
                akis.KabulEdenCihazId is { } p && p != bizim, akis.Sebep, ct);
        }
        else if (tur == KatalogDegisiklikTuru.BildirimYonlendirmesi && akis.Yonlendirme is { } y)
        {
            // Kasa kendi bildirim ayarlarını bu anlık görüntüden okur.
            await _depo.YazAsync(YonlendirmeAnahtari, JsonSerializer.Serialize(y, Json), ct);
        }
        else if (tur == KatalogDegisiklikTuru.PlatformBaglantisi && akis.Baglanti is { } baglanti)
        {
            // Bulutta kaydedilen entegratör bağlantısı kasaya iner; yalnız
            // GizliKoruyucu verilmiş kurulumda uygulanır ve gizli alanlar ayrıca çekilir.
            if (GizliKoruyucu is { } koruyucu)
            {
                var bs = new PlatformBaglantiServisi(db, koruyucu, _zaman);
                // Secrets are requested only when BuluttanUygulaAsync reports true; a false result
                // leaves the secret fields untouched.
                if (await bs.BuluttanUygulaAsync(baglanti, ct))
                {
                    try
                    {
                        var gizli = await _api.PlatformGizliAsync(baglanti.Platform, kimlikAnahtari, hwid, ct);
                        await bs.GizlileriUygulaAsync(gizli, ct);
                    }
                    catch (Exception ex) when (ex is NotSupportedException or BulutErisimHatasi or BulutIstekHatasi)
                    {
                        // Gizliler getirilemezse açık alanlar yine de uygulanmış kalır.
                    }
                }
            }
        }
        // Reached after every branch, including unmatched payloads, but not after the early return
        // for an already-recorded order.
        try { PlatformDegisti?.Invoke(this, EventArgs.Empty); } catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex); }
    }

    /// <summary>
    /// Kasada gönderilmeyi bekleyen platform bağlantılarını buluta yükler.
    /// GizliKoruyucu yoksa hiçbir şey yapmaz.
    /// </summary>
    private async Task PlatformBaglantilariGonderAsync(
        string cihazAnahtari, string hwid, CancellationToken ct)
    {
        // Without a protector nothing is uploaded and pending connections stay queued.
        if (GizliKoruyucu is not { } koruyucu) return;
        await using var db = await _fabrika.CreateDbContextAsync(ct);
        var bs = new PlatformBaglantiServisi(db, koruyucu, _zaman);
        // Each pending upload is sent in turn and marked as sent only after the cloud returns its
        // record.
        foreach (var yukleme in await bs.GonderilecekleriAsync(ct))
        {
            try
            {
                var kayit = await _api.PlatformBaglantiYukleAsync(yukleme, cihazAnahtari, hwid, ct);
                await bs.BulutaGonderildiAsync(kayit, ct);
            }
            catch (Exception ex) when (ex is NotSupportedException or BulutIstekHatasi)
            {
                // Other exception types are not caught here and propagate to the caller.
                break; // bulut erişilemez / servis yok: sırada kalanlar sonraki senkronda gider
            }
        }
    }

    /// <summary>
    /// Buluttan gelen "verilerimi sıfırla" komutlarının imzasını işletme kimliğiyle
    /// doğrular; imzası tutmayanlar için <see cref="SifirlamaReddedildi"/> yayılır.
    /// </summary>
    private async Task<List<KasaSifirlamaKomutuDto>> ImzaliSifirlamalarAsync(
        List<KasaSifirlamaKomutuDto> gelen, CancellationToken ct)
    {
        var durum = await _kapi.YerelDurumAsync(ct);
        // With no local state the tenant id is Guid.Empty, and verification runs against that
        // value.
        Guid tenantId = durum.Icerik?.IsletmeId ?? Guid.Empty;
        var dogrulanan = new List<KasaSifirlamaKomutuDto>();
        foreach (var k in gelen)
        {
            // Verification also takes the gate's keys and current time, so the result depends on
            // both, not only on the command content.
            if (KasaKomutImzasi.Dogrula(tenantId, k, _kapi.Anahtarlar, _kapi.SimdiUtc))
                dogrulanan.Add(k);
            else
            {
                // İmzası doğrulanamayan komut uygulanmaz, yalnız bildirilir.
                try { SifirlamaReddedildi?.Invoke(this, k.KomutId); }
                catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex); }
            }
        }
        return dogrulanan;
    }

    private async Task<List<KasaSifirlamaKomutuDto>> BekleyenSifirlamalarAsync(CancellationToken ct)
    {
        var ham = await _depo.OkuAsync(BekleyenSifirlamaAnahtari, ct);
        // A missing or blank value and, below, unparsable JSON both yield an empty list; the next
        // write then replaces the unreadable content.
        if (string.IsNullOrWhiteSpace(ham)) return [];
        try
        { return JsonSerializer.Deserialize<List<KasaSifirlamaKomutuDto>>(ham, Json) ?? []; }
        catch (JsonException) { return []; }
    }

    private async Task SifirlamalariBekletAsync(
        IEnumerable<KasaSifirlamaKomutuDto> yeni, CancellationToken ct)
    {
        var liste = await BekleyenSifirlamalarAsync(ct);
        foreach (var komut in yeni)
            if (liste.All(b => b.KomutId != komut.KomutId)) liste.Add(komut);
        await _depo.YazAsync(BekleyenSifirlamaAnahtari, JsonSerializer.Serialize(liste, Json), ct);
    }

    /// <summary>
    /// Bekletilen "verilerimi sıfırla" komutlarını uygular. Uygulanan komut listeden
    /// düşer; <see cref="SifirlamaIslemException"/> veren komut listede kalır.
    /// </summary>
    private async Task BekleyenSifirlamalariUygulaAsync(CancellationToken ct)
    {
        var liste = await BekleyenSifirlamalarAsync(ct);
        // Without a backup provider nothing is applied and the stored list stays unchanged.
        if (liste.Count == 0 || SifirlamaYedekleyici is not { } yedekleyici) return;
        // Iterates a copy because successful commands are removed from liste inside the loop.
        foreach (var komut in liste.ToList())
        {
            try
            {
                // A fresh context per command keeps one command's failure from leaving tracked
                // changes for the next.
                await using var db = await _fabrika.CreateDbContextAsync(ct);
                var servis = new SifirlamaServisi(db, new GirisKilitTakibi(_zaman), yedekleyici);
                var sonuc = await servis.UzaktanSifirlaAsync(komut.KomutId, komut.Aciklama, ct);
                // Removal happens whenever UzaktanSifirlaAsync returns, even with a null result;
                // an exception other than SifirlamaIslemException skips the final write, so
                // earlier removals in this pass are not saved.
                liste.Remove(komut);
                if (sonuc is not null)
                {
                    var mesaj = "VelnoZo kurucusu bu kasanın verilerini sıfırladı: "
                        + sonuc.ToplamSilinen + " kayıt silindi. Önceki veri yedeklendi: " + sonuc.YedekYolu;
                    try { KasaSifirlandi?.Invoke(this, mesaj); }
                    catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex); }
                }
            }
            catch (SifirlamaIslemException)
            {
                // Komut listede kalır; bir sonraki döngüde tekrar denenir.
            }
        }
        // An empty list is stored as null rather than as an empty JSON array.
        await _depo.YazAsync(BekleyenSifirlamaAnahtari, liste.Count == 0 ? null : JsonSerializer.Serialize(liste, Json), ct);
    }

    /// <summary>
    /// Picks the active staff member whose role has the most permissions, ties broken by
    /// KullaniciKodu; Guid.Empty when there is none.
    /// </summary>
    private static Task<Guid> GarsonIslemPersoneliAsync(PosDbContext db, CancellationToken ct) =>
        db.Personeller.AsNoTracking().Where(p => p.Aktif)
            .OrderByDescending(p => p.Rol.Yetkiler.Count).ThenBy(p => p.KullaniciKodu).Select(p => p.Id).FirstOrDefaultAsync(ct);

    /// <summary>Metni alan boyuna kırpar.</summary>
    private static string Kirp(string s, int azami) => s.Length <= azami ? s : s[..azami];

    /// <summary>
    /// Gel-al siparişlerinin hazırlık durumlarını sipariş numaralarıyla tek bir
    /// anlık görüntüde toplar.
    /// </summary>
    internal static async Task<SiparisDurumuDto> SiparisDurumuOlusturAsync(
        PosDbContext db, TimeProvider zaman, CancellationToken ct)
    {
        // The snapshot time is taken from zaman, and orders in any status other than Hazirlaniyor
        // or Hazir are left out of both lists.
        var gelAllar = await new MasaSatisServisi(db, zaman).GelAlDurumlariAsync(ct);
        return new SiparisDurumuDto(zaman.GetUtcNow().UtcDateTime,
            gelAllar.Where(g => g.Durum == SiparisHazirlikDurumu.Hazirlaniyor).Select(g => g.SiparisNo).ToList(),
            gelAllar.Where(g => g.Durum == SiparisHazirlikDurumu.Hazir).Select(g => g.SiparisNo).ToList());
    }

    /// <summary>
    /// Dünün ve bugünün gün sonu özetlerini hesaplayıp buluta gönderir.
    /// İçerik son gönderilenle aynıysa (SHA-256 imzası) yeniden gönderilmez.
    /// </summary>
    private async Task GunSonuOzetleriniGonderAsync(string cihazAnahtari, string hwid, CancellationToken ct)
    {
        var ozetler = new List<VelnoZo.Ortak.Sozlesmeler.GunSonuOzetiDto>();
        await using (var db = await _fabrika.CreateDbContextAsync(ct))
        {
            // Uses the lowest KasaKodu, or "?" when no till exists.
            string kasa = await db.Kasalar.AsNoTracking().OrderBy(k => k.KasaKodu)
                .Select(k => k.KasaKodu).FirstOrDefaultAsync(ct) ?? "?";
            var simdi = _zaman.GetUtcNow().UtcDateTime;
            // Dates come from the local time zone, so near midnight UTC the pair covers local
            // yesterday and today, e.g. a local date of the 15th sends the 14th and 15th.
            var bugun = DateOnly.FromDateTime(TimeZoneInfo.ConvertTimeFromUtc(simdi, TimeZoneInfo.Local));
            var servis = new GunSonuOzetiServisi(db, null);
            foreach (var tarih in new[] { bugun.AddDays(-1), bugun })
                ozetler.Add(await servis.HesaplaAsync(tarih, kasa, simdi, ct));
        }
        // Hesaplama anı imzaya katılmaz; yalnız o değiştiyse yeniden gönderilmez.
        string ozet = string.Join("|", ozetler.Select(o => JsonSerializer.Serialize(o with { HesaplamaUtc = default }, Json)));
        // Hex of the SHA-256 over the joined summaries is what gets compared and stored, not the
        // summaries themselves.
        ozet = Convert.ToHexString(SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(ozet)));
        // An unchanged hash means nothing new to send, so the call ends before contacting the
        // cloud.
        if (await _depo.OkuAsync(GunSonuOzetiAnahtari, ct) == ozet) return;
        await _api.GonderAsync(new SenkronGonderIstegi(Array.Empty<SatisFisiDto>(), Array.Empty<UrunDto>(),
            Array.Empty<MusteriDto>(), Array.Empty<StokHareketiDto>(), Array.Empty<CariHareketDto>(),
            Array.Empty<VardiyaDto>()) { GunSonuOzetleri = ozetler }, cihazAnahtari, hwid, ct);
        // Stored only after GonderAsync returns; if sending throws, the old hash stays and the
        // next call sends again.
        await _depo.YazAsync(GunSonuOzetiAnahtari, ozet, ct);
    }
}
