/*
 * Serves stock data and records manual stock changes against the POS database context. The ledger
 * query and the critical-stock panel only read, with tracking off, and the panel derives a daily
 * sales average from sale and sale-return movements to size an order suggestion through the pure
 * SiparisOnerisi. StokDuzeltAsync validates the request and passes AtomikIslem.CalistirAsync a
 * lookup delegate (MevcutAsync) and a write delegate (DuzeltAsync), both keyed on the request id.
 * DuzeltAsync stores the movement under that id, which is what lets MevcutAsync find it on a
 * repeated request.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Stok;

/// <summary>
/// Stok işlemleri: hareket defteri (sayfalı), kritik stok pano verisi (sipariş önerisiyle)
/// ve elle fire / stok düzeltme hareketi.
/// </summary>
public sealed class StokServisi
{
    private readonly PosDbContext _db;
    /// <summary>
    /// Injected so tests can fix "now"; defaults to the system clock.
    /// </summary>
    private readonly TimeProvider _zaman;

    /// <summary>
    /// Days of sales history averaged by the critical-stock panel.
    /// </summary>
    public const int OneriPencereGunu = 14;
    /// <summary>
    /// Days of average sales the order suggestion should cover.
    /// </summary>
    public const int OneriKarsilamaGunu = 7;

    public StokServisi(PosDbContext db, TimeProvider? zaman = null)
    {
        _db = db ?? throw new ArgumentNullException(nameof(db));
        _zaman = zaman ?? TimeProvider.System;
    }

    /// <summary>Hareket defteri — ürün/tarih aralığı/tür süzgeçleri, en yeni üstte, tahta ≤ 5.000.</summary>
    public async Task<IReadOnlyList<StokHareketSatiri>> HareketleriGetirAsync(
        StokHareketSorgusu sorgu, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(sorgu);
        // Limits the page to 1 to 5000 rows, so zero or negative requests still return at least
        // one row.
        var azami = Math.Clamp(sorgu.AzamiKayit, 1, 5000);
        IQueryable<StokHareketi> q = _db.StokHareketleri
            .AsNoTracking()
            .IgnoreQueryFilters()
            .Where(h => !h.Silindi);
        if (sorgu.UrunId is { } urunId)
            q = q.Where(h => h.UrunId == urunId);
        if (sorgu.Baslangic is { } bas)
            q = q.Where(h => h.Tarih >= bas);
        // The end bound is exclusive and the start is inclusive, so adjacent ranges do not
        // double-count a movement.
        if (sorgu.Bitis is { } bit)
            q = q.Where(h => h.Tarih < bit);
        if (sorgu.Tur is { } tur)
            q = q.Where(h => h.Tur == tur);
        // Id breaks ties between movements with the same timestamp, keeping the order stable
        // across calls.
        return await q.OrderByDescending(h => h.Tarih).ThenByDescending(h => h.Id).Take(azami)
            .Select(h => new StokHareketSatiri(h.Id, h.Tarih, h.UrunId, h.Urun.Ad, h.Urun.Birim.KisaAd,
                h.Urun.Birim.OndalikliMi, h.Tur, h.Miktar, h.BirimMaliyet,
                h.Personel != null ? h.Personel.AdSoyad : null, h.Aciklama)
            {
                KaynakBelgeTuru = h.KaynakBelgeTuru,
                KaynakBelgeId = h.KaynakBelgeId,
            })
            .ToListAsync(ct);
    }

    /// <summary>Eşik (MevcutStok ≤ KritikStok) altındaki aktif ürünler; son <see cref="OneriPencereGunu"/>
    /// günün net satışından günlük ortalama ve sipariş önerisi hesaplanır. Sıralama: en büyük eksik
    /// üstte, sonra ürün adı (ordinal).
    /// </summary>
    public async Task<IReadOnlyList<KritikStokSatiri>> KritikStoklariGetirAsync(CancellationToken ct = default)
    {
        // Only active products at or below their threshold are loaded; the average and suggestion
        // fields are filled in later.
        var kritik = await _db.Urunler.AsNoTracking()
            .Where(u => u.Aktif && u.MevcutStok <= u.KritikStok)
            .Select(u => new KritikStokSatiri(u.Id, u.Ad, u.Birim.KisaAd, u.Birim.OndalikliMi,
                u.MevcutStok, u.KritikStok))
            .ToListAsync(ct);
        var idler = kritik.Select(k => k.UrunId).ToList();
        // The sales window is measured on OlusturmaZamani, not on the Tarih used by the ledger.
        var baslangic = _zaman.GetUtcNow().UtcDateTime.AddDays(-OneriPencereGunu);
        // An empty id list skips the database round trip. Sale quantities are summed and negated,
        // so sale movements must carry negative amounts; returns offset them, and a net result
        // below zero is clamped to 0.
        var satislar = idler.Count == 0
            ? new Dictionary<Guid, long>()
            : (await _db.StokHareketleri.AsNoTracking()
                .Where(h => idler.Contains(h.UrunId) && h.OlusturmaZamani >= baslangic
                    && (h.Tur == StokHareketTuru.Satis || h.Tur == StokHareketTuru.SatisIade))
                .Select(h => new { h.UrunId, h.Miktar })
                .ToListAsync(ct))
            .GroupBy(x => x.UrunId)
            .ToDictionary(g => g.Key, g => Math.Max(0L, -g.Sum(x => x.Miktar)));
        return kritik
            .Select(k =>
            {
                // Integer division truncates: 20000 sold over 14 days gives 1428 per day.
                var gunluk = satislar.GetValueOrDefault(k.UrunId) / OneriPencereGunu;
                return k with { GunlukOrtalamaSatis = gunluk, OnerilenSiparis = SiparisOnerisi(k, gunluk) };
            })
            .OrderByDescending(k => k.Eksik).ThenBy(k => k.UrunAdi, StringComparer.Ordinal)
            .ToList();
    }

    /// <summary>
    /// Sipariş önerisi: eksik ile (eşiğe kadar açık + 7 gün satış) arasındaki büyük değer, en az bir
    /// birim; ondalıklı olmayan üründe tam adede yukarı yuvarlanır. Saf fonksiyon — test yüzü.
    /// </summary>
    public static long SiparisOnerisi(KritikStokSatiri k, long gunlukOrtalama)
    {
        // Covers OneriKarsilamaGunu days of sales plus the gap up to the threshold. Example: daily
        // 1428, threshold 5000, stock 2000 gives 9996 + 3000 = 12996, unless Eksik is larger.
        var aciklik = Math.Max(k.Eksik, gunlukOrtalama * OneriKarsilamaGunu + k.KritikStok - k.MevcutStok);
        // Enforces a minimum of 1 for decimal units and 1000 for whole-count units.
        aciklik = Math.Max(aciklik, k.OndalikliMi ? 1L : 1000L);
        // Whole-count units round up to the next multiple of 1000: 12996 becomes 13000.
        return k.OndalikliMi
            ? aciklik
            : (aciklik + 1000L - 1) / 1000L * 1000L;
    }

    /// <summary>Fire (kayıp/hasar) ve stok düzeltme — elle hareket: tek atomik işlem
    /// (stok hareketi + ürün stoğu + denetim). İdempotens: aynı <see cref="StokDuzeltmeIstegi.IstekId"/>
    /// ikinci kez gönderilirse yeni hareket YAZILMAZ, mevcut hareket güncel stokla döner.
    /// Yetki: <see cref="Yetki.StokYonetimi"/> ya da yönetici onayı. Kural: tür Fire ya da Duzeltme,
    /// miktar sıfır değil (fire pozitif), hedef stok yalnızca düzeltmede ve negatif olamaz,
    /// açıklama gerekçe olarak zorunlu (en fazla 500 karakter).
    /// </summary>
    public Task<StokDuzeltmeSonucu> StokDuzeltAsync(
        StokDuzeltmeIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        if (istek.IstekId == Guid.Empty || istek.UrunId == Guid.Empty)
            throw Hata(StokHataKodu.GecersizIstek, "İstek kimliği ve ürün belirtilmelidir.");
        if (istek.Tur is not (StokHareketTuru.Fire or StokHareketTuru.Duzeltme))
            throw Hata(StokHataKodu.TurGecersiz, "Elle yalnızca fire ya da düzeltme hareketi girilebilir.");
        // A target stock replaces the quantity, and Miktar is then not checked at all.
        if (istek.HedefStok is { } hedef)
        {
            if (istek.Tur != StokHareketTuru.Duzeltme)
                throw Hata(StokHataKodu.TurGecersiz,
                    "Stok yalnızca düzeltme hareketiyle bir değere ayarlanabilir.");
            if (hedef < 0)
                throw Hata(StokHataKodu.MiktarGecersiz, "Hedef stok negatif olamaz.");
        }
        else
        {
            // Fire must be positive because the sign is applied later; a correction may be either
            // sign but not zero.
            if (istek.Tur == StokHareketTuru.Fire && istek.Miktar <= 0)
                throw Hata(StokHataKodu.MiktarGecersiz, "Fire miktarı sıfırdan büyük olmalıdır.");
            if (istek.Miktar == 0)
                throw Hata(StokHataKodu.MiktarGecersiz, "Düzeltme miktarı sıfır olamaz.");
        }
        // Length is measured after trimming, and the trimmed text is what gets stored.
        if (string.IsNullOrWhiteSpace(istek.Aciklama) || istek.Aciklama.Trim().Length > 500)
            throw Hata(StokHataKodu.GecersizIstek, "Düzeltme gerekçesi zorunludur (en fazla 500 karakter).");

        // The lookup runs with the request id so a repeated request can be answered without
        // writing a second movement.
        return AtomikIslem.CalistirAsync(
            _db,
            c => MevcutAsync(istek, c),
            c => DuzeltAsync(istek, c),
            ct);
    }

    /// <summary>Yetkiyi doğrular, hareketi ve denetim kaydını yazar, ürün stoğunu günceller.</summary>
    private async Task<StokDuzeltmeSonucu> DuzeltAsync(StokDuzeltmeIstegi istek, CancellationToken ct)
    {
        // One timestamp is shared by the movement date and the product's update time.
        var simdi = _zaman.GetUtcNow().UtcDateTime;
        // Failures are turned into StokIslemException through the callback: the flag picks
        // YetkiYok or PersonelGecersiz.
        var (personel, onaylayanId) = await PersonelYetkileri.DogrulaAsync(
            _db, istek.PersonelId, istek.OnaylayanPersonelId, Yetki.StokYonetimi,
            "Stok yönetimi yetkiniz yok. Yönetici onayı gerekli.",
            (yetki, mesaj) => Hata(yetki ? StokHataKodu.YetkiYok : StokHataKodu.PersonelGecersiz, mesaj),
            ct);

        var urun = await _db.Urunler.AsNoTracking().Include(u => u.Birim)
                       .FirstOrDefaultAsync(u => u.Id == istek.UrunId, ct)
                   ?? throw Hata(StokHataKodu.UrunBulunamadi, "Ürün bulunamadı.");
        // Stored as a signed delta: target 3000 against stock 5000 gives -2000, and a fire of 500
        // becomes -500.
        var miktar = istek.HedefStok is { } hedef
            ? hedef - urun.MevcutStok
            : istek.Tur == StokHareketTuru.Fire ? -istek.Miktar : istek.Miktar;
        // Checks the requested value, not the delta, so a whole-count product needs a target or
        // quantity that is a multiple of 1000.
        if (!urun.Birim.OndalikliMi && (istek.HedefStok ?? istek.Miktar) % 1000L != 0)
            throw Hata(StokHataKodu.MiktarGecersiz, $"'{urun.Ad}' yalnızca tam sayı miktarla düzeltilebilir.");
        // Rejects a target equal to current stock, which would otherwise write an empty movement.
        if (miktar == 0)
            throw Hata(StokHataKodu.MiktarGecersiz, $"'{urun.Ad}' stoğu zaten bu değerde.");

        var aciklama = istek.Aciklama.Trim();
        // Using the request id as the movement Id is what makes the idempotency lookup work. Fire
        // is costed at average cost when positive, else at purchase price; Sebep defaults to
        // "Diğer" and is capped at 60 characters.
        _db.StokHareketleri.Add(new StokHareketi
        {
            Id = istek.IstekId,
            UrunId = urun.Id,
            Tur = istek.Tur,
            Miktar = miktar,
            BirimMaliyet = istek.Tur == StokHareketTuru.Fire && urun.OrtalamaMaliyet > 0
                ? urun.OrtalamaMaliyet : urun.AlisFiyati,
            Sebep = istek.Tur == StokHareketTuru.Fire
                ? string.IsNullOrWhiteSpace(istek.Sebep) ? "Diğer" : istek.Sebep.Trim()[..Math.Min(60, istek.Sebep.Trim().Length)] : null,
            KaynakBelgeTuru = KaynakBelgeTuru.Manuel,
            KaynakBelgeId = istek.IstekId,
            PersonelId = personel.Id,
            Tarih = simdi,
            Aciklama = aciklama,
        });
        // Old and new values come from the snapshot read above, not from the row after the update.
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.StokDuzeltme,
            PersonelId = personel.Id,
            OnaylayanPersonelId = onaylayanId,
            VarlikTuru = nameof(StokHareketi),
            VarlikId = istek.IstekId,
            EskiDeger = urun.MevcutStok.ToString(),
            YeniDeger = (urun.MevcutStok + miktar).ToString(),
            Aciklama = $"{(istek.Tur == StokHareketTuru.Fire ? "Fire" : "Stok düzeltme")}: {urun.Ad} · {aciklama}",
        });
        // Movement and audit row are saved first; the stock change below goes straight to the
        // database outside the change tracker.
        await _db.SaveChangesAsync(ct);

        // Ürün stoğu atomik UPDATE ile güncellenir, nihai değer ardından okunur.
        if (await _db.Urunler.Where(u => u.Id == urun.Id).ExecuteUpdateAsync(x => x
                .SetProperty(u => u.MevcutStok, u => u.MevcutStok + miktar)
                .SetProperty(u => u.Surum, u => u.Surum + 1)
                .SetProperty(u => u.GuncellemeZamani, simdi), ct) != 1)
            throw Hata(StokHataKodu.UrunBulunamadi, "Stok güncellenirken ürün bulunamadı.");
        // Re-reads stock after the increment, so the result reflects any change applied in between
        // rather than the snapshot plus delta.
        var mevcutStok = await _db.Urunler.AsNoTracking().Where(u => u.Id == urun.Id)
            .Select(u => u.MevcutStok).FirstAsync(ct);
        // False marks a freshly written movement, as opposed to a replay.
        return new StokDuzeltmeSonucu(istek.IstekId, urun.Id, miktar, mevcutStok, false);
    }

    /// <summary>Aynı işlem kimliği zaten varsa sonucu yeniden kurar, parametreler uyuşmuyorsa reddeder.</summary>
    private async Task<StokDuzeltmeSonucu?> MevcutAsync(StokDuzeltmeIstegi istek, CancellationToken ct)
    {
        // Filters are ignored so an id already used by a soft-deleted movement is still caught.
        var mevcut = await _db.StokHareketleri.AsNoTracking().IgnoreQueryFilters()
            .Where(x => x.Id == istek.IstekId)
            .Select(h => new { h.Id, h.UrunId, h.Tur, h.Miktar, h.Urun.MevcutStok })
            .FirstOrDefaultAsync(ct);
        // Null tells the caller no earlier movement exists and the write should proceed.
        if (mevcut is null) return null;
        // Only product and type are compared; a differing quantity or target is not rejected.
        if (mevcut.UrunId != istek.UrunId || mevcut.Tur != istek.Tur)
            throw Hata(StokHataKodu.GecersizIstek, "Bu istek kimliği farklı bir stok hareketinde kullanılmış.");
        // The replay returns the stored delta with the product's current stock, and true marks it
        // as a replay.
        return new StokDuzeltmeSonucu(mevcut.Id, mevcut.UrunId, mevcut.Miktar, mevcut.MevcutStok, true);
    }

    /// <summary>
    /// Builds the exception without throwing, so it can be thrown inline or handed to DogrulaAsync
    /// as a factory.
    /// </summary>
    private static StokIslemException Hata(StokHataKodu kod, string mesaj)
        => new(kod, mesaj);
}
