/*
 * Runs synchronisation turns between the till database and the cloud. A single semaphore
 * serialises the turns, and each turn first obtains the device key and hardware id from the
 * licence gate. Each public turn goes through KilitliAsync, which passes those two values to a
 * lambda that calls the push, day-end, pull and pending-result steps in a fixed order. Web command
 * and waiter payment results wait in JSON lists in the settings store until a send succeeds. Table
 * state is resent only when its hash changes or its refresh interval passes.
 */
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Servisler.Platform;
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Servisler.Satislar;
using VelnoZo.Servisler.Sifirlama;

namespace VelnoZo.BulutIstemci;

/// <summary>
/// Kasa ile bulut arasındaki eşitleme motoru: yerelde değişenleri gönderir, buluttaki değişiklik
/// akışını çekip uygular. Turlar sırayla çalışır; her tur geçerli bir lisans mührünün cihaz
/// kimliğiyle yapılır.
/// </summary>
public sealed partial class SenkronMotoru
{
    private const int FisSayfasi = 200;
    /// <summary>
    /// Also used as the length cap when the waiter payment description is passed to Kirp.
    /// </summary>
    private const int DenetimSayfasi = 500;
    private const string KendiCihazIdAnahtari = PlatformBulutKanali.KendiCihazIdAnahtari;
    private const string YonlendirmeAnahtari = PlatformBulutKanali.YonlendirmeAnahtari;
    private const string BekleyenSifirlamaAnahtari = "Bulut.BekleyenSifirlamalar";
    private const string GunSonuOzetiAnahtari = "Bulut.GunSonuOzeti";
    /// <summary>
    /// Holds the time of the last web command as text; HizliSenkronGerekliMiAsync parses it as UTC.
    /// </summary>
    private const string SonWebKomutuAnahtari = "Bulut.SonWebKomutuUtc";
    private const string BekleyenWebSonuclariAnahtari = "Bulut.BekleyenWebSonuclari";
    private const string BekleyenOdemeSonuclariAnahtari = "Bulut.BekleyenOdemeSonuclari";
    private const string FavoriEkraniAnahtari = "Bulut.FavoriEkraniUtc";
    /// <summary>
    /// Stores "hash|time" for the last table state sent, with the time in round-trip O format.
    /// </summary>
    private const string MasaDurumuAnahtari = "Bulut.MasaDurumu";

    private readonly IDbContextFactory<PosDbContext> _fabrika;
    private readonly IBulutApi _api;
    private readonly LisansKapisi _kapi;
    private readonly BulutAyarDeposu _depo;
    private readonly TimeProvider _zaman;
    private readonly QrMenuYerelDeposu _qrDepo;
    /// <summary>
    /// Allows one turn at a time: full turns wait for it, while the fast turn gives up at once.
    /// </summary>
    private readonly SemaphoreSlim _turKilidi = new(1, 1);

    public SenkronMotoru(IDbContextFactory<PosDbContext> fabrika, IBulutApi api, LisansKapisi kapi,
        BulutAyarDeposu depo, TimeProvider zaman)
    {
        _fabrika = fabrika;
        _api = api;
        _kapi = kapi;
        _depo = depo;
        _zaman = zaman;
        // Built on the same settings store, so QR menu data shares storage with the rest of the
        // engine.
        _qrDepo = new QrMenuYerelDeposu(depo);
    }

    /// <summary>Garson siparişi, ödemesi, masa çağrısı ya da platform siparişi geldiğinde.</summary>
    public event EventHandler<GarsonBildirimi>? GarsonBildirimi;
    /// <summary>Yeni platform siparişi yerele eklendiğinde: (yerel kayıt kimliği, platform).</summary>
    public event EventHandler<(Guid KayitId, string Platform)>? PlatformSiparisiGeldi;
    public event EventHandler? PlatformDegisti;
    public event EventHandler? FavoriEkraniGuncellendi;
    /// <summary>Bulut komutuyla kasa verisi sıfırlandığında, kullanıcıya gösterilecek mesajla.</summary>
    public event EventHandler<string>? KasaSifirlandi;

