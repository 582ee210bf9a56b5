/*
 * Completes a point-of-sale sale as one unit of work: the request is checked for shape, then
 * handed to AtomikIslem together with a lookup for an earlier result under the same IstekId and
 * the main processing routine. IsleAsync loads the till, open shift, staff member and optional
 * customer, then rebuilds every line price and discount from database data and rejects any
 * mismatch with what the screen sent. It stacks receipt-level discounts, checks payments and
 * permissions, and queues the sale, stock movements, account, point, stamp, coupon and audit rows.
 * It saves them once and then decrements product stock directly in SQL.
 */
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.WebPos;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.Kampanyalar;
using VelnoZo.Servisler.Ortak;
using VelnoZo.Servisler.Stok;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Satislar;

/// <summary>
/// Satışı tamamlar: Satis + SatisSatiri + Odeme, reçeteye göre stok düşümü, veresiye ve puan,
/// kupon ve damga kullanımı, fiş ve çağrı numarası, denetim kaydı; hepsi tek transaction içinde.
/// Aynı IstekId ikinci kez gelirse yeni fiş kesilmez, ilk satışın sonucu döner.
/// </summary>
public sealed class SatisServisi
{
    private readonly PosDbContext _db;
    private readonly TimeProvider _zaman;

    /// <summary>
    /// The time source is optional and defaults to the system clock; passing one lets every
    /// timestamp, campaign time window and call-number day boundary be fixed from outside.
    /// </summary>
    public SatisServisi(PosDbContext db, TimeProvider? zaman = null)
    {
        _db = db ?? throw new ArgumentNullException(nameof(db));
        _zaman = zaman ?? TimeProvider.System;
    }

    /// <summary>
    /// Validation runs before AtomikIslem is called, so a malformed request never reaches the
    /// database. The first delegate returns an earlier result for the same IstekId, and the second
    /// one does the real work.
    /// </summary>
    public Task<SatisSonucu> SatisiTamamlaAsync(SatisTamamlaIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        IstegiDogrula(istek);
        return AtomikIslem.CalistirAsync(_db, c => MevcutSonucuGetirAsync(istek, c), c => IsleAsync(istek, c), ct);
    }

