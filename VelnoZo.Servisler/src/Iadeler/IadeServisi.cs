/*
 * Records a sales return against a completed sale as a new sale record of return type. It covers
 * either everything not yet returned or chosen lines and quantities. IadeEtAsync validates the
 * request shape, then runs TekDenemeAsync under the context's execution strategy for up to three
 * attempts; each attempt first looks up the request id, so a resubmitted request gets the stored
 * result instead of a second receipt. Inside one transaction IsleAsync checks the till, open shift
 * and staff permission, derives amounts from what earlier returns already took and splits the
 * refund over the source's remaining payment types. It then stages the receipt, stock movements,
 * shift cash, customer balance, points and audit entry, saves them, and raises product stock with
 * direct updates before commit. Money is held in hundredths and quantities in thousandths, as the
 * message formatting divides by 100 and 1000.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Satislar;
using VelnoZo.Servisler.Stok;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Iadeler;

/// <summary>
/// Satış iadesi: kaynak fişin tamamı (tam iade) veya seçili satırları (kısmi iade) için
/// stok / vardiya nakdi / cari / puan işlemleri tek atomik transaction içinde.
/// </summary>
public sealed class IadeServisi
{
    /// <summary>
    /// Total attempts including the first. A concurrency conflict on attempts 1 and 2 starts over;
    /// on the third it falls through to the general DbUpdateException handler.
    /// </summary>
    private const int AzamiDeneme = 3;
    private readonly PosDbContext _db;
    /// <summary>
    /// IsleAsync reads this clock once, so the receipt, stock movements, point movement and product
    /// update times of one return share the same timestamp.
    /// </summary>
    private readonly TimeProvider _zaman;

    /// <summary>
    /// A null clock falls back to TimeProvider.System.
    /// </summary>
    public IadeServisi(PosDbContext db, TimeProvider? zaman = null)
    {
        _db     = db ?? throw new ArgumentNullException(nameof(db));
        _zaman  = zaman ?? TimeProvider.System;
    }

    /// <summary>
    /// Returns either a newly created return (ZatenKayitliydi false) or the one already stored
    /// under istek.IstekId (true). Errors from IstegiYapisalOlarakDogrula are thrown before any
    /// attempt and are never retried.
    /// </summary>
    public async Task<IadeSonucu> IadeEtAsync(IadeIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);

        // Yapısal doğrulama DB'ye dokunmadan yapılır; referans bütünlüğü ve iş kuralı
        // doğrulaması transaction içinde kalır.
        IstegiYapisalOlarakDogrula(istek);

        // The loop has no exit condition of its own; it ends only by returning a result or by an
        // exception escaping the catch blocks.
        for (var deneme = 1; ; deneme++)
        {
            try
            {
                // The transaction is opened inside the delegate, so if the strategy retries a
                // transient failure it replays the whole attempt, transaction included.
                var strateji = _db.Database.CreateExecutionStrategy();
                return await strateji.ExecuteAsync(() => TekDenemeAsync(istek, ct));
            }
            catch (DbUpdateConcurrencyException) when (deneme < AzamiDeneme)
            {
                // Kayıt başka bir işlemle aynı anda değişti — taze snapshot'la baştan.
            }
            // Aynı idempotent istek eşzamanlı işlendiyse hangi deneme kazandıysa onun sonucu aynen döner.
            catch (DbUpdateException)
            {
                // Drops the failed attempt's tracked entities so the lookup below starts clean.
                // DbUpdateConcurrencyException derives from DbUpdateException, so a conflict on
                // the last attempt also lands here, as does a concurrent request that saved the
                // same IstekId first.
                _db.ChangeTracker.Clear();

                if (await MevcutSonucuGetirAsync(istek, ct) is { } mevcut)
                    return mevcut;

                // Without a stored result, the failure is retried until the third attempt, then
                // rethrown unchanged.
                if (deneme >= AzamiDeneme)
                    throw;
            }
        }
    }

    /// <summary>
    /// One complete attempt: a fresh duplicate check, then IsleAsync and the commit in a single
    /// transaction.
    /// </summary>
    private async Task<IadeSonucu> TekDenemeAsync(IadeIstegi istek, CancellationToken ct)
    {
        // Önceki denemeden kalan izlenen varlıklar bu denemeye sızmasın.
        _db.ChangeTracker.Clear();

        // Yeniden sunumda fiş ikinci kez kesilmez; elimizdeki sonucu aynen dönüyoruz.
        if (await MevcutSonucuGetirAsync(istek, ct) is { } onceki)
            return onceki;

        // Set only after CommitAsync succeeds. If IsleAsync or the commit throws, it stays false,
        // the finally block clears tracked changes, and disposing the uncommitted transaction
        // rolls it back.
        var tamamlandi = false;
        await using var islem = await _db.Database.BeginTransactionAsync(ct);
        try
        {
            var sonuc = await IsleAsync(istek, ct);
            await islem.CommitAsync(ct);
            tamamlandi = true;
            return sonuc;
        }
        finally
        {
            // Başarısız denemenin değiştirdiği varlıklar izleyicide kalmasın.
            if (!tamamlandi)
                _db.ChangeTracker.Clear();
        }
    }

    /// <summary>
    /// Any exception leaves the transaction uncommitted. The till, shift and customer are loaded
    /// tracked because their counter, cash and balances are changed and saved here; the other reads
    /// use AsNoTracking.
    /// </summary>
    private async Task<IadeSonucu> IsleAsync(IadeIstegi istek, CancellationToken ct)
    {
        var simdi = _zaman.GetUtcNow().UtcDateTime;

        var kasa = await _db.Kasalar.FirstOrDefaultAsync(k => k.Id == istek.KasaId, ct)
                   ?? throw Hata(IadeHataKodu.KasaBulunamadi, "Kasa bulunamadı.");
        if (!kasa.Aktif)
            throw Hata(IadeHataKodu.KasaPasif, $"'{kasa.Ad}' kasası pasif durumda.");

        // Only an open shift on this till is accepted. Its BeklenenNakit is both the cash limit
        // checked below and the value reduced by a cash refund.
        var vardiya = await _db.Vardiyalar.FirstOrDefaultAsync(
            v => v.KasaId == kasa.Id && v.Durum == VardiyaDurumu.Acik, ct)
                      ?? throw Hata(IadeHataKodu.VardiyaAcikDegil,
                          "Bu kasada açık vardiya yok. İade için önce vardiya açın.");

        // PersonelGetirAsync also returns null for inactive staff, so an inactive cashier fails
        // with the same code as an unknown one.
        var personel = await PersonelGetirAsync(istek.PersonelId, ct)
                       ?? throw Hata(IadeHataKodu.PersonelBulunamadi, "Personel bulunamadı veya pasif.");

        Personel? onaylayan = null;
        // An approver id, when supplied, must resolve to active staff even if the cashier's own
        // permission makes approval unnecessary.
        if (istek.OnaylayanPersonelId is { } oid &&
            (onaylayan = await PersonelGetirAsync(oid, ct)) is null)
        {
            throw Hata(IadeHataKodu.PersonelBulunamadi, "Onaylayan personel bulunamadı veya pasif.");
        }

        Guid? onaylayanId;
        // Example: a cashier without Yetki.Iade and no approver gets YoneticiOnayiGerekli; with an
        // approver who also lacks it, the code is YetkiYok. An approver is recorded as onaylayanId
        // only when the approval was actually needed.
        if (YetkisiVar(personel, Yetki.Iade))
            onaylayanId = null;
        else if (onaylayan is not null && YetkisiVar(onaylayan, Yetki.Iade))
            onaylayanId = onaylayan.Id;
        else
            throw Hata(onaylayan is null ? IadeHataKodu.YoneticiOnayiGerekli : IadeHataKodu.YetkiYok,
                "İade yetkiniz yok. Yönetici onayı gerekli.");

        // ── Kaynak satış + şimdiye kadarki iadeler ──────────────────────────
        var kaynak = await _db.Satislar.AsNoTracking()
            .Include(s => s.Satirlar)
            .Include(s => s.Odemeler)
            .Where(s => s.Id == istek.KaynakSatisId)
            .FirstOrDefaultAsync(ct)
                     ?? throw Hata(IadeHataKodu.SatisBulunamadi,
                         "İade edilecek satış bulunamadı.");

        if (kaynak.Tur != SatisTuru.Satis)
            throw Hata(IadeHataKodu.SatisIadeEdilemez,
                "Bir iade fişi tekrar iade edilemez.");
        if (kaynak.Durum != SatisDurumu.Tamamlandi)
            throw Hata(IadeHataKodu.SatisIadeEdilemez,
                $"Durumu '{kaynak.Durum}' olan satış iade edilemez; yalnızca tamamlanmış satışlar iade edilir.");

        // Earlier returns are read past query filters but with soft-deleted ones excluded
        // explicitly, so a deleted return frees its quantities, amounts and payments for later
        // returns.
        var oncekiIadeler = await _db.Satislar.AsNoTracking()
            .IgnoreQueryFilters()
            .Include(s => s.Satirlar)
            .Include(s => s.Odemeler)
            .Where(s => s.IadeKaynakSatisId == kaynak.Id && s.Tur == SatisTuru.Iade && !s.Silindi)
            .ToListAsync(ct);

        // Totals already returned, keyed by source line id. Example: a line sold at 5000 (5 units)
        // with returns of 2000 and 1000 gives Miktar 3000 here, leaving 2000 returnable.
        var oncekiSatirlar = oncekiIadeler
            .SelectMany(i => i.Satirlar)
            .Where(s => s.IadeKaynakSatirId.HasValue)
            .GroupBy(s => s.IadeKaynakSatirId!.Value)
            .ToDictionary(g => g.Key, g => new OncekiIade(
                g.Sum(s => s.Miktar),
                g.Sum(s => s.SatirToplami),
                g.Sum(s => s.SatirIndirimi),
                g.Sum(s => s.KdvTutari)));

        // Lets each partial-return entry be checked for belonging to this receipt by line id.
        var kaynakSatirlar = kaynak.Satirlar.ToDictionary(s => s.Id);

        // Used only for full returns; partial requests are compared against the same figure in the
        // per-line loop below.
        long KalanMiktar(SatisSatiri s) =>
            s.Miktar - (oncekiSatirlar.TryGetValue(s.Id, out var o) ? o.Miktar : 0);

        List<(SatisSatiri Kaynak, long Miktar)> hedef;
        // A full return takes every line in SiraNo order at its whole remaining quantity and skips
        // lines already fully returned. If nothing remains, the receipt is rejected.
        if (istek.TamIade)
        {
            hedef = [];
            foreach (var s in kaynak.Satirlar.OrderBy(s => s.SiraNo))
            {
                var kalan = KalanMiktar(s);
                if (kalan > 0)
                    hedef.Add((s, kalan));
            }

            if (hedef.Count == 0)
                throw Hata(IadeHataKodu.TamamiIadeEdilmis,
                    $"'{kaynak.FisNo}' fişindeki tüm ürünler zaten iade edilmiş.");
        }
        else
        {
            // A partial return keeps the requested order. Quantities are not checked here; that
            // happens per line once products are loaded.
            hedef = [];
            foreach (var girdi in istek.Satirlar)
            {
                if (!kaynakSatirlar.TryGetValue(girdi.KaynakSatirId, out var kaynakSatir))
                    throw Hata(IadeHataKodu.SatirBulunamadi,
                        $"İade edilmek istenen satır '{kaynak.FisNo}' fişine ait değil.");
                hedef.Add((kaynakSatir, girdi.Miktar));
            }
        }

        // ── Ürünler ve tutar hesabı (kalan-temelli, idempotent) ─────────────
        var urunIdleri = hedef.Select(h => h.Kaynak.UrunId).Distinct().ToList();
        // Products are loaded past query filters, so a product that is filtered out still resolves
        // for its return. Birim is included for the whole-unit check.
        var urunler = await _db.Urunler.AsNoTracking()
            .IgnoreQueryFilters()
            .Include(u => u.Birim)
            .Where(u => urunIdleri.Contains(u.Id))
            .ToDictionaryAsync(u => u.Id, ct);

        var satirHesaplari = new List<IadeSatirHesabi>(hedef.Count);
        foreach (var (kaynakSatir, miktar) in hedef)
        {
            if (!urunler.TryGetValue(kaynakSatir.UrunId, out var urun))
                throw Hata(IadeHataKodu.SatirBulunamadi,
                    $"'{kaynakSatir.UrunAdi}' ürün kaydı bulunamadı.");
            // Quantities are in thousandths. For a unit that is not fractional, 2500 (2.5) is
            // rejected while 2000 passes.
            if (!urun.Birim.OndalikliMi && miktar % 1000 != 0)
                throw Hata(IadeHataKodu.MiktarGecersiz,
                    $"'{kaynakSatir.UrunAdi}' yalnızca tam sayı miktarla iade edilebilir.");

            // kalanMiktar ignores the current request, which is why duplicate line ids are
            // rejected up front: two entries of 3000 against a remaining 4000 would each pass this
            // check.
            var onceki = oncekiSatirlar.TryGetValue(kaynakSatir.Id, out var o) ? o : OncekiIade.Bos;
            var kalanMiktar = kaynakSatir.Miktar - onceki.Miktar;
            if (kalanMiktar <= 0)
                throw Hata(IadeHataKodu.IadeMiktariAsiyor,
                    $"'{kaynakSatir.UrunAdi}' bu fişten zaten tamamen iade edilmiş.");
            if (miktar > kalanMiktar)
                throw Hata(IadeHataKodu.IadeMiktariAsiyor,
                    $"'{kaynakSatir.UrunAdi}' için en fazla {kalanMiktar / 1000.0:0.###} iade edilebilir " +
                    $"(satılan: {kaynakSatir.Miktar / 1000.0:0.###}, önceden iade: {onceki.Miktar / 1000.0:0.###}).");

            // Kümülatif oran: önceki iadelerin payı çıkarılır, böylece yuvarlama farkı birikmez
            // ve tüm iadelerin toplamı kaynak satır tutarını aşmaz.
            var kumMiktar  = onceki.Miktar + miktar;
            // For returns created here, onceki holds the sum of earlier results computed the same
            // way, so the values telescope: the total taken by all returns of a line equals the
            // Oransal share at the latest cumulative quantity. Example: sold 3000, earlier 1000,
            // now 1000 gives kumMiktar 2000, and net is Oransal(SatirToplami, 2000, 3000) minus
            // the first return's net.
            var net    = Hesaplama.Oransal(kaynakSatir.SatirToplami,  kumMiktar, kaynakSatir.Miktar) - onceki.Net;
            var indirim = Hesaplama.Oransal(kaynakSatir.SatirIndirimi, kumMiktar, kaynakSatir.Miktar) - onceki.Indirim;
            var kdv    = Hesaplama.Oransal(kaynakSatir.KdvTutari,    kumMiktar, kaynakSatir.Miktar) - onceki.Kdv;

            satirHesaplari.Add(new IadeSatirHesabi(kaynakSatir, miktar, net, indirim, kdv));
        }

        // GenelToplam is the sum of the line nets, and AraToplam adds the discounts back; for
        // example, net 900 and discount 100 give AraToplam 1000.
        var iadeGenelToplam  = satirHesaplari.Sum(h => h.Net);
        var iadeIndirimToplam = satirHesaplari.Sum(h => h.Indirim);
        var iadeKdvToplam    = satirHesaplari.Sum(h => h.Kdv);
        var iadeAraToplam    = iadeGenelToplam + iadeIndirimToplam;
        if (iadeGenelToplam <= 0)
            throw Hata(IadeHataKodu.MiktarGecersiz,
                "İade tutarı sıfır çıkıyor; miktarı kontrol edin.");

        // ── Ödeme bölüşümü ──────────────────────────────────────────────────
        var kalanOdemeler = kaynak.Odemeler
            .GroupBy(o => o.Tur)
            .Select(g => (Tur: g.Key, Tutar: g.Sum(o => o.Tutar)
                          - oncekiIadeler.SelectMany(i => i.Odemeler)
                              .Where(o => o.Tur == g.Key && !o.Silindi)
                              .Sum(o => o.Tutar)))
            .OrderBy(x => x.Tur)
            .ToList();

        // kalanOdemeler above holds, per payment type, the source receipt's payments minus the
        // non-deleted refunds of that type on earlier returns, ordered by type. Example: the
        // source paid Nakit 6000 and Veresiye 4000, and an earlier return refunded Nakit 2000,
        // which leaves Nakit 4000 and Veresiye 4000.
        List<IadeOdemeGirdisi> iadeOdemeleri = [];
        // With no payments in the request, the refund is spread automatically over the types that
        // still have a positive remainder.
        if (istek.Odemeler.Count == 0)
        {
            var havuz = kalanOdemeler.Where(x => x.Tutar > 0).ToList();
            if (iadeGenelToplam > havuz.Sum(x => x.Tutar))
                throw Hata(IadeHataKodu.OdemeGecersiz,
                    "İade tutarı, fişin iade edilmemiş ödeme tutarını aşıyor.");

            // The result is read by index alongside havuz, so it must hold one share per pool
            // entry. Zero or negative shares produce no payment row.
            var paylar = Hesaplama.IndirimDagit(
                iadeGenelToplam, havuz.Select(x => x.Tutar).ToList());

            for (var i = 0; i < havuz.Count; i++)
            {
                if (paylar[i] <= 0) continue;
                iadeOdemeleri.Add(new IadeOdemeGirdisi { Tur = havuz[i].Tur, Tutar = paylar[i] });
            }
        }
        else
        {
            // Manual payments must add up exactly to the computed total, and each type must stay
            // within its own remainder. A type not paid on the source has a remainder of 0, so any
            // amount of it is rejected.
            var geriOdeme = istek.Odemeler.Sum(o => o.Tutar);
            if (geriOdeme != iadeGenelToplam)
                throw Hata(IadeHataKodu.OdemeGecersiz,
                    $"Geri ödeme toplamı ({geriOdeme / 100m:N2} ₺) iade tutarına " +
                    $"({iadeGenelToplam / 100m:N2} ₺) eşit değil.");

            foreach (var grup in istek.Odemeler.GroupBy(o => o.Tur))
            {
                var havuz = kalanOdemeler.Where(x => x.Tur == grup.Key).Sum(x => x.Tutar);
                if (grup.Sum(o => o.Tutar) > havuz)
                    throw Hata(IadeHataKodu.OdemeGecersiz,
                        $"{grup.Key} ile en fazla {havuz / 100m:N2} ₺ iade edilebilir " +
                        "(orijinal fişte bu türle ödenip iade edilmemiş tutar).");
            }
            // Request entries are kept as sent, including their ReferansNo and any repeated
            // entries of the same type.
            iadeOdemeleri.AddRange(istek.Odemeler);
        }

        var nakitIadesi       = iadeOdemeleri.Where(o => o.Tur == OdemeTuru.Nakit).Sum(o => o.Tutar);
        var veresiyeIadesi    = iadeOdemeleri.Where(o => o.Tur == OdemeTuru.Veresiye).Sum(o => o.Tutar);

        // A cash refund larger than the shift's expected cash is refused. Non-cash types are not
        // checked against the shift.
        if (nakitIadesi > 0 && vardiya.BeklenenNakit < nakitIadesi)
            throw Hata(IadeHataKodu.KasaNakitYetersiz,
                $"Kasada iade için yeterli nakit yok (beklenen: {vardiya.BeklenenNakit / 100m:N2} ₺, iade: {nakitIadesi / 100m:N2} ₺).");

        // ── Cari ────────────────────────────────────────────────────────────
        Musteri? musteri = null;
        // The customer is needed only for a Veresiye refund and is taken from the source sale. If
        // the source has no customer, nothing is found and the return is refused.
        if (veresiyeIadesi > 0)
        {
            musteri = await _db.Musteriler.IgnoreQueryFilters()
                          .FirstOrDefaultAsync(
                              m => (Guid?)m.Id == kaynak.MusteriId, ct)
                      ?? throw Hata(IadeHataKodu.OdemeGecersiz,
                          "Veresiye iadesi için satışın müşterisi bulunamadı.");
        }

        // ── Sadakat geri: orijinal fişe oransal ─────────────────────────────
        long puanIadesi = 0;
        // Points are reversed only when the source has a customer and a positive total.
        if (kaynak.MusteriId is { } musteriId && kaynak.GenelToplam > 0)
        {
            // Only earn movements of the source sale count here; earlier returns are accounted for
            // through oncekiToplam instead.
            var kazanilan = await _db.PuanHareketleri
                .Where(p => p.SatisId == kaynak.Id && p.Tur == PuanHareketTuru.Kazanim)
                .SumAsync(p => p.Puan, ct);
            if (kazanilan > 0)
            {
                // Kümülatif oran: her iade yalnızca kendi oran artışını geri alır,
                // yuvarlama farkı iadeler arasında birikmez.
                var oncekiToplam = oncekiIadeler.Sum(i => i.GenelToplam);
                // Example: 100 points earned on a total of 10000, with earlier returns of 2500 and
                // this return of 2500, gives Oransal(100, 5000, 10000) minus Oransal(100, 2500,
                // 10000).
                puanIadesi = Hesaplama.Oransal(kazanilan,      oncekiToplam + iadeGenelToplam, kaynak.GenelToplam)
                           - Hesaplama.Oransal(kazanilan,      oncekiToplam,                   kaynak.GenelToplam);

                // Reuses the customer already loaded for a Veresiye refund; otherwise the customer
                // is loaded tracked so the point change is saved.
                musteri ??= await _db.Musteriler.IgnoreQueryFilters()
                    .FirstOrDefaultAsync(m => m.Id == musteriId, ct);
                // A missing customer cancels the reversal. The clamp keeps the balance from going
                // negative: a customer holding 10 points loses at most 10, even if 25 were
                // computed.
                if (musteri is null)
                    puanIadesi = 0;
                else
                    puanIadesi = Math.Min(puanIadesi, Math.Max(0, musteri.Puan)); // negatife düşmesin
            }
        }

        // ── Fiş numarası ve iade sırası ─────────────────────────────────────
        // Fiş numarası kasa sayacından üretilir; iade sırası önceki iadelerin en büyüğünden devam eder.
        var sonIade       = oncekiIadeler.Select(i => i.IadeSirasi).Max();
        // Max over an empty sequence of nullable values is null, so the first return gets 1 and
        // each later one continues from the highest stored.
        var iadeSirasi    = (sonIade ?? 0) + 1;
        // The counter is raised on the tracked till and saved with the return; for example, 41
        // becomes 42 and the number reads KasaKodu-000042.
        kasa.SonFisSirasi++;
        var fisNo         = $"{kasa.KasaKodu}-{kasa.SonFisSirasi:D6}";

        // The request id becomes the receipt id. MevcutSonucuGetirAsync finds it by this id on
        // resubmission, and a concurrent duplicate fails to save, after which the retry handler
        // returns the stored one.
        var iadeFisi = new Satis
        {
            Id                = istek.IstekId,
            FisNo             = fisNo,
            Tur               = SatisTuru.Iade,
            Durum             = SatisDurumu.Tamamlandi,
            IadeKaynakSatisId = kaynak.Id,
            IadeSirasi        = iadeSirasi,
            KasaId            = kasa.Id,
            VardiyaId         = vardiya.Id,
            PersonelId        = personel.Id,
            MusteriId         = kaynak.MusteriId,
            Kanal             = kaynak.Kanal,
            AraToplam         = iadeAraToplam,
            IndirimToplam     = iadeIndirimToplam,
            KdvToplam         = iadeKdvToplam,
            GenelToplam       = iadeGenelToplam,
            Tarih             = simdi,
            KapanisZamani     = simdi
        };
        // Neden is appended only when it has visible text.
        iadeFisi.Aciklama = string.IsNullOrWhiteSpace(istek.Neden)
            ? $"{kaynak.FisNo} iadesi"
            : $"{kaynak.FisNo} iadesi · {istek.Neden}";

        var satirSirasi = 0;
        // Lines are renumbered from 1. Prices and descriptive data come from the source line,
        // quantities and amounts from the calculation, and IadeKaynakSatirId links back so later
        // returns subtract this one.
        foreach (var h in satirHesaplari)
        {
            iadeFisi.Satirlar.Add(new SatisSatiri
            {
                SiraNo              = ++satirSirasi,
                UrunId              = h.Kaynak.UrunId,
                OkutulanBarkod      = h.Kaynak.OkutulanBarkod,
                UrunAdi             = h.Kaynak.UrunAdi,
                Miktar              = h.Miktar,
                BirimFiyat          = h.Kaynak.BirimFiyat,
                OzelliklerJson      = h.Kaynak.OzelliklerJson,
                KdvOrani            = h.Kaynak.KdvOrani,
                SatirIndirimi       = h.Indirim,
                SatirToplami        = h.Net,
                KdvTutari           = h.Kdv,
                IadeKaynakSatirId   = h.Kaynak.Id,
                BirimMaliyet        = h.Kaynak.BirimMaliyet
            });
        }

        // Payments from the automatic split carry no ReferansNo.
        foreach (var o in iadeOdemeleri)
            iadeFisi.Odemeler.Add(new Odeme { Tur = o.Tur, Tutar = o.Tutar, ReferansNo = o.ReferansNo });

        // The movements and account entries below can use iadeFisi.Id before saving because the id
        // was assigned from the request.
        _db.Satislar.Add(iadeFisi);

        // ── Reçeteli iş: stok geri ekleme ───────────────────────────────────
        var receteler = await new ReceteServisi(_db)
            .RecetelerAsync(satirHesaplari.Select(h => h.Kaynak.UrunId).Distinct().ToList(), ct);

        // Each entry carries a product id, a quantity and a ReceteUrunId. Here a non-null
        // ReceteUrunId only changes the movement description.
        var stokDusumleri = ReceteServisi.StokDusumleriniHesapla(
            satirHesaplari.Select(h => (h.Kaynak.UrunId, h.Miktar)),
            receteler);

        foreach (var giris in stokDusumleri)
        {
            // One movement per entry, stored with its quantity as given. The product balances
            // themselves are raised after saving.
            _db.StokHareketleri.Add(new StokHareketi
            {
                UrunId           = giris.UrunId,
                Tur              = StokHareketTuru.SatisIade,
                Miktar           = giris.Miktar,
                KaynakBelgeTuru  = KaynakBelgeTuru.Satis,
                KaynakBelgeId    = iadeFisi.Id,
                KasaId           = kasa.Id,
                PersonelId       = personel.Id,
                Tarih            = simdi,
                Aciklama         = giris.ReceteUrunId is null
                    ? $"{kaynak.FisNo} iadesi"
                    : $"{kaynak.FisNo} iadesi · reçete malzemesi"
            });
        }

        // ── Vardiya beklenen nakdi ──────────────────────────────────────────
        if (nakitIadesi > 0)
        {
            // checked turns an overflow into an OverflowException instead of a wrapped value,
            // which aborts the attempt.
            vardiya.BeklenenNakit = checked(vardiya.BeklenenNakit - nakitIadesi);
        }

        // ── Veresiye ve puan iadesi ─────────────────────────────────────────
        if (veresiyeIadesi > 0)
        {
            // A Veresiye refund is booked as a collection on the customer's account and lowers the
            // balance by the same amount. musteri was loaded above whenever veresiyeIadesi is
            // positive.
            _db.CariHareketler.Add(new CariHareket
            {
                MusteriId = musteri!.Id,
                Tur       = CariHareketTuru.Tahsilat,
                Tutar     = veresiyeIadesi,
                SatisId   = iadeFisi.Id,
                PersonelId = personel.Id,
                Aciklama  = $"Veresiye iade {fisNo} ({kaynak.FisNo})"
            });
            musteri!.Bakiye = checked(musteri.Bakiye - veresiyeIadesi);
        }

        if (puanIadesi > 0)
        {
            // The movement stores the points as a negative value, and the tracked balance drops by
            // the same amount.
            _db.PuanHareketleri.Add(new PuanHareketi
            {
                MusteriId = musteri!.Id,
                SatisId   = iadeFisi.Id,
                Tur       = PuanHareketTuru.IadeDuzeltmesi,
                Puan      = -puanIadesi,
                Zaman     = simdi,
                PersonelId = personel.Id,
                Aciklama  = $"İade {fisNo} ({kaynak.FisNo}): kazanılan puan geri alındı"
            });
            musteri!.Puan -= puanIadesi;
        }

        // Logged as a full return only when there are no earlier returns and every source line is
        // returned at its whole quantity. A full-return request on a receipt already partly
        // returned is therefore logged as partial.
        var denetimTuru = oncekiIadeler.Count == 0
                          && satirHesaplari.Count == kaynak.Satirlar.Count
                          && satirHesaplari.All(h => h.Miktar == h.Kaynak.Miktar)
            ? "Tam iade"
            : "Kısmi iade";

        // Records the source id as the old value, the refund total as the new one, and the
        // approver only when one was needed.
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem             = DenetimIslemi.Iade,
            PersonelId        = personel.Id,
            OnaylayanPersonelId = onaylayanId,
            KasaId            = kasa.Id,
            VarlikTuru        = "Satis",
            VarlikId          = iadeFisi.Id,
            EskiDeger         = kaynak.Id.ToString(),
            YeniDeger         = iadeGenelToplam.ToString(),
            Aciklama          = $"{fisNo} · {denetimTuru}: {kaynak.FisNo} ({iadeSirasi}. iade)"
                                + (string.IsNullOrWhiteSpace(istek.Neden) ? "" : $" · Neden: {istek.Neden}")
        });

        // Saves everything staged above in the open transaction before the stock updates run
        // directly in the database.
        await _db.SaveChangesAsync(ct);

        // Ürün stok bakiyeleri satır düzeyinde atomik olarak artırılır.
        var receteDusumleri = stokDusumleri.GroupBy(s => s.UrunId);
        // Grouping gives one update per product: movements of 1000 and 500 for the same product
        // raise MevcutStok by 1500 and Surum by 1.
        foreach (var grup in receteDusumleri)
        {
            var miktar = grup.Sum(g => g.Miktar);
            var satirlar = await _db.Urunler.IgnoreQueryFilters()
                .Where(u => u.Id == grup.Key)
                .ExecuteUpdateAsync(s => s
                    .SetProperty(u => u.MevcutStok, u => u.MevcutStok + miktar)
                    .SetProperty(u => u.Surum, u => u.Surum + 1)
                    .SetProperty(u => u.GuncellemeZamani, simdi), ct);
            // An update that touches no row throws, and since the transaction is not committed,
            // the saved return is rolled back with it.
            if (satirlar != 1)
                throw Hata(IadeHataKodu.SatirBulunamadi,
                    "Stok güncellenirken bir ürün bulunamadı.");
        }

        return new IadeSonucu(
            iadeFisi.Id, fisNo, kaynak.Id, iadeGenelToplam,
            iadeOdemeleri.Select(o => new IadeOdemeOzeti(o.Tur, o.Tutar)).ToList(),
            ZatenKayitliydi: false);
    }

    /// <summary>
    /// Returns null when no record has this id. A match that is not a return of the same source
    /// means the id was reused, and it is refused. The lookup ignores query filters, so a
    /// soft-deleted record still counts.
    /// </summary>
    private async Task<IadeSonucu?> MevcutSonucuGetirAsync(IadeIstegi istek, CancellationToken ct)
    {
        var mevcut = await _db.Satislar.AsNoTracking()
            .IgnoreQueryFilters()
            .Include(s => s.Odemeler)
            .FirstOrDefaultAsync(s => s.Id == istek.IstekId, ct);

        if (mevcut is null)
            return null;
        if (mevcut.Tur != SatisTuru.Iade || mevcut.IadeKaynakSatisId != istek.KaynakSatisId)
            throw Hata(IadeHataKodu.GecersizIstek,
                "Bu istek kimliği başka bir kayıtta kullanılmış.");

        return new IadeSonucu(
            mevcut.Id,
            mevcut.FisNo,
            istek.KaynakSatisId,
            mevcut.GenelToplam,
            mevcut.Odemeler
                  .OrderBy(o => o.Tur)
                  .Select(o => new IadeOdemeOzeti(o.Tur, o.Tutar))
                  .ToList(),
            ZatenKayitliydi: true);
    }

    /// <summary>
    /// Runs checks that need no database: ids present and distinct, a line list consistent with
    /// TamIade, positive quantities, no repeated lines, and defined payment types with positive
    /// amounts. A null line or payment list counts as empty.
    /// </summary>
    private static void IstegiYapisalOlarakDogrula(IadeIstegi istek)
    {
        if (istek.IstekId == Guid.Empty)
            throw Hata(IadeHataKodu.GecersizIstek, "İstek kimliği boş olamaz.");
        if (istek.KaynakSatisId == Guid.Empty)
            throw Hata(IadeHataKodu.GecersizIstek, "İade edilecek satış belirtilmedi.");
        // If they were equal, the duplicate lookup would find the source sale itself and reject
        // every attempt.
        if (istek.IstekId == istek.KaynakSatisId)
            throw Hata(IadeHataKodu.GecersizIstek,
                "İade kimliği, kaynak satışın kimliğiyle aynı olamaz.");

        var satirlar = istek.Satirlar ?? [];
        if (istek.TamIade && satirlar.Count > 0)
            throw Hata(IadeHataKodu.GecersizIstek,
                "Tam iadede satır listesi gönderilmez.");
        if (!istek.TamIade && satirlar.Count == 0)
            throw Hata(IadeHataKodu.GecersizIstek,
                "İade edilecek ürün seçilmedi.");

        foreach (var s in satirlar)
        {
            if (s is null || s.KaynakSatirId == Guid.Empty)
                throw Hata(IadeHataKodu.GecersizIstek,
                    "Satırı belirsiz bir iade kalemi var.");
            if (s.Miktar <= 0)
                throw Hata(IadeHataKodu.MiktarGecersiz,
                    "İade miktarı sıfırdan büyük olmalıdır.");
        }

        if (satirlar.GroupBy(s => s.KaynakSatirId).Any(g => g.Count() > 1))
            throw Hata(IadeHataKodu.GecersizIstek,
                "Aynı satır iade isteğinde birden fazla kez yer alamaz.");

        foreach (var o in istek.Odemeler ?? [])
        {
            if (o is null || !Enum.IsDefined(o.Tur))
                throw Hata(IadeHataKodu.OdemeGecersiz, "Geçersiz ödeme türü.");
            if (o.Tutar <= 0)
                throw Hata(IadeHataKodu.OdemeGecersiz,
                    "Geri ödeme tutarı sıfırdan büyük olmalıdır.");
        }
    }

    /// <summary>
    /// Only active staff are returned, with role permissions loaded for YetkisiVar.
    /// </summary>
    private Task<Personel?> PersonelGetirAsync(Guid id, CancellationToken ct) =>
        _db.Personeller.AsNoTracking()
            .Include(p => p.Rol)
                .ThenInclude(r => r.Yetkiler)
            .FirstOrDefaultAsync(p => p.Id == id && p.Aktif, ct);

    /// <summary>
    /// Expects Rol and its permissions to be loaded, as PersonelGetirAsync does.
    /// </summary>
    private static bool YetkisiVar(Personel p, Yetki yetki) =>
        p.Rol.Yetkiler.Any(y => y.Yetki == yetki);

    /// <summary>
    /// Totals already returned for one source line. Bos stands for a line with no earlier return.
    /// </summary>
    private sealed record OncekiIade(long Miktar, long Net, long Indirim, long Kdv)
    {
        public static readonly OncekiIade Bos = new(0, 0, 0, 0);
    }

    /// <summary>
    /// The computed quantity and amounts for one line of the new return.
    /// </summary>
    private sealed record IadeSatirHesabi(
        SatisSatiri Kaynak, long Miktar, long Net, long Indirim, long Kdv);

    /// <summary>
    /// Builds the exception for every business error without throwing it; callers write throw
    /// Hata(...).
    /// </summary>
    private static IadeIslemException Hata(IadeHataKodu kod, string mesaj) =>
        new(kod, mesaj);
 
}