    /// <summary>Web kasasından kesilen fişlerin başlığı.</summary>
    public Func<FisBasligi>? WebFisBasligi { get; set; }
    /// <summary>Uzaktan sıfırlamadan önce yerel yedeği alan servis; yoksa sıfırlama bekletilir.</summary>
    public IYerelYedekleyici? SifirlamaYedekleyici { get; set; }
    /// <summary>Platform bağlantılarının gizli alanlarını koruyan servis; yoksa bağlantılar eşitlenmez.</summary>
    public IGizliVeriKoruyucu? GizliKoruyucu { get; set; }

    /// <summary>Tam tur: gönderim, gün sonu özetleri, değişiklik akışı ve bekleyen sonuçlar.</summary>
    public Task<SenkronTuruSonucu> CalistirAsync(CancellationToken ct = default) =>
        KilitliAsync(true, async (k, h) =>
        {
            // Steps run one after another inside the lock. An exception in any step ends the turn
            // there, and KilitliAsync still releases the lock.
            await PlatformBaglantilariGonderAsync(k, h, ct);
            var (fis, kart, hareket) = await CalistirAsync(k, h, ct);
            await GunSonuOzetleriniGonderAsync(k, h, ct);
            // Pending results are sent after the pull, so any results queued while the feed is
            // applied go out in this same turn.
            var alinan = await CekVeUygulaAsync(k, h, ct);
            await BekleyenleriGonderAsync(k, h, ct);
            return new SenkronTuruSonucu(true, fis, kart, hareket, alinan, null);
        }, ct);

    /// <summary>Gönderim filigranını sıfırlayıp bütün geçmişi yeniden gönderir.</summary>
    public Task<SenkronTuruSonucu> TumunuGonderAsync(CancellationToken ct = default) =>
        KilitliAsync(true, async (k, h) =>
        {
            // Clearing the push watermark makes the following push treat the whole history as
            // unsent.
            await _depo.YazAsync(BulutAyarDeposu.GonderFiligraniAnahtari, null, ct);
            var (fis, kart, hareket) = await CalistirAsync(k, h, ct);
            return new SenkronTuruSonucu(true, fis, kart, hareket, 0, null);
        }, ct);

    /// <summary>Çekim imlecini sıfırlayıp değişiklik akışını baştan uygular.</summary>
    public Task<SenkronTuruSonucu> TumunuCekAsync(CancellationToken ct = default) =>
        KilitliAsync(true, async (k, h) =>
        {
            // Clearing the pull cursor makes the feed be fetched and applied from its start.
            await _depo.YazAsync(BulutAyarDeposu.CekImleciAnahtari, null, ct);
            var alinan = await CekVeUygulaAsync(k, h, ct);
            return new SenkronTuruSonucu(true, 0, 0, 0, alinan, null);
        }, ct);

    /// <summary>
    /// Hızlı (garson) turu: bekleyen sonuçları ve masa durumunu gönderir, akışı çeker. Başka bir
    /// tur sürüyorsa beklemeden "çalışmadı" döner.
    /// </summary>
    public Task<SenkronTuruSonucu> HizliTurAsync(CancellationToken ct = default) =>
        KilitliAsync(false, async (k, h) =>
        {
            var alinan = await CekVeUygulaAsync(k, h, ct);
            await BekleyenleriGonderAsync(k, h, ct);
            return new SenkronTuruSonucu(true, 0, 0, 0, alinan, null);
        }, ct);