    private async Task<SatisSonucu> IsleAsync(SatisTamamlaIstegi istek, CancellationToken ct)
    {
        // All stored timestamps use this UTC instant. The local wall-clock value below is used
        // only for campaign time rules and for finding local midnight for call numbers.
        var simdi = _zaman.GetUtcNow().UtcDateTime;
        var yerel = TimeZoneInfo.ConvertTime(_zaman.GetUtcNow(), _zaman.LocalTimeZone).DateTime;
        var uyarilar = new List<string>();
        // Settings are read once and reused for the credit-limit, negative-stock and loyalty
        // decisions further down.
        var ayar = await new AyarServisi(_db, _zaman).GetirAsync(ct);

        // The till, shift and customer are loaded tracked: SonFisSirasi, BeklenenNakit, Bakiye and
        // Puan are changed on these instances and written by the single SaveChangesAsync.
        var kasa = await _db.Kasalar.FirstOrDefaultAsync(k => k.Id == istek.KasaId && k.Aktif, ct)
                   ?? throw Hata(SatisHataKodu.KasaBulunamadi, "Kasa bulunamadı veya pasif.");
        var vardiya = await _db.Vardiyalar.FirstOrDefaultAsync(v => v.KasaId == kasa.Id && v.Durum == VardiyaDurumu.Acik, ct)
                      ?? throw Hata(SatisHataKodu.VardiyaYok, "Bu kasada açık vardiya yok. Satış için önce vardiya açın.");
        var personel = await PersonelYetkileri.GetirAsync(_db, istek.PersonelId, ct)
                       ?? throw Hata(SatisHataKodu.PersonelBulunamadi, "Personel bulunamadı veya pasif.");

        Musteri? musteri = null;
        if (istek.MusteriId is { } musteriId)
            musteri = await _db.Musteriler.FirstOrDefaultAsync(m => m.Id == musteriId && m.Aktif, ct)
                      ?? throw Hata(SatisHataKodu.MusteriBulunamadi, "Müşteri bulunamadı veya pasif.");

        // ── Ürünler ve satırlar ─────────────────────────────────────────────
        var urunIdleri = istek.Satirlar.Select(s => s.UrunId).Distinct().ToList();
        // Products are loaded untracked. Their stock is never changed through these objects, only
        // by the ExecuteUpdateAsync loop after saving.
        var urunler = await _db.Urunler.AsNoTracking()
            .Include(u => u.Birim).Include(u => u.KdvOrani).Include(u => u.Barkodlar)
            .Where(u => urunIdleri.Contains(u.Id))
            .ToDictionaryAsync(u => u.Id, ct);
        var ozellikIdleri = istek.Satirlar.SelectMany(s => s.OzellikIdleri).Distinct().ToList();
        // The query is skipped when no line selected any option. The filter keeps only active
        // options, so a deactivated option is missing from the map and rejected in the loop.
        var ozellikler = ozellikIdleri.Count == 0
            ? new Dictionary<Guid, UrunOzelligi>()
            : await _db.UrunOzellikleri.AsNoTracking()
                .Where(o => ozellikIdleri.Contains(o.Id) && o.Aktif)
                .ToDictionaryAsync(o => o.Id, ct);
        // Campaign rules are loaded lazily, at most once, and only if some line carries a campaign
        // discount without a pre-approved campaign name.
        IReadOnlyList<KampanyaKurali>? kurallar = null;

        // A receipt-level manual discount alone already requires the discount permission; a manual
        // line discount sets this flag as well.
        var elleIndirim = istek.FisIndirimi > 0;
        var fiyatDegisti = false;
        var satirlar = new List<SatisSatiri>(istek.Satirlar.Count);
        var sira = 0;
        foreach (var s in istek.Satirlar)
        {
            if (!urunler.TryGetValue(s.UrunId, out var urun) || !urun.Aktif || urun.SatisaKapali)
                throw Hata(SatisHataKodu.UrunBulunamadi, "Sepetteki bir ürün bulunamadı ya da satışa kapalı.");
            // Quantities are in thousandths. For a unit without decimals, 2000 (two pieces)
            // passes, while 1500 gives a remainder of 500 and is rejected.
            if (!urun.Birim.OndalikliMi && s.Miktar % 1000 != 0)
                throw Hata(SatisHataKodu.MiktarGecersiz, $"'{urun.Ad}' yalnızca tam sayı miktarla satılabilir.");

            // Adisyondan gelen satırın (OzellikKopyasi dolu) fiyatı ve indirimi sipariş alınırken
            // onaylanmıştı; burada yeniden sorulmaz.
            var onayli = s.OzellikKopyasi is not null;
            // The barcode counts only if it belongs to this product. A special price on it
            // replaces the product's sale price after conversion with the barcode's multiplier.
            var barkod = s.OkutulanBarkod is { Length: > 0 } b ? urun.Barkodlar.FirstOrDefault(x => x.Barkod == b) : null;
            var taban = barkod?.OzelFiyat is { } op ? Hesaplama.BirimFiyataCevir(op, barkod.Carpan) : urun.SatisFiyati;
            List<SecilenOzellik> secilen = [];
            if (s.OzellikKopyasi is { } kopya)
                secilen.AddRange(kopya);
            else
                foreach (var id in s.OzellikIdleri)
                {
                    // An option must still exist and be active, and it must either be tied to no
                    // product or be tied to this exact product.
                    if (!ozellikler.TryGetValue(id, out var o) || (o.UrunId is { } ou && ou != urun.Id))
                        throw Hata(SatisHataKodu.GecersizIstek, $"'{urun.Ad}' için seçilen bir özellik artık geçerli değil.");
                    // The option's extra price is derived from its own settings and the line's
                    // base price, so it follows a barcode special price too.
                    secilen.Add(new SecilenOzellik(o.GrupAdi, o.Ad,
                        SepetHesabi.EtkinEkFiyat(o.EkFiyat, o.PorsiyonKatsayisi, o.Malzemesiz, taban), o.Id));
                }

            var listeFiyati = taban + secilen.Sum(o => o.EkFiyat);
            // A price sent by the client overrides the list price. It counts as a price change
            // needing permission unless the line is pre-approved or the product is weighed.
            var birimFiyat = s.BirimFiyat ?? listeFiyati;
            if (birimFiyat < 0)
                throw Hata(SatisHataKodu.FiyatGecersiz, $"'{urun.Ad}' fiyatı negatif olamaz.");
            if (!onayli && !urun.TeraziliMi && birimFiyat != listeFiyati)
                fiyatDegisti = true;

            var brut = Hesaplama.SatirBrutu(s.Miktar, birimFiyat);
            var kampanyaAdi = s.OnayliKampanyaAdi;
            // When the campaign discount is not pre-approved, it must match the current rules
            // exactly: the rule must exist, cover the line, be valid at local time and give the
            // same amount. Any difference aborts the whole sale.
            if (s.KampanyaIndirimi > 0 && kampanyaAdi is null)
            {
                // Ekrandaki kampanya indirimi, o anki aktif kurallarla yeniden hesaplanır.
                kurallar ??= await KampanyaServisi.AktifKurallarAsync(_db, ct);
                var kural = kurallar.FirstOrDefault(k => k.Id == s.KampanyaId);
                var satir = new KampanyaSatiri(urun.Id, urun.KategoriId, s.Miktar, birimFiyat, urun.Birim.OndalikliMi);
                if (kural is null || !KampanyaMotoru.KapsamUygun(kural, satir) || !KampanyaMotoru.ZamanUygun(kural, yerel)
                    || KampanyaMotoru.IndirimHesapla(kural, satir) != s.KampanyaIndirimi)
                    throw Hata(SatisHataKodu.KampanyaSepettenDustu, $"'{urun.Ad}' satırındaki kampanya artık geçerli değil.");
                kampanyaAdi = kural.Ad;
            }
            // Both discounts together may not exceed the gross line amount. For example, gross
            // 1000 with 300 manual and 800 campaign gives 1100 and is rejected, while 300 and 700
            // is accepted.
            if (s.SatirIndirimi < 0 || s.KampanyaIndirimi < 0 || s.SatirIndirimi + s.KampanyaIndirimi > brut)
                throw Hata(SatisHataKodu.IndirimGecersiz, $"'{urun.Ad}' satır indirimi satır tutarını aşamaz.");
            if (!onayli && s.SatirIndirimi > 0)
                elleIndirim = true;

            // SatirIndirimi holds manual plus campaign discount. SatirToplami is already net of
            // both, and receipt-level shares are subtracted from it later.
            satirlar.Add(new SatisSatiri
            {
                SiraNo = ++sira,
                UrunId = urun.Id,
                UrunAdi = urun.Ad,
                OkutulanBarkod = s.OkutulanBarkod,
                Miktar = s.Miktar,
                BirimFiyat = birimFiyat,
                KdvOrani = urun.KdvOrani.Oran,
                KampanyaAdi = s.KampanyaIndirimi > 0 ? kampanyaAdi : null,
                KampanyaIndirimi = s.KampanyaIndirimi,
                SatirIndirimi = s.SatirIndirimi + s.KampanyaIndirimi,
                SatirToplami = brut - s.SatirIndirimi - s.KampanyaIndirimi,
                OzelliklerJson = SatirOzellikleri.Yaz(secilen),
            });
        }

        // ── Fiş geneli indirimler: kupon, damga, puan, elle ─────────────────
        var net = satirlar.Sum(x => x.SatirToplami);
        // The coupon is validated against the net after line discounts, and its computed discount
        // must equal the amount the screen showed. A coupon amount without a coupon code is
        // refused.
        Kupon? kupon = null;
        if (!string.IsNullOrWhiteSpace(istek.KuponKodu))
        {
            KuponSonucu ks;
            try { ks = await new KuponServisi(_db, _zaman).DogrulaAsync(istek.KuponKodu, net, musteri?.Id, ct); }
            catch (KuponIslemException ex) { throw Hata(SatisHataKodu.KuponGecersiz, ex.Message); }
            if (ks.Indirim != istek.KuponIndirimi)
                throw Hata(SatisHataKodu.KuponGecersiz, $"Kupon indirimi değişti ({ks.Indirim / 100m:N2} ₺); sepeti yenileyin.");
            // Only the coupon's Id is needed later, for the usage row.
            kupon = await _db.Kuponlar.AsNoTracking().FirstAsync(k => k.Id == ks.KuponId, ct);
        }
        else if (istek.KuponIndirimi != 0)
            throw Hata(SatisHataKodu.GecersizIstek, "Kupon kodu olmadan kupon indirimi verilemez.");

        DamgaKarti? damgaKarti = null;
        // Every line's product is present in the map, because the line loop would have thrown
        // otherwise, so the category lookup below cannot miss.
        var kategoriler = urunler.Values.ToDictionary(u => u.Id, u => u.KategoriId);
        var damgaSatirlari = satirlar.Select(x => new DamgaSatiri(x.UrunId, kategoriler[x.UrunId], x.Miktar, x.BirimFiyat)).ToList();
        if (istek.DamgaKartiId is { } dkId)
        {
            damgaKarti = await _db.DamgaKartlari.AsNoTracking().FirstOrDefaultAsync(k => k.Id == dkId && k.Aktif, ct)
                         ?? throw Hata(SatisHataKodu.DamgaGecersiz, "Damga kartı bulunamadı ya da pasif.");
            if (musteri is null)
                throw Hata(SatisHataKodu.DamgaGecersiz, "Damga kullanmak için müşteri seçin.");
            // The stamp balance is the sum of all earned and spent movements for this customer and
            // card.
            var bakiye = await _db.DamgaHareketleri.Where(h => h.MusteriId == musteri.Id && h.DamgaKartiId == dkId).SumAsync(h => h.Adet, ct);
            if (bakiye < damgaKarti.GerekenDamga)
                throw Hata(SatisHataKodu.DamgaGecersiz, $"'{damgaKarti.Ad}' için yeterli damga yok ({bakiye}/{damgaKarti.GerekenDamga}).");
            var bedava = DamgaServisi.BedavaIndirimi(DamgaServisi.Tanim(damgaKarti), damgaSatirlari);
            // The free-item discount must be positive and must equal the requested amount exactly.
            if (bedava <= 0 || bedava != istek.DamgaIndirimi)
                throw Hata(SatisHataKodu.DamgaGecersiz, $"'{damgaKarti.Ad}' damga indirimi sepetle uyuşmuyor.");
        }
        else if (istek.DamgaIndirimi != 0)
            throw Hata(SatisHataKodu.GecersizIstek, "Damga kartı olmadan damga indirimi verilemez.");

        // Points are spent one to one as money: PuanKullanimi is added straight into the receipt
        // discounts below, in the same units as prices.
        if (istek.PuanKullanimi > 0 && (musteri is null || musteri.Puan < istek.PuanKullanimi))
            throw Hata(SatisHataKodu.PuanYetersiz, "Müşterinin puanı bu kullanım için yetersiz.");

        // Manual, coupon, stamp and point discounts are summed. For example, net 5000 with 500
        // manual and 1000 coupon gives a grand total of 3500, while a sum above 5000 is rejected.
        var fisIndirimleri = istek.FisIndirimi + istek.KuponIndirimi + istek.DamgaIndirimi + istek.PuanKullanimi;
        if (fisIndirimleri > net)
            throw Hata(SatisHataKodu.IndirimGecersiz, "Fiş indirimi, fiş tutarını aşamaz.");
        // The receipt discount is split into one share per line, indexed like satirlar. VAT is
        // recalculated afterwards, because it is inclusive and depends on the final line total.
        var paylar = Hesaplama.IndirimDagit(fisIndirimleri, satirlar.Select(x => x.SatirToplami).ToList());
        for (var i = 0; i < satirlar.Count; i++)
        {
            satirlar[i].SatirIndirimi += paylar[i];
            satirlar[i].SatirToplami -= paylar[i];
            satirlar[i].KdvTutari = Hesaplama.IcKdv(satirlar[i].SatirToplami, satirlar[i].KdvOrani);
        }
        var genelToplam = net - fisIndirimleri;

        // ── Ödemeler ───────────────────────────────────────────────────────
        var odenen = istek.Odemeler.Sum(o => o.Tutar);
        // Payments must equal the grand total exactly. Overpayment in cash is expressed only
        // through AlinanNakit.
        if (odenen != genelToplam)
            throw Hata(SatisHataKodu.OdemeTutariUyusmuyor,
                $"Ödemeler ({odenen / 100m:N2} ₺) fiş tutarına ({genelToplam / 100m:N2} ₺) eşit değil.");
        var nakit = istek.Odemeler.Where(o => o.Tur == OdemeTuru.Nakit).Sum(o => o.Tutar);
        // Change is summed over cash payments that state the cash handed over. For example, 20000
        // received for 17550 gives 2450.
        var paraUstu = istek.Odemeler.Where(o => o.Tur == OdemeTuru.Nakit && o.AlinanNakit is not null)
            .Sum(o => o.AlinanNakit!.Value - o.Tutar);
        var veresiye = istek.Odemeler.Where(o => o.Tur == OdemeTuru.Veresiye).Sum(o => o.Tutar);
        if (veresiye > 0 && musteri is null)
            throw Hata(SatisHataKodu.MusteriBulunamadi, "Veresiye satış için müşteri seçin.");

        // ── Yetki: elle indirim, fiyat değişikliği, veresiye ─────────────────
        Guid? onaylayanId = null;
        // Each required permission is checked separately. The first manager approval returned is
        // kept as the approver for the audit record.
        foreach (var (gerekli, yetki, ad) in new[]
                 {
                     (elleIndirim, Yetki.Indirim, "indirim"),
                     (fiyatDegisti, Yetki.FiyatDegistirme, "fiyat değiştirme"),
                     (veresiye > 0, Yetki.VeresiyeSatis, "veresiye satış"),
                 })
        {
            if (!gerekli) continue;
            // The error factory maps a missing permission to YetkiGerekli and any other failure to
            // PersonelBulunamadi.
            var (_, onay) = await PersonelYetkileri.DogrulaAsync(_db, personel.Id, istek.OnaylayanPersonelId, yetki,
                $"Bu satışta {ad} için yetkiniz yok. Yönetici onayı gerekli.",
                (yetkiYok, mesaj) => Hata(yetkiYok ? SatisHataKodu.YetkiGerekli : SatisHataKodu.PersonelBulunamadi, mesaj), ct);
            onaylayanId ??= onay;
        }

        if (musteri is not null && veresiye > 0)
        {
            // The checked block turns an overflowing balance into an OverflowException instead of
            // a wrapped value.
            var yeniBakiye = checked(musteri.Bakiye + veresiye);
            // A limit of 0 disables the check. Over the limit, the setting "Uyar" turns the error
            // into a warning, and every other value blocks the sale.
            if (musteri.VeresiyeLimiti > 0 && yeniBakiye > musteri.VeresiyeLimiti)
            {
                var mesaj = $"{musteri.Ad}: veresiye limiti ({musteri.VeresiyeLimiti / 100m:N2} ₺) aşılıyor.";
                if (ayar.Metin("Veresiye.LimitAsimi") != "Uyar")
                    throw Hata(SatisHataKodu.VeresiyeLimitiAsildi, mesaj);
                uyarilar.Add(mesaj);
            }
            musteri.Bakiye = yeniBakiye;
        }

        // ── Fiş ve çağrı numarası ──────────────────────────────────────────
        kasa.SonFisSirasi++;
        // The receipt number is the till code plus the incremented counter padded to six digits:
        // till K1 with counter 42 gives K1-000042.
        var fisNo = $"{kasa.KasaKodu}-{kasa.SonFisSirasi:D6}";
        int? cagriNo = null;
        if (istek.CagriNoUret)
        {
            // Call numbers restart every local day. Today's highest number plus one is used, so 17
            // becomes 18, and a day with no call numbers starts at 1.
            var gunBasi = TimeZoneInfo.ConvertTimeToUtc(yerel.Date, _zaman.LocalTimeZone);
            cagriNo = (await _db.Satislar.Where(x => x.Tarih >= gunBasi && x.CagriNo != null)
                .MaxAsync(x => x.CagriNo, ct) ?? 0) + 1;
        }

        // ── Stok ve maliyet (reçeteye göre) ────────────────────────────────
        var receteServisi = new ReceteServisi(_db);
        // Costs and stock deductions follow each product's recipe. A product without a cost entry
        // gets the default value, and deductions for the same item from several lines are merged
        // into one movement.
        var receteler = await receteServisi.RecetelerAsync(urunIdleri, ct);
        var maliyetler = await receteServisi.BirimMaliyetleriAsync(urunIdleri, receteler, ct);
        foreach (var x in satirlar)
            x.BirimMaliyet = maliyetler.GetValueOrDefault(x.UrunId);
        var dusumler = ReceteServisi.StokDusumleriniHesapla(satirlar.Select(x => (x.UrunId, x.Miktar)), receteler)
            .GroupBy(d => d.UrunId).Select(g => (UrunId: g.Key, Miktar: g.Sum(d => d.Miktar))).ToList();
        var stokKurali = ayar.Metin("Stok.NegatifStokKurali");
        // With "Izin" no stock check runs. "Engelle" aborts on the first shortage, and any other
        // value records a warning per short item.
        if (stokKurali != "Izin")
        {
            var dusulenIdler = dusumler.Select(d => d.UrunId).ToList();
            var stoklar = await _db.Urunler.AsNoTracking().Where(u => dusulenIdler.Contains(u.Id))
                .Select(u => new { u.Id, u.Ad, u.MevcutStok }).ToDictionaryAsync(u => u.Id, ct);
            foreach (var d in dusumler.Where(d => stoklar.TryGetValue(d.UrunId, out var u) && u.MevcutStok < d.Miktar))
            {
                var mesaj = $"'{stoklar[d.UrunId].Ad}' stoğu yetersiz (mevcut {stoklar[d.UrunId].MevcutStok / 1000m:0.###}).";
                if (stokKurali == "Engelle")
                    throw Hata(SatisHataKodu.StokYetersiz, mesaj);
                uyarilar.Add(mesaj);
            }
        }

        // The sale's Id is the request's IstekId, which is what lets MevcutSonucuGetirAsync find
        // it when the request is repeated. AraToplam is the gross before every discount.
        var satis = new Satis
        {
            Id = istek.IstekId,
            FisNo = fisNo,
            CagriNo = cagriNo,
            Tur = SatisTuru.Satis,
            Durum = SatisDurumu.Tamamlandi,
            Kanal = istek.Kanal,
            KasaId = kasa.Id,
            VardiyaId = vardiya.Id,
            PersonelId = personel.Id,
            MusteriId = musteri?.Id,
            AraToplam = satirlar.Sum(x => x.SatirToplami + x.SatirIndirimi),
            IndirimToplam = satirlar.Sum(x => x.SatirIndirimi),
            KdvToplam = satirlar.Sum(x => x.KdvTutari),
            GenelToplam = genelToplam,
            Aciklama = istek.Aciklama,
            Tarih = simdi,
            KapanisZamani = simdi,
        };
        foreach (var x in satirlar) satis.Satirlar.Add(x);
        // Change is stored per cash payment so a repeated request can rebuild the total change
        // from the saved rows.
        foreach (var o in istek.Odemeler)
            satis.Odemeler.Add(new Odeme
            {
                Tur = o.Tur,
                Tutar = o.Tutar,
                AlinanNakit = o.AlinanNakit,
                ParaUstu = o.Tur == OdemeTuru.Nakit && o.AlinanNakit is { } a ? a - o.Tutar : null,
                ReferansNo = o.ReferansNo,
                OzelOdemeTuruId = o.OzelOdemeTuruId,
            });
        _db.Satislar.Add(satis);

        // Stock movements are negative and point back to the sale and receipt number; the stock
        // balance itself is updated separately after saving.
        foreach (var d in dusumler)
            _db.StokHareketleri.Add(new StokHareketi
            {
                UrunId = d.UrunId,
                Tur = StokHareketTuru.Satis,
                Miktar = -d.Miktar,
                KaynakBelgeTuru = KaynakBelgeTuru.Satis,
                KaynakBelgeId = satis.Id,
                KasaId = kasa.Id,
                PersonelId = personel.Id,
                Tarih = simdi,
                Aciklama = fisNo,
            });

        // Only cash increases the drawer total expected at shift close.
        if (nakit > 0)
            vardiya.BeklenenNakit = checked(vardiya.BeklenenNakit + nakit);

        // ── Cari, puan, kupon, damga ───────────────────────────────────────
        if (musteri is not null)
        {
            if (veresiye > 0)
                _db.CariHareketler.Add(new CariHareket
                {
                    MusteriId = musteri.Id, Tur = CariHareketTuru.Borc, Tutar = veresiye, SatisId = satis.Id,
                    VardiyaId = vardiya.Id, PersonelId = personel.Id, Aciklama = $"Veresiye satış {fisNo}",
                });
            if (istek.PuanKullanimi > 0)
                PuanYaz(musteri, satis, PuanHareketTuru.Harcama, -istek.PuanKullanimi, $"{fisNo}: puanla ödeme", simdi);
            // Points are earned only when loyalty is enabled, from the grand total after all
            // discounts, using the configured rate with a divisor of 10000.
            var kazanim = ayar.Mantik("Sadakat.Aktif") ? Hesaplama.Oransal(genelToplam, ayar.Sayi("Sadakat.KazanimOrani"), 10000) : 0;
            if (kazanim > 0)
                PuanYaz(musteri, satis, PuanHareketTuru.Kazanim, kazanim, $"{fisNo}: kazanılan puan", simdi);

            // Every active stamp card is evaluated. For the card used in this sale, the required
            // stamps are subtracted from those earned, so earning 1 on a card needing 10 records
            // -9.
            foreach (var kart in await _db.DamgaKartlari.AsNoTracking().Where(k => k.Aktif).ToListAsync(ct))
            {
                var kullanildi = kart.Id == damgaKarti?.Id;
                var adet = DamgaServisi.KazanimHesapla(DamgaServisi.Tanim(kart), damgaSatirlari, kullanildi)
                           - (kullanildi ? kart.GerekenDamga : 0);
                if (adet != 0)
                    _db.DamgaHareketleri.Add(new DamgaHareketi
                    {
                        DamgaKartiId = kart.Id, MusteriId = musteri.Id, SatisId = satis.Id, Adet = adet, Zaman = simdi,
                    });
            }
        }
        if (kupon is not null)
            _db.KuponKullanimlari.Add(new KuponKullanimi
            {
                KuponId = kupon.Id, MusteriId = musteri?.Id, SatisId = satis.Id, Indirim = istek.KuponIndirimi, Zaman = simdi,
            });

        // ── Denetim ────────────────────────────────────────────────────────
        if (elleIndirim || fiyatDegisti || onaylayanId is not null)
            _db.DenetimKayitlari.Add(new DenetimKaydi
            {
                Islem = fiyatDegisti ? DenetimIslemi.FiyatDegisikligi : DenetimIslemi.Indirim,
                PersonelId = personel.Id,
                OnaylayanPersonelId = onaylayanId,
                KasaId = kasa.Id,
                VarlikTuru = "Satis",
                VarlikId = satis.Id,
                YeniDeger = genelToplam.ToString(),
                Aciklama = $"{fisNo} · indirim {satis.IndirimToplam / 100m:N2} ₺"
                           + (fiyatDegisti ? " · elle fiyat" : "") + (veresiye > 0 ? " · veresiye" : ""),
            });
        // The stock-warning audit row is written only under the warning rule and only when the
        // sale deducted stock. It joins every collected warning into its text.
        if (uyarilar.Count > 0 && stokKurali == "Uyar" && dusumler.Count > 0)
            _db.DenetimKayitlari.Add(new DenetimKaydi
            {
                Islem = DenetimIslemi.NegatifStokUyarisi, PersonelId = personel.Id, KasaId = kasa.Id,
                VarlikTuru = "Satis", VarlikId = satis.Id, Aciklama = $"{fisNo}: " + string.Join(" ", uyarilar),
            });

        // One save writes the sale and all queued rows along with the tracked till, shift and
        // customer changes.
        await _db.SaveChangesAsync(ct);

        // Stok bakiyesi SQL'de atomik azaltılır; eşzamanlı satışlar birbirinin üstüne yazmaz.
        foreach (var d in dusumler)
        {
            var miktar = d.Miktar;
            // Stock is decremented in SQL so concurrent sales do not overwrite each other. Query
            // filters are bypassed so filtered products are still updated, and the version and
            // update time are bumped.
            var n = await _db.Urunler.IgnoreQueryFilters().Where(u => u.Id == d.UrunId)
                .ExecuteUpdateAsync(x => x
                    .SetProperty(u => u.MevcutStok, u => u.MevcutStok - miktar)
                    .SetProperty(u => u.Surum, u => u.Surum + 1)
                    .SetProperty(u => u.GuncellemeZamani, simdi), ct);
            // Zero affected rows means the product row is gone. The exception leaves IsleAsync
            // like any other error.
            if (n != 1)
                throw Hata(SatisHataKodu.UrunBulunamadi, "Stok güncellenirken bir ürün bulunamadı.");
        }

        // The false flag marks a newly created sale rather than a replay of an earlier request.
        return new SatisSonucu(satis.Id, fisNo, genelToplam, paraUstu, false, uyarilar) { CagriNo = cagriNo };
    }

