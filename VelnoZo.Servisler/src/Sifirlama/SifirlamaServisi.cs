/*
 * Wipes a chosen part of the local till data (money movements, sales and adisyon history, or stock
 * and product catalog) and takes a backup first. SifirlaAsync checks the manager's code and PIN,
 * requires the same person as the open session and the AyarYonetimi permission, then takes a
 * backup and runs one of the three private helpers inside a single transaction.
 * UzaktanSifirlaAsync skips the user checks and runs all three helpers, using its audit row as a
 * latch against repeated delivery. Each helper sends bulk ExecuteDelete/ExecuteUpdate commands and
 * writes per-table counts into a shared dictionary, which becomes the audit text and the returned
 * result. Because those bulk commands bypass the change tracker, both entry points clear the
 * tracker before the work, after a failure, and after success.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Oturum;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace VelnoZo.Servisler.Sifirlama;

/// <summary>
/// Kasa verisini güvenli biçimde sıfırlar; seçilen kapsamın dışındaki veriler silinmez.
///
/// İlkeler:
/// - Yıkıcı işlem: önce otomatik yedek alınır, ancak yedek başarıyla alınınca silinir.
/// - Tek transaction: hiçbir kapsam "yarıda kalmaz".
/// - Kaç kayda dokunulduğu Islem=SifirlamaYapildi olarak denetim kaydında kalır.
/// - Sıfırlama yetkisi yöneticiye aittir ve yönetici yalnız kendi kodu + kendi PIN'iyle
///   kendini doğrular; başkasının PIN'i üzerinden erişim açılmaz.
/// </summary>
public sealed class SifirlamaServisi
{
    /// <summary>
    /// Shared by both entry points and all three helpers; the helpers' bulk commands and the audit
    /// row's SaveChangesAsync run on this context inside the same transaction.
    /// </summary>
    private readonly PosDbContext _db;
    /// <summary>
    /// Used only to build the KimlikDogrulamaServisi in SifirlaAsync.
    /// </summary>
    private readonly GirisKilitTakibi _kilit;
    /// <summary>
    /// Its YedekAlAsync result is treated as a file path (Path.GetFileName is applied to it); a
    /// thrown error or a null/whitespace result both stop the reset before anything is deleted.
    /// </summary>
    private readonly IYerelYedekleyici _yedekleyici;

    /// <summary>
    /// Null dependencies fail here at construction rather than on the first reset.
    /// </summary>
    public SifirlamaServisi(PosDbContext db, GirisKilitTakibi kilit, IYerelYedekleyici yedekleyici)
    {
        _db = db ?? throw new ArgumentNullException(nameof(db));
        _kilit = kilit ?? throw new ArgumentNullException(nameof(kilit));
        _yedekleyici = yedekleyici ?? throw new ArgumentNullException(nameof(yedekleyici));
    }

    /// <summary>Onay penceresinde gösterilen açık uyarı metni (UI ile backend aynı kaynaktan
    /// okuyabilir).</summary>
    public static string Uyari(SifirlamaKapsami k) => k switch
    {
        SifirlamaKapsami.ParasalIslemler => "Kasa giriş / çıkış hareketleri, işletme giderleri, müşteri cari hareketleri (tüm müşteri bakiyeleri 0 olur) ve tedarikçi borç / ödeme hareketleri KALICI olarak silinir. Satış fişleri, ürünler ve stok korunur.",

        SifirlamaKapsami.SatisGecmisi => "Tüm satış ve iade fişleri (satırları ve ödemeleriyle), tüm masa adisyonları (açık masalar dahil), bekleyen fişler ve sepet taslakları KALICI olarak silinir. Raporlar ve Z raporları boşalır. Ürünler, stok miktarları ve cari bakiyeler korunur.",

        SifirlamaKapsami.StokVeUrun => "Tüm stok hareketleri, mal kabul belgeleri ve sayımlar KALICI olarak silinir; tüm ürünler (barkod, özellik, görsel dahil) silinir ve stoklar 0 olur. Kategoriler, satış geçmişi, personel ve ayarlar korunur.",

        _ => string.Empty,
    };

    /// <summary>
    /// Short title for a scope; SifirlaAsync also puts it at the start of the audit row's Aciklama,
    /// and undefined values fall back to the enum's own name.
    /// </summary>
    public static string Ad(SifirlamaKapsami k) => k switch
    {
        SifirlamaKapsami.ParasalIslemler => "Parasal işlemleri sıfırla",

        SifirlamaKapsami.SatisGecmisi => "Satış / adisyon geçmişini sıfırla",

        SifirlamaKapsami.StokVeUrun => "Stok / ürün sıfırla",

        _ => k.ToString(),
    };

    /// <summary>Yöneticiyi doğrular, otomatik yedek alır ve seçilen kapsamı tek transaction'da
    /// temizler.</summary>
    /// <returns>Yedek yolu ve tablo-tablo silinen satır sayıları.</returns>
    /// <exception cref="SifirlamaIslemException">Doğrulama/yetki/yedek/işlem hataları.</exception>
    public async Task<SifirlamaSonucu> SifirlaAsync(
        SifirlamaIstegi istek,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);

        // Runs before the backup. An undefined value such as (SifirlamaKapsami)99 would match no
        // case in the switch below, so the reset would delete nothing yet still write an audit
        // row.
        if (!Enum.IsDefined(istek.Kapsam))
        {
            throw new ArgumentOutOfRangeException(nameof(istek));
        }

        // 1. Kimlik + yetki doğrulaması. Yan etkisiz saf akış: yanlış kod/PIN, pasif kullanıcı,
        //    izinsiz ve kilitli durumda YEDEK ALINMAZ, hiçbir şey silinmez.
        var dogrulayici = new KimlikDogrulamaServisi(_db, _kilit);

        // Receives the required permission and the register id; only Basarili, Durum, Hata and
        // Kullanici of the result are read below.
        GirisSonucu onay = await dogrulayici.YoneticiOnayiDogrulaAsync(
            istek.KullaniciKodu,
            istek.Pin,
            Yetki.AyarYonetimi,
            istek.KasaId,
            ct);

        if (!onay.Basarili)
        {
            // Yetki eksikliği "yönetici değil", diğer hatalar "kimlik hatalı" olarak ayrılır.
            throw onay.Durum == GirisDurumu.YetkiYok
                ? new SifirlamaIslemException(
                    SifirlamaHataKodu.YoneticiDegil,
                    "Sıfırlama yalnızca yönetici hesabıyla yapılabilir.")
                : new SifirlamaIslemException(
                    SifirlamaHataKodu.KimlikHatali,
                    onay.Hata ?? "Kullanıcı kodu ya da PIN hatalı.");
        }

        // The null-forgiving operator relies on a successful result always carrying a user.
        GirisBilgisi kullanici = onay.Kullanici!;

        // Yöneticinin KENDİ kodu + KENDİ PIN'i zorunlu: başka kullanıcı eylemi devralınamaz.
        if (kullanici.PersonelId != istek.OturumPersonelId)
        {
            throw new SifirlamaIslemException(
                SifirlamaHataKodu.BaskaKullanici,
                "Oturumu açık olan yöneticinin kendi kodunu ve PIN'ini girin.");
        }

        // Checks the permission again on the returned user's own list, so a successful result for
        // a user without AyarYonetimi still stops here.
        if (!kullanici.Yetkiler.Contains(Yetki.AyarYonetimi))
        {
            throw new SifirlamaIslemException(
                SifirlamaHataKodu.YoneticiDegil,
                "Sıfırlama yalnızca yönetici (personel + ayar yönetimi) hesabıyla yapılabilir.");
        }

        // 2. Yıkıcı işlemden ÖNCE yedek. Yedek alınamazsa sessizce atlanmaz, işlem durdurulur.
        string yedek;

        try
        {
            // The label carries the scope name, e.g. "sifirlama-StokVeUrun". The catch below wraps
            // every failure except cancellation, so a cancelled call surfaces as
            // OperationCanceledException rather than YedekAlinamadi.
            yedek = await _yedekleyici.YedekAlAsync($"sifirlama-{istek.Kapsam}", ct);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            throw new SifirlamaIslemException(
                SifirlamaHataKodu.YedekAlinamadi,
                "Otomatik yedek alınamadı, hiçbir şey silinmedi: " + ex.Message,
                ex);
        }

        // The backup can report failure without throwing, by returning an empty or whitespace
        // path.
        if (string.IsNullOrWhiteSpace(yedek))
        {
            throw new SifirlamaIslemException(
                SifirlamaHataKodu.YedekAlinamadi,
                "Otomatik yedek alınamadı (ör. şube sunucusu kullanılıyor); hiçbir şey silinmedi.");
        }

        // Doğrulama sırasında izlenen varlıkları bırak; EF hafızası delete'lerle senkron kalır.
        _db.ChangeTracker.Clear();

        // Keys are the Turkish table labels written by the helpers; the same instance is returned
        // in the result.
        var silinenler = new Dictionary<string, int>(StringComparer.Ordinal);

        // Silme + denetim kaydı TEK transaction'da; ExecuteUpdate/Delete doğrudan komut gönderir.
        IExecutionStrategy yurutucu = _db.Database.CreateExecutionStrategy();

        try
        {
            // A retrying execution strategy may run this lambda more than once, so the transaction
            // is opened inside it and the counts are reset at its start.
            await yurutucu.ExecuteAsync(async () =>
            {
                // Drops counts left over from an attempt that failed and is being retried.
                silinenler.Clear();

                // If anything throws before CommitAsync, disposing the uncommitted transaction
                // rolls back every bulk command already sent.
                await using IDbContextTransaction tx =
                    await _db.Database.BeginTransactionAsync(ct);

                // There is no default case; Kapsam was already checked against the enum's defined
                // values.
                switch (istek.Kapsam)
                {
                    case SifirlamaKapsami.ParasalIslemler:
                        await ParasalAsync(silinenler, ct);
                        break;

                    case SifirlamaKapsami.SatisGecmisi:
                        await SatisAsync(silinenler, ct);
                        break;

                    case SifirlamaKapsami.StokVeUrun:
                        await StokVeUrunAsync(silinenler, ct);
                        break;
                }

                // EskiDeger lists only tables with rows removed, e.g. "Kasa hareketleri: 12, Cari
                // hareketler: 3", while Aciklama shows the sum of all counts (15 here). The
                // customer balance update in ParasalAsync has no entry, so it appears in neither.
                _db.DenetimKayitlari.Add(new DenetimKaydi
                {
                    Islem = DenetimIslemi.VeriSifirlama,
                    PersonelId = kullanici.PersonelId,
                    KasaId = istek.KasaId,
                    VarlikTuru = "Sifirlama",
                    EskiDeger = string.Join(", ",
                        silinenler.Where(x => x.Value > 0).Select(x => $"{x.Key}: {x.Value}")),
                    YeniDeger = yedek,
                    Aciklama = $"{Ad(istek.Kapsam)} · {silinenler.Values.Sum()} kayıt silindi · yedek: {Path.GetFileName(yedek)}",
                });

                // Writes the tracked audit row; the bulk commands were already sent, so
                // SaveChangesAsync adds only this insert to the open transaction.
                await _db.SaveChangesAsync(ct);
                // Only here do the deletions and the audit row become visible together.
                await tx.CommitAsync(ct);
            });
        }
        catch (Exception ex) when (
            ex is DbUpdateException
                or InvalidOperationException
                or System.Data.Common.DbException)
        {
            // Removes the audit row that was added but never saved, so a later SaveChanges on this
            // context cannot insert it on its own. Only database and InvalidOperation errors are
            // wrapped; any other exception, including cancellation, passes through unchanged.
            _db.ChangeTracker.Clear();

            throw new SifirlamaIslemException(
                SifirlamaHataKodu.SilmeBasarisiz,
                "Sıfırlama yapılamadı, hiçbir şey silinmedi (yedek: " + yedek + "): " + ex.Message,
                ex);
        }

        // Bulk updates such as the soft deletes were not applied to tracked entities, and the new
        // audit row is tracked; clearing keeps later queries from seeing stale copies.
        _db.ChangeTracker.Clear();

        // Returns the backup path so the caller can show or restore it alongside the per-table
        // counts.
        return new SifirlamaSonucu(istek.Kapsam, yedek, silinenler);
    }

    /// <summary>
    /// Bulutun kurucu-komut yolu: satış, parasal ve stok/ürün kapsamlarının hepsi otomatik
    /// yedekten sonra tek transaction'da temizlenir. Denetim kaydı (VarlikId = komut kimliği)
    /// mandal görevi görür: aynı komut yeniden teslim edilirse silme yinelenmez.
    /// </summary>
    /// <returns>
    /// <c>null</c>: bu komutla silme önceden uygulanmıştı.
    /// <see cref="SifirlamaSonucu"/>: silme bu çağrıda tamamlandı.
    /// Başarısızlık exception → hiçbir şey silinmedi.
    /// </returns>
    public async Task<SifirlamaSonucu?> UzaktanSifirlaAsync(
        Guid komutId,
        string aciklama,
        CancellationToken ct = default)
    {
        // Mandal: bu komut zaten silmeyi tamamlamışsa yinelenmez. Silme + denetim kaydı tek
        // transaction'da kalıcılaştığı için durum yarı-yazılı olamaz.
        if (await _db.DenetimKayitlari.AsNoTracking().AnyAsync(
                d => d.Islem == DenetimIslemi.VeriSifirlama && d.VarlikId == komutId, ct))
        {
            // null signals an already-applied command; no new backup is taken in this case.
            return null;
        }

        // Yerel yedek kapalı/başarısız → hiçbir şey silinmez.
        string yedek;

        try
        {
            // Fixed label for every remote reset; no user or permission check is made in this
            // method.
            yedek = await _yedekleyici.YedekAlAsync("kurucu-sifirlama", ct);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            throw new SifirlamaIslemException(
                SifirlamaHataKodu.YedekAlinamadi,
                "Otomatik yedek alınamadı, hiçbir şey silinmedi: " + ex.Message,
                ex);
        }

        if (string.IsNullOrWhiteSpace(yedek))
        {
            throw new SifirlamaIslemException(
                SifirlamaHataKodu.YedekAlinamadi,
                "Otomatik yedek alınamadı (ör. şube sunucusu kullanılıyor); hiçbir şey silinmedi.");
        }

        // Same tracker, count and retry handling as in SifirlaAsync.
        _db.ChangeTracker.Clear();
        var silinenler = new Dictionary<string, int>(StringComparer.Ordinal);
        IExecutionStrategy yurutucu = _db.Database.CreateExecutionStrategy();

        try
        {
            // On a retry, the lambda reopens the transaction and clears the counts before running
            // the three helpers again.
            await yurutucu.ExecuteAsync(async () =>
            {
                silinenler.Clear();

                await using IDbContextTransaction tx =
                    await _db.Database.BeginTransactionAsync(ct);

                // Üç kapsamın hepsi: satış, parasal, stok/ürün.
                await SatisAsync(silinenler, ct);
                // Because ParasalAsync deletes all TedarikciHareketleri before StokVeUrunAsync
                // runs, the latter's AlisBelgesiId unlink matches no rows in this path.
                await ParasalAsync(silinenler, ct);
                await StokVeUrunAsync(silinenler, ct);

                // Has no PersonelId or KasaId. EskiDeger is cut to 1000 characters and Aciklama,
                // which includes the caller's text, to 500, by taking the leading characters.
                _db.DenetimKayitlari.Add(new DenetimKaydi
                {
                    // VarlikId = komut kimliği: tekrar teslimatta silmeyi engelleyen anahtar.
                    Islem = DenetimIslemi.VeriSifirlama,
                    VarlikTuru = "KurucuSifirlama",
                    VarlikId = komutId,
                    EskiDeger = Kirp(string.Join(", ", silinenler
                        .Where(x => x.Value > 0).Select(x => $"{x.Key}: {x.Value}")), 1000),
                    YeniDeger = yedek,
                    Aciklama = Kirp($"VelnoZo kurucu komutuyla kasa verisi sıfırlandı ({aciklama}) · {silinenler.Values.Sum()} kayıt · yedek: {Path.GetFileName(yedek)}", 500),
                });

                await _db.SaveChangesAsync(ct);
                await tx.CommitAsync(ct);
            });
        }
        catch (Exception ex) when (
            ex is DbUpdateException or InvalidOperationException or System.Data.Common.DbException)
        {
            // Discards the unsaved audit row, as in SifirlaAsync.
            _db.ChangeTracker.Clear();

            throw new SifirlamaIslemException(
                SifirlamaHataKodu.SilmeBasarisiz,
                "Sıfırlama yapılamadı, hiçbir şey silinmedi (yedek: " + yedek + "): " + ex.Message,
                ex);
        }

        _db.ChangeTracker.Clear();

        // The result reports SatisGecmisi as its scope, while silinenler holds the counts from all
        // three helpers.
        return new SifirlamaSonucu(SifirlamaKapsami.SatisGecmisi, yedek, silinenler);
    }

    /// <summary>Metni verilen azami uzunluğa kısaltır.</summary>
    private static string Kirp(string s, int azami)
        => s.Length <= azami ? s : s[..azami];

    /// <summary>
    /// Hard-deletes seven movement tables and stores each row count under its label, then zeroes
    /// Bakiye and Puan on every customer and raises Surum by one on each of those rows.
    /// </summary>
    private async Task ParasalAsync(Dictionary<string, int> s, CancellationToken ct)
    {
        // IgnoreQueryFilters makes the delete cover rows that the context's global query filters
        // would otherwise hide.
        s["Tedarikçi hareketleri"] =
            await _db.TedarikciHareketleri.IgnoreQueryFilters().ExecuteDeleteAsync(ct);
        s["Kasa hareketleri"] =
            await _db.KasaHareketleri.IgnoreQueryFilters().ExecuteDeleteAsync(ct);
        s["İşletme giderleri"] =
            await _db.IsletmeGiderleri.IgnoreQueryFilters().ExecuteDeleteAsync(ct);
        s["Cari hareketler"] =
            await _db.CariHareketler.IgnoreQueryFilters().ExecuteDeleteAsync(ct);
        s["Puan hareketleri"] =
            await _db.PuanHareketleri.IgnoreQueryFilters().ExecuteDeleteAsync(ct);
        s["Kupon kullanımları"] =
            await _db.KuponKullanimlari.IgnoreQueryFilters().ExecuteDeleteAsync(ct);
        s["Damga hareketleri"] =
            await _db.DamgaHareketleri.IgnoreQueryFilters().ExecuteDeleteAsync(ct);

        // Hareketler silindiği için müşteri bakiyeleri ve puanları sıfırlanır.
        await _db.Musteriler.IgnoreQueryFilters().ExecuteUpdateAsync(x => x
            .SetProperty(m => m.Bakiye, 0L)
            .SetProperty(m => m.Puan, 0L)
            .SetProperty(m => m.Surum, m => m.Surum + 1), ct);
    }

    /// <summary>
    /// Cari rows are unlinked from sales first, so they survive the deletion of Satislar. Child
    /// lines then go before their headers: kitchen ticket lines before tickets, adisyon payments
    /// and lines before adisyonlar.
    /// </summary>
    private async Task SatisAsync(Dictionary<string, int> s, CancellationToken ct)
    {
        // Cari hareketlerin satış bağı kopartılır; hareketin kendisi korunur.
        await _db.CariHareketler.IgnoreQueryFilters()
            .Where(h => h.SatisId != null)
            .ExecuteUpdateAsync(x => x.SetProperty(h => h.SatisId, (Guid?)null), ct);

        s["Mutfak fiş kalemleri"] =
            await _db.MutfakFisiKalemleri.IgnoreQueryFilters().ExecuteDeleteAsync(ct);
        s["Mutfak fişleri"] =
            await _db.MutfakFisleri.IgnoreQueryFilters().ExecuteDeleteAsync(ct);
        s["Adisyon ödemeleri"] =
            await _db.AdisyonOdemeleri.IgnoreQueryFilters().ExecuteDeleteAsync(ct);
        s["Adisyon kalemleri"] =
            await _db.AdisyonKalemleri.IgnoreQueryFilters().ExecuteDeleteAsync(ct);
        s["Adisyonlar"] =
            await _db.Adisyonlar.IgnoreQueryFilters().ExecuteDeleteAsync(ct);
        s["Ödemeler"] =
            await _db.Odemeler.IgnoreQueryFilters().ExecuteDeleteAsync(ct);

        // İade satırlarının kendi tablosuna olan bağı silmeden önce kopartılır.
        await _db.SatisSatirlari.IgnoreQueryFilters()
            .Where(x => x.IadeKaynakSatirId != null)
            .ExecuteUpdateAsync(x => x.SetProperty(y => y.IadeKaynakSatirId, (Guid?)null), ct);

        // Runs after the refund-line unlink above and before the sale lines are deleted.
        s["e-Belge kuyruğu"] =
            await _db.EBelgeKuyrugu.IgnoreQueryFilters().ExecuteDeleteAsync(ct);
        s["Platform siparişleri"] =
            await _db.PlatformSiparisleri.IgnoreQueryFilters().ExecuteDeleteAsync(ct);
        // IadeKaynakSatirId points into this same table; it was nulled above, so one statement can
        // delete every line without rows blocking each other.
        s["Fiş satırları"] =
            await _db.SatisSatirlari.IgnoreQueryFilters().ExecuteDeleteAsync(ct);

        // İade fişlerinin kaynak fişe olan bağı silmeden önce kopartılır.
        await _db.Satislar.IgnoreQueryFilters()
            .Where(x => x.IadeKaynakSatisId != null)
            .ExecuteUpdateAsync(x => x.SetProperty(y => y.IadeKaynakSatisId, (Guid?)null), ct);

        // IadeKaynakSatisId, the same kind of self-link, was nulled just above for the same
        // reason.
        s["Satış / iade fişleri"] =
            await _db.Satislar.IgnoreQueryFilters().ExecuteDeleteAsync(ct);
        s["Bekleyen fişler"] =
            await _db.BekleyenFisler.IgnoreQueryFilters().ExecuteDeleteAsync(ct);
        // Draft baskets go in this scope too, matching the warning text shown by Uyari.
        s["Sepet taslakları"] =
            await _db.AktifSepetTaslaklari.IgnoreQueryFilters().ExecuteDeleteAsync(ct);
    }

    /// <summary>
    /// Unlinks supplier movements and e-invoices from purchase documents so those records are kept.
    /// It then hard-deletes stock movements, receipt lines, receipts, count lines and counts,
    /// ignoring query filters, and finally soft-deletes the product catalog.
    /// </summary>
    private async Task StokVeUrunAsync(Dictionary<string, int> s, CancellationToken ct)
    {
        // Mal kabul belgelerine bağlı kayıtların bağı kopartılır; kayıtlar korunur.
        await _db.TedarikciHareketleri.IgnoreQueryFilters()
            .Where(h => h.AlisBelgesiId != null)
            .ExecuteUpdateAsync(x => x.SetProperty(h => h.AlisBelgesiId, (Guid?)null), ct);

        // Same unlink as above for e-invoices; the invoices themselves stay.
        await _db.EFaturalar.IgnoreQueryFilters()
            .Where(e => e.AlisBelgesiId != null)
            .ExecuteUpdateAsync(x => x.SetProperty(e => e.AlisBelgesiId, (Guid?)null), ct);

        s["Stok hareketleri"] =
            await _db.StokHareketleri.IgnoreQueryFilters().ExecuteDeleteAsync(ct);
        s["Mal kabul satırları"] =
            await _db.AlisBelgeSatirlari.IgnoreQueryFilters().ExecuteDeleteAsync(ct);
        s["Mal kabul belgeleri"] =
            await _db.AlisBelgeleri.IgnoreQueryFilters().ExecuteDeleteAsync(ct);
        s["Sayım satırları"] =
            await _db.SayimSatirlari.IgnoreQueryFilters().ExecuteDeleteAsync(ct);
        s["Sayımlar"] =
            await _db.StokSayimlari.IgnoreQueryFilters().ExecuteDeleteAsync(ct);

        // Ürün kataloğu yumuşak silinir (Silindi = true).
        DateTime simdi = DateTime.UtcNow;

        // Unlike the hard deletes, these soft-delete updates keep the context's query filters, so
        // only rows visible through them are marked and counted. They all share one UtcNow value
        // in GuncellemeZamani.
        s["Barkodlar"] = await _db.UrunBarkodlari.ExecuteUpdateAsync(x => x
            .SetProperty(b => b.Silindi, true)
            .SetProperty(b => b.GuncellemeZamani, simdi), ct);

        // Only product-bound template assignments (UrunId set) are marked; their count is not
        // recorded.
        await _db.OzellikSablonAtamalari
            .Where(a => a.UrunId != null)
            .ExecuteUpdateAsync(x => x
                .SetProperty(b => b.Silindi, true)
                .SetProperty(b => b.GuncellemeZamani, simdi), ct);

        s["Ürün özellikleri"] = await _db.UrunOzellikleri.ExecuteUpdateAsync(x => x
            .SetProperty(b => b.Silindi, true)
            .SetProperty(b => b.GuncellemeZamani, simdi), ct);

        s["Ürün görselleri"] = await _db.UrunGorselleri.ExecuteUpdateAsync(x => x
            .SetProperty(b => b.Silindi, true)
            .SetProperty(b => b.GuncellemeZamani, simdi), ct);

        s["Reçeteler"] = await _db.UrunReceteleri.ExecuteUpdateAsync(x => x
            .SetProperty(b => b.Silindi, true)
            .SetProperty(b => b.GuncellemeZamani, simdi), ct);

        // Besides the soft delete, each product is deactivated, its stock is set to 0 and its
        // Surum is raised by one; categories are left untouched.
        s["Ürünler"] = await _db.Urunler.ExecuteUpdateAsync(x => x
            .SetProperty(u => u.Silindi, true)
            .SetProperty(u => u.Aktif, false)
            .SetProperty(u => u.MevcutStok, 0L)
            .SetProperty(u => u.Surum, u => u.Surum + 1)
            .SetProperty(u => u.GuncellemeZamani, simdi), ct);
    }
}