    /// <summary>
    /// Hızlı tur, kasada masa tanımlıysa ya da son web komutu <see cref="WebKomutuHizliSure"/>
    /// içinde geldiyse gerekir.
    /// </summary>
    public async Task<bool> HizliSenkronGerekliMiAsync(CancellationToken ct = default)
    {
        // The stored time is parsed as UTC. A missing or unparsable value skips to the table
        // check.
        if (DateTime.TryParse(await _depo.OkuAsync(SonWebKomutuAnahtari, ct), CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var son)
            && _zaman.GetUtcNow().UtcDateTime - son < WebKomutuHizliSure)
            return true;
        // Any active, non-virtual table makes the fast turn needed regardless of web activity.
        await using var db = await _fabrika.CreateDbContextAsync(ct);
        return await db.Masalar.AnyAsync(m => m.Aktif && !m.Sanal, ct);
    }

    private async Task<SenkronTuruSonucu> KilitliAsync(bool bekle,
        Func<string, string, Task<SenkronTuruSonucu>> tur, CancellationToken ct)
    {
        // The licence check runs before the lock is taken, so a missing seal returns at once
        // instead of waiting behind a running turn.
        var kimlik = await _kapi.CihazKimligiAsync(ct);
        if (kimlik is not { } k)
            return new SenkronTuruSonucu(false, 0, 0, 0, 0, "Geçerli lisans mührü yok; bulut eşitlemesi yapılmadı.");
        // For the fast turn, WaitAsync(0) returns false immediately when another turn holds the
        // lock.
        if (bekle) await _turKilidi.WaitAsync(ct);
        else if (!await _turKilidi.WaitAsync(0, ct))
            return new SenkronTuruSonucu(false, 0, 0, 0, 0, "Başka bir eşitleme turu sürüyor.");
        // The finally releases the lock whether the lambda returns or throws.
        try { return await tur(k.CihazAnahtari, k.Hwid); }
        finally { _turKilidi.Release(); }
    }