    /// <summary>
    /// The movement row and the tracked customer's point balance are changed together. Spending
    /// passes a negative amount.
    /// </summary>
    private void PuanYaz(Musteri musteri, Satis satis, PuanHareketTuru tur, long puan, string aciklama, DateTime simdi)
    {
        _db.PuanHareketleri.Add(new PuanHareketi
        {
            MusteriId = musteri.Id, SatisId = satis.Id, PersonelId = satis.PersonelId, Tur = tur, Puan = puan,
            Zaman = simdi, Aciklama = aciklama,
        });
        musteri.Puan += puan;
    }

    private async Task<SatisSonucu?> MevcutSonucuGetirAsync(SatisTamamlaIstegi istek, CancellationToken ct)
    {
        // The lookup ignores query filters so an earlier record with this Id is found whatever its
        // state.
        var mevcut = await _db.Satislar.AsNoTracking().IgnoreQueryFilters()
            .Include(s => s.Odemeler)
            .FirstOrDefaultAsync(s => s.Id == istek.IstekId, ct);
        if (mevcut is null)
            return null;
        // The Id may already belong to a record of another type, such as a return; that record is
        // rejected rather than reported as this sale.
        if (mevcut.Tur != SatisTuru.Satis)
            throw Hata(SatisHataKodu.GecersizIstek, "Bu istek kimliği başka bir kayıtta kullanılmış.");
        // A replay returns the stored receipt data and change with the true flag and no warnings,
        // because warnings are not stored.
        return new SatisSonucu(mevcut.Id, mevcut.FisNo, mevcut.GenelToplam,
            mevcut.Odemeler.Sum(o => o.ParaUstu ?? 0), true, Array.Empty<string>()) { CagriNo = mevcut.CagriNo };
    }

    /// <summary>İsteğin biçimi; veritabanına dokunmadan, transaction açılmadan reddedilir.</summary>
    private static void IstegiDogrula(SatisTamamlaIstegi istek)
    {
        if (istek.IstekId == Guid.Empty)
            throw Hata(SatisHataKodu.GecersizIstek, "İstek kimliği boş olamaz.");
        if (istek.Satirlar is not { Count: > 0 })
            throw Hata(SatisHataKodu.GecersizIstek, "Sepet boş.");
        // Null lines and zero or negative quantities are refused here; unit rules are checked
        // later, once products are loaded.
        if (istek.Satirlar.Any(s => s is null || s.Miktar <= 0))
            throw Hata(SatisHataKodu.MiktarGecersiz, "Miktar sıfırdan büyük olmalıdır.");
        if (istek.FisIndirimi < 0 || istek.KuponIndirimi < 0 || istek.DamgaIndirimi < 0 || istek.PuanKullanimi < 0)
            throw Hata(SatisHataKodu.IndirimGecersiz, "İndirim negatif olamaz.");
        foreach (var o in istek.Odemeler ?? [])
        {
            // Each payment needs a defined type and a positive amount.
            if (o is null || !Enum.IsDefined(o.Tur) || o.Tutar <= 0)
                throw Hata(SatisHataKodu.OdemeGecersiz, "Geçersiz ödeme satırı.");
            // A received-cash amount is allowed only on cash payments and must cover the payment:
            // 5000 received for a 6000 payment is refused.
            if (o.AlinanNakit is { } a && (o.Tur != OdemeTuru.Nakit || a < o.Tutar))
                throw Hata(SatisHataKodu.OdemeGecersiz, "Alınan nakit, nakit ödeme tutarından az olamaz.");
        }
    }

    /// <summary>
    /// The exception is built rather than thrown, so call sites can write throw Hata(...) in
    /// statements and in ?? throw expressions.
    /// </summary>
    private static SatisIslemException Hata(SatisHataKodu kod, string mesaj) => new(kod, mesaj);
}