    /// <summary>
    /// Bekleyen web/garson sonuçlarını ve değişen masa/sipariş durumunu tek pakette gönderir.
    /// Masa durumu içeriği değişmediyse <see cref="MasaDurumuYenilemeAraligi"/> dolana dek
    /// yeniden gönderilmez. Sonuçlar ancak gönderim başarılı olunca listeden silinir.
    /// </summary>
    private async Task BekleyenleriGonderAsync(string cihazAnahtari, string hwid, CancellationToken ct)
    {
        var web = await ListeOkuAsync<WebKomutSonucuDto>(BekleyenWebSonuclariAnahtari, ct);
        var odeme = await ListeOkuAsync<GarsonOdemeSonucuDto>(BekleyenOdemeSonuclariAnahtari, ct);
        var simdi = _zaman.GetUtcNow().UtcDateTime;
        MasaDurumuDto? masa = null;
        SiparisDurumuDto? siparis = null;
        await using (var db = await _fabrika.CreateDbContextAsync(ct))
        {
            // Table and order state are built only when active non-virtual tables exist; otherwise
            // both stay null and no table state is sent.
            if (await db.Masalar.AnyAsync(m => m.Aktif && !m.Sanal, ct))
            {
                masa = await MasaPlaniDurumuOlusturAsync(db, ct, simdi);
                siparis = await SiparisDurumuOlusturAsync(db, _zaman, ct);
            }
        }
        // The hash covers both DTOs with ZamanUtc cleared, so states differing only in timestamp
        // hash the same. siparis is non-null whenever masa is, because both are set together.
        var ozet = masa is null ? null : Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(
            JsonSerializer.Serialize(masa with { ZamanUtc = default }, Json) + JsonSerializer.Serialize(siparis! with { ZamanUtc = default }, Json))));
        var onceki = (await _depo.OkuAsync(MasaDurumuAnahtari, ct))?.Split('|');
        // The table state goes out when no valid "hash|time" record exists, the hash differs, the
        // stored time will not parse, or MasaDurumuYenilemeAraligi has passed. For example, an
        // unchanged hash stored at 12:00 is resent only once now minus 12:00 reaches that
        // interval.
        var masaGitsin = ozet is not null && (onceki is not [var eskiOzet, var eskiZaman] || eskiOzet != ozet
            || !DateTime.TryParse(eskiZaman, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var z)
            || simdi - z >= MasaDurumuYenilemeAraligi);
        // With nothing to send, no API call is made and the store is not written.
        if (web.Count + odeme.Count == 0 && !masaGitsin) return;

        // The main record lists go out empty; empty result lists are sent as null rather than [].
        await _api.GonderAsync(new SenkronGonderIstegi([], [], [], [], [], [])
        {
            WebKomutSonuclari = web.Count > 0 ? web : null,
            GarsonOdemeSonuclari = odeme.Count > 0 ? odeme : null,
            MasaDurumu = masaGitsin ? masa : null,
            SiparisDurumu = masaGitsin ? siparis : null,
        }, cihazAnahtari, hwid, ct);
        // Only the results sent are removed; results queued meanwhile stay for the next turn.
        if (web.Count > 0) await ListeYazAsync(BekleyenWebSonuclariAnahtari, (await ListeOkuAsync<WebKomutSonucuDto>(BekleyenWebSonuclariAnahtari, ct)).Where(w => web.All(g => g.Id != w.Id)).ToList(), ct);
        if (odeme.Count > 0) await ListeYazAsync(BekleyenOdemeSonuclariAnahtari, (await ListeOkuAsync<GarsonOdemeSonucuDto>(BekleyenOdemeSonuclariAnahtari, ct)).Where(o => odeme.All(g => g.Id != o.Id)).ToList(), ct);
        // The record is written only after GonderAsync returns. A failed send leaves the old
        // record, so the state is tried again next turn.
        if (masaGitsin) await _depo.YazAsync(MasaDurumuAnahtari, ozet + "|" + simdi.ToString("O", CultureInfo.InvariantCulture), ct);
    }

    /// <summary>
    /// A missing key, blank text, malformed JSON or a JSON null all read as an empty list, so a
    /// damaged queue does not stop the turn.
    /// </summary>
    private async Task<List<T>> ListeOkuAsync<T>(string anahtar, CancellationToken ct)
    {
        var ham = await _depo.OkuAsync(anahtar, ct);
        if (string.IsNullOrWhiteSpace(ham)) return [];
        try { return JsonSerializer.Deserialize<List<T>>(ham, Json) ?? []; }
        catch (JsonException) { return []; }
    }

    /// <summary>
    /// An empty list deletes the key by writing null instead of storing "[]".
    /// </summary>
    private Task ListeYazAsync<T>(string anahtar, List<T> liste, CancellationToken ct) =>
        _depo.YazAsync(anahtar, liste.Count == 0 ? null : JsonSerializer.Serialize(liste, Json), ct);

    /// <summary>Web komutu sonucunu bir sonraki gönderime bekletir; aynı komutun eski sonucu yenisiyle değişir.</summary>
    private async Task WebSonucuBekletAsync(WebKomutSonucuDto sonuc, CancellationToken ct)
    {
        var liste = await ListeOkuAsync<WebKomutSonucuDto>(BekleyenWebSonuclariAnahtari, ct);
        // Removing by Id keeps at most one pending result per command, with the newest one placed
        // last.
        liste.RemoveAll(x => x.Id == sonuc.Id);
        liste.Add(sonuc);
        await ListeYazAsync(BekleyenWebSonuclariAnahtari, liste, ct);
    }

    private async Task OdemeSonucuBekletAsync(GarsonOdemeSonucuDto sonuc, CancellationToken ct)
    {
        var liste = await ListeOkuAsync<GarsonOdemeSonucuDto>(BekleyenOdemeSonuclariAnahtari, ct);
        // As with web results, a repeated payment Id replaces its earlier pending result.
        liste.RemoveAll(x => x.Id == sonuc.Id);
        liste.Add(sonuc);
        await ListeYazAsync(BekleyenOdemeSonuclariAnahtari, liste, ct);
    }

    /// <summary>Bildirimi abonelere yayar; null yok sayılır, abone hatası eşitlemeyi kesmez.</summary>
    private void Yayinla(GarsonBildirimi? bildirim)
    {
        if (bildirim is null) return;
        try { GarsonBildirimi?.Invoke(this, bildirim); }
        catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex); }
    }

    /// <summary>Belirsiz zaman UTC sayılır; yerel zaman UTC'ye çevrilir.</summary>
    private static DateTime Utc(DateTime t) =>
        t.Kind != DateTimeKind.Unspecified ? t.ToUniversalTime() : DateTime.SpecifyKind(t, DateTimeKind.Utc);

    /// <summary>Bulutun birim kodunu yerel birim adına çevirir.</summary>
    private static string BirimAdi(string? kod) => kod?.Trim().ToUpperInvariant() switch
    {
        "KG" or "KILOGRAM" => "Kilogram",
        "LT" or "L" or "LITRE" => "Litre",
        _ => "Adet",
    };

    /// <summary>
    /// Reverse of BirimAdi for the two named units; any other unit name, or a null unit, becomes
    /// AD.
    /// </summary>
    private static string BirimKodu(Birim? b) => b?.Ad switch { "Kilogram" => "KG", "Litre" => "LT", _ => "AD" };

    /// <summary>Son uygulanan favori ekranının zamanı.</summary>
    private async Task<(string Anahtar, DateTime Deger)> FavoriEkraniDurumuAsync(CancellationToken ct) =>
        (FavoriEkraniAnahtari, DateTime.TryParse(await _depo.OkuAsync(FavoriEkraniAnahtari, ct), CultureInfo.InvariantCulture,
            DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var d) ? d : DateTime.MinValue);

    /// <summary>
    /// Buluttan gelen favori ekranını, son uygulanandan yeniyse uygular; eskiyse null döner.
    /// </summary>
    private static async Task<(string, DateTime, bool)?> FavoriEkraniAlAsync(PosDbContext db, FavoriEkraniDto g,
        (string Anahtar, DateTime Deger) durum, string kaynak, CancellationToken ct)
    {
        // Only a strictly newer time is applied. For example, stored 10:00 and incoming 10:00
        // gives null.
        var zaman = Utc(g.GuncellemeZamaniUtc);
        if (zaman <= durum.Deger) return null;
        await FavoriEkraniServisi.SenkronUygulaAsync(db, g, kaynak, ct);
        // Returns the key and new time for the caller to save with FavoriEkraniDurumuYazAsync;
        // this method does not write the store itself.
        return (durum.Anahtar, zaman, true);
    }

    /// <summary>
    /// Writes in round-trip O format, which FavoriEkraniDurumuAsync parses back as UTC.
    /// </summary>
    private Task FavoriEkraniDurumuYazAsync(string anahtar, DateTime deger, CancellationToken ct) =>
        _depo.YazAsync(anahtar, deger.ToString("O", CultureInfo.InvariantCulture), ct);

    /// <summary>
    /// Garsonun masada aldığı ödemeyi açık adisyona işler; adisyon kapanabiliyorsa hesabı da
    /// kapatır. Masa ya da adisyon bulunamazsa başarısız sonuç döner.
    /// </summary>
    private static async Task<(GarsonOdemeSonucuDto?, GarsonBildirimi?)> GarsonOdemesiUygulaAsync(
        PosDbContext db, GarsonOdemesiDto o, TimeProvider zaman, CancellationToken ct)
    {
        var simdi = zaman.GetUtcNow().UtcDateTime;
        var servis = new MasaSatisServisi(db, zaman);
        var masa = await servis.MasaBulAsync(o.MasaNo, ct);
        var adisyon = masa is null ? null : await servis.AcikAdisyonGetirAsync(masa.MasaId, ct);
        // The till with the lowest KasaKodu is recorded as the payment's till. When no till exists
        // this is Guid.Empty, and the payment is refused below.
        var kasaId = await db.Kasalar.AsNoTracking().OrderBy(k => k.KasaKodu).Select(k => k.Id).FirstOrDefaultAsync(ct);
        var personelId = await GarsonIslemPersoneliAsync(db, ct);
        // Only these four type names are accepted; any other value leaves tur null and the payment
        // is refused.
        OdemeTuru? tur = o.Tur switch
        {
            "Nakit" => OdemeTuru.Nakit, "Kart" => OdemeTuru.Kart, "YemekKarti" => OdemeTuru.YemekKarti,
            "Havale" => OdemeTuru.Havale, _ => null,
        };
        // When the waiter names a bill that is not the table's currently open one, the payment is
        // refused instead of landing on a different bill.
        if (masa is null || adisyon is null || (o.AdisyonId is { } aid && aid != adisyon.AdisyonId)
            || kasaId == Guid.Empty || personelId == Guid.Empty || tur is null)
            return (new GarsonOdemeSonucuDto(o.Id, false, $"Masa {o.MasaNo} için ödeme kasada işlenemedi.", simdi), null);
        try
        {
            var sonuc = await servis.OdemeAlAsync(new AdisyonOdemeIstegi
            {
                IstekId = o.Id, AdisyonId = adisyon.AdisyonId, KasaId = kasaId, PersonelId = personelId,
                Tur = tur.Value, Tutar = o.Tutar, Aciklama = Kirp("Garson " + o.GarsonAdi, DenetimSayfasi)
            }, ct);
            var kapandi = false;
            // Closing is tried only when the service says the bill can close. A close failure of
            // the two caught kinds keeps the payment recorded with kapandi false.
            if (sonuc.KapanabilirMi)
            {
                try
                {
                    await servis.HesapKapatAsync(new HesapKapatIstegi { AdisyonId = adisyon.AdisyonId, KasaId = kasaId, PersonelId = personelId }, ct);
                    kapandi = true;
                }
                catch (Exception ex) when (ex is MasaIslemException or SatisIslemException) { }
            }
            // The result is queued for the cloud, and the notification is sent to subscribers.
            // Tutar comes from the service's OdenenTutar rather than the requested o.Tutar.
            return (new GarsonOdemeSonucuDto(o.Id, true, kapandi ? "Ödeme alındı; hesap kapandı." : "Ödeme alındı.", simdi) { AdisyonKapandi = kapandi },
                new GarsonBildirimi(GarsonBildirimTuru.Odeme, o.GarsonAdi, masa.No, masa.Ad, masa.Bolum, null, [], Utc(o.ZamanUtc))
                { Tutar = sonuc.OdenenTutar, OdemeTuru = tur.Value.ToString(), AdisyonKapandi = kapandi });
        }
        catch (MasaIslemException ex)
        {
            // Only MasaIslemException from the payment call becomes a failed result; other
            // exceptions propagate to the turn.
            return (new GarsonOdemeSonucuDto(o.Id, false, ex.Message, simdi), null);
        }
    }

    /// <summary>
    /// A sale is marked as a return when SatisTuru.Iade is set. Lines are ordered by SiraNo, and a
    /// missing till or staff member gives an empty string.
    /// </summary>
    private static SatisFisiDto FisDto(Satis s) => new(s.Id, s.FisNo, s.Kasa?.KasaKodu ?? string.Empty,
        s.Tur == SatisTuru.Iade ? FisTuru.Iade : FisTuru.Satis, Utc(s.Tarih), s.Personel?.AdSoyad ?? string.Empty,
        s.MusteriId, s.IadeKaynakSatisId, s.AraToplam, s.IndirimToplam, s.KdvToplam, s.GenelToplam,
        s.Satirlar.OrderBy(r => r.SiraNo).Select(r => new SatisSatiriDto(r.UrunId, r.UrunAdi, r.Miktar, r.BirimFiyat,
            r.SatirIndirimi, r.SatirToplami, r.KdvOrani, r.KdvTutari)
        {
            Ozellikler = SatirOzellikleri.Oku(r.OzelliklerJson).Select(o => new SatirOzellikDto(o.GrupAdi, o.Ad, o.EkFiyat)).ToList()
        }).ToList(),
        s.Odemeler.Select(o => new OdemeDto(o.Tur.ToString(), o.Tutar)).ToList())
    { CagriNo = s.CagriNo };

    /// <summary>
    /// Deleted barcodes and options are left out. Images, recipes and option groups are looked up
    /// by product id and stay null when absent, and a missing VAT rate sends 0.
    /// </summary>
    private static UrunDto UrunDto(Urun u, Dictionary<Guid, string> gorseller,
        Dictionary<Guid, IReadOnlyList<ReceteKalemiDto>> receteler, Dictionary<Guid, IReadOnlyList<OzellikGrubuDto>> gruplar) =>
        new(u.Id, u.Ad, u.KisaAd, BirimKodu(u.Birim), u.KdvOrani?.Oran ?? 0, u.SatisFiyati, u.AlisFiyati, u.KritikStok,
            u.MevcutStok, u.Aktif, u.TeraziUrunKodu,
            u.Barkodlar.Where(b => !b.Silindi).Select(b => new BarkodDto(b.Barkod, b.Carpan, b.OzelFiyat)).ToList(),
            Utc(u.GuncellemeZamani))
        {
            KategoriAdi = u.Kategori?.Ad,
            Kategori = u.Kategori is { } k ? new KategoriDto(k.Ad, k.Renk ?? string.Empty, k.Ikon ?? string.Empty, k.SiraNo, k.HizliSatistaGoster) : null,
            KafeModundaGoster = u.KafeModundaGoster,
            KafeKategoriAdi = u.KafeKategori?.Ad,
            KafeKartRengi = u.KafeKartRengi,
            KafeSiraNo = u.KafeSiraNo,
            QrMenudeGoster = u.QrMenudeGoster,
            QrAciklama = u.QrAciklama,
            AlerjenEtiketleri = u.AlerjenEtiketleri,
            TukendiMi = u.TukendiMi,
            GorselBase64 = gorseller.GetValueOrDefault(u.Id),
            OzellikAktifMi = u.OzellikAktifMi,
            OzellikZorunluMu = u.OzellikZorunluMu,
            Ozellikler = u.Ozellikler.Where(o => !o.Silindi).Select(o => new UrunOzellikDto(o.Id, o.GrupAdi, o.Ad, o.EkFiyat, o.SiraNo, o.Aktif)
            { PorsiyonKatsayisi = o.PorsiyonKatsayisi, Malzemesiz = o.Malzemesiz }).ToList(),
            HazirlanmaBolumu = u.HazirlanmaBolumu,
            Alerjenler = u.AlerjenBayraklari,
            DiyetEtiketleri = u.DiyetBayraklari,
            Icindekiler = u.Icindekiler,
            Kalori = u.Kalori,
            Recete = receteler.GetValueOrDefault(u.Id),
            OzellikGruplari = gruplar.GetValueOrDefault(u.Id),
        };

    private static MusteriDto MusteriDto(Musteri m) => new(m.Id, m.Ad, m.Telefon, m.VknTckn, m.Adres,
        m.VeresiyeLimiti, m.Bakiye, m.Aktif, Utc(m.GuncellemeZamani));

    private static VardiyaDto VardiyaDto(Vardiya v, Dictionary<Guid, VardiyaOzeti> ozetler)
    {
        // A shift with no summary entry reports zero sales, returns and receipts.
        var o = ozetler.GetValueOrDefault(v.Id) ?? new VardiyaOzeti(0, 0, 0);
        return new(v.Id, v.Kasa?.KasaKodu ?? string.Empty, Utc(v.AcilisZamani), v.KapanisZamani is { } k ? Utc(k) : null,
            v.AcilisNakdi, v.BeklenenNakit, v.SayilanNakit, v.Fark, o.Satis, o.Iade, o.Fis);
    }
}
