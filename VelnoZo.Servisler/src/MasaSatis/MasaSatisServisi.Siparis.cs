/*
 * Saves a client's full order snapshot against the open ticket of a table, either creating the
 * ticket or reconciling its stored items with the request. The table is resolved first, then the
 * staff member and optional approver, then the open ticket, which is checked against the client's
 * expected ticket id and version. Missing items are soft-deleted, matching items are updated, and
 * new items are priced, discounted and given campaign and course data. Permission flags and audit
 * entries are collected along the way and checked only after every line is processed, so a
 * rejected permission stops the save before anything is written. After saving, the change tracker
 * is cleared and the ticket is reloaded for the result unless it is no longer open.
 */
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.Kampanyalar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Ortak;
using VelnoZo.Servisler.Satislar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.MasaSatis;

public sealed partial class MasaSatisServisi
{
    // ---------------- SİPARİŞ KAYDET / GÜNCELLE ----------------

    private async Task<SiparisKaydetSonucu> SiparisIsleAsync(
        SiparisKaydetIstegi istek, CancellationToken ct)
    {
        // MasaId == Empty → istemci etiketi: adisyonun kayıtlı masası kullanılır,
        // yoksa sunucu kendi sanal masasını ayırır.
        var masaId = istek.MasaId;
        // With no table id, the table comes from the requested ticket row; only when no such row
        // exists is a virtual table allocated.
        if (masaId == Guid.Empty)
        {
            // Projecting to Guid? makes FirstOrDefaultAsync return null for a missing ticket
            // rather than an empty Guid, so the ??= below can tell the two apart.
            var atanacak = await _db.Adisyonlar.Where(a =>
                a.Id == istek.AdisyonId)
                .Select(a => (Guid?)a.MasaId)
                .FirstOrDefaultAsync(ct);

            atanacak ??= (await SanalMasaAyirAsync(ct)).Id;
            masaId = atanacak.Value;
        }
        // The clock is read once so that opening, item, course and closing times written in this
        // call are all equal.
        var simdi = Simdi;
        
        // Tracked entities are searched first, so a table already held by the context, including
        // one added but not yet saved, is found without a query.
        var masa = _db.Masalar.Local.FirstOrDefault(m => m.Id == masaId)
            ?? await _db.Masalar.FirstOrDefaultAsync(m => m.Id == masaId, ct)
            ?? throw Hata(MasaHataKodu.MasaBulunamadi, "Hatalı masa: masa bulunamadı.");
        // An inactive table is reported with the same not-found code as a missing one.
        if (!masa.Aktif)
            throw Hata(MasaHataKodu.MasaBulunamadi, $"{MasaAdi(masa)} pasif.");

        // Sanal masaya Masa kanalıyla sipariş yazılamaz.
        if (masa.Sanal && istek.Kanal == SatisKanali.Masa)
            throw Hata(MasaHataKodu.GecersizIstek, "Gel-Al / Paket siparişi masa olarak kaydedilemez.");

        // The approver is loaded only when the request names one; it is passed to YetkiDenetle
        // later, after all required permissions are known.
        var personel = await PersonelYetkileri.GetirAsync(_db, istek.PersonelId, ct)
            ?? throw Hata(MasaHataKodu.PersonelBulunamadi, "Personel bulunamadı veya pasif.");
        Personel? onaylayan = null;
        if (istek.OnaylayanPersonelId is { } onayId)
            onaylayan = await PersonelYetkileri.GetirAsync(_db, onayId, ct)
                ?? throw Hata(MasaHataKodu.PersonelBulunamadi, "Onaylayan personel bulunamadı veya pasif.");

        // Items are included because the reconciliation below compares them with the request and
        // adds new ones to this collection.
        var adisyon = await _db.Adisyonlar.Include(a => a.Kalemler)
            .FirstOrDefaultAsync(a => a.MasaId == masa.Id && a.Durum == AdisyonDurumu.Acik, ct);
        // An existing open ticket must match both the client's ticket id and the version it last
        // saw; either mismatch rejects the whole request.
        if (adisyon != null)
        {
            // Masadaki açık adisyon istemcinin bildiğinden farklıysa ya da sürümü
            // değiştiyse başka kasa araya girmiştir.
            if (adisyon.Id != istek.AdisyonId
                || istek.BeklenenSurum != adisyon.Surum)
                throw Hata(MasaHataKodu.BaskaKasadaDegisti, BaskaKasaMesaji);
            // On a virtual table the customer name and phone can be changed; a value that comes
            // back null from Kirp leaves the stored one in place.
            if (masa.Sanal && (istek.MusteriAdi != null || istek.MusteriTelefon != null))
            {
                adisyon.MusteriAdi = Kirp(istek.MusteriAdi, 100) ?? adisyon.MusteriAdi;
                adisyon.MusteriTelefon = Kirp(istek.MusteriTelefon, 30) ?? adisyon.MusteriTelefon;
            }
        }
        else
        {
            // No open ticket is on this table, yet a row with the requested id exists (query
            // filters ignored), so the client is writing to a ticket that is no longer open here.
            if (await _db.Adisyonlar.AsNoTracking().IgnoreQueryFilters()
                    .FirstOrDefaultAsync(a => a.Id == istek.AdisyonId, ct) != null)
                throw Hata(MasaHataKodu.AdisyonKapali, "Bu adisyon kapatılmış. Masayı yeniden açın.");
            // A new ticket needs at least one item; an existing one may be emptied, which cancels
            // it further down.
            if (istek.Kalemler.Count == 0)
                throw Hata(MasaHataKodu.GecersizIstek, "Adisyona en az bir ürün ekleyin.");

            // The client chooses the ticket id, so a retried request targets the same ticket.
            adisyon = new Adisyon
            {
                Id = istek.AdisyonId,
                MasaId = masa.Id,
                Durum = AdisyonDurumu.Acik,
                AcilisZamani = simdi,
                AcanPersonelId = personel.Id,
                // Kanal: sanal masa için istemciden, fiziksel masa için ZORLA Masa.
                Kanal = masa.Sanal ? istek.Kanal : SatisKanali.Masa,
            };
            // Only virtual-table tickets get an order number and customer fields.
            if (masa.Sanal)
            {
                // Sipariş numarası gün başından itibaren sanal kanallarda artar.
                var gunBasi = GunBasiUtc(simdi);
                // Rows hidden by query filters still count toward the day's highest number.
                // Example: numbers 7 and 12 already used today give 13; none today gives 1.
                var ustSiparisNo = await _db.Adisyonlar.IgnoreQueryFilters()
                    .Where(a => a.Kanal != SatisKanali.Masa
                             && a.AcilisZamani >= gunBasi
                             && a.SiparisNo != null)
                    .MaxAsync(a => (int?)a.SiparisNo, ct) ?? 0;
                adisyon.SiparisNo = ustSiparisNo + 1;
                adisyon.MusteriAdi = Kirp(istek.MusteriAdi, 100);
                adisyon.MusteriTelefon = Kirp(istek.MusteriTelefon, 30);
                // Delivery orders also start in the Alindi state and take the customer id and an
                // address limited to 500 characters.
                if (adisyon.Kanal == SatisKanali.Paket)
                {
                    adisyon.PaketDurumu = Data.Varliklar.PaketDurumu.Alindi;
                    adisyon.MusteriId = istek.MusteriId;
                    adisyon.TeslimatAdresi = Kirp(istek.TeslimatAdresi, 500);
                }
            }
            _db.Adisyonlar.Add(adisyon);
        }

        // The label is used as the prefix of every audit description written below.
        var etiket = Etiket(masa, adisyon);

        // Katalog + her satırın özellik havuzu.
        var urunIdleri = istek.Kalemler.Select(k => k.UrunId).Distinct().ToList();
        // Products are loaded untracked with unit and VAT rate; Distinct keeps the id list short
        // when the same product appears on several lines.
        var urunler = await _db.Urunler.AsNoTracking()
            .Include(u => u.Birim).Include(u => u.KdvOrani)
            .Where(u => urunIdleri.Contains(u.Id)).ToDictionaryAsync(u => u.Id, ct);
        // Feature pools and groups are loaded once for the whole request; groups are loaded only
        // for products whose lines carry features.
        var havuzlar = await OzellikKurallari.YukleAsync(
            _db, istek.Kalemler.SelectMany(k => k.OzellikIdleri), ct);
        var gruplar = await OzellikKurallari.GruplariYukleAsync(_db,
            istek.Kalemler.Where(k => k.OzellikIdleri.Count > 0).Select(k => k.UrunId), ct);
        // Only live items take part; soft-deleted items can neither be matched nor deleted again.
        var mevcutlar = adisyon.Kalemler.Where(k => k.Silindi == false)
            .ToDictionary(k => k.Id);
        // Lines are keyed by item id, so a request repeating the same KalemId makes ToDictionary
        // throw.
        var istenen = istek.Kalemler.ToDictionary(k => k.KalemId);

        // Audit entries are collected without personnel or approver ids, which are stamped on
        // after the permission checks.
        var denetim = new List<DenetimKaydi>();
        // These flags record which permissions the changes need; nothing is checked until every
        // line has been processed.
        var izinSil = false; var izinSatirIkram = false; var izinFiyat = false;

        // MARS kayıt anında normallenir.
        var ayarlar = await new AyarServisi(_db, null).GetirAsync(ct);
        // The courses currently on hold among live items decide whether a new or re-coursed item
        // must also wait.
        var marsKurallari = MarsKurallari.Oku(ayarlar);
        var bekleyenKurslar = adisyon.Kalemler
            .Where(k => k.Silindi == false && k.MarsBekliyor).Select(k => k.Kurs)
            .ToHashSet(MarsKurallari.Karsilastirici);

        // The cancel reason is shared by every deletion and reduction in this request, and its
        // suffix is appended to their audit text.
        var iptalSebebi = Kirp(istek.IptalSebebi, 200);
        var sebepEki = iptalSebebi == null ? "" : $" — sebep: {iptalSebebi}";
        var silinen = 0; var guncellenen = 0; var yazilan = 0;

        // Kampanya kuralları yalnız yeni kalem ya da kampanyalı mevcut kalem
        // varsa yüklenir.
        var kampanyalar = istek.Kalemler.Any(k => !mevcutlar.ContainsKey(k.KalemId)) ||
            mevcutlar.Values.Any(k => k.KampanyaIndirimi > 0)
            ? (await _db.Kampanyalar.AsNoTracking().ToListAsync(ct))
                .Select(KampanyaKurali.Kopya).ToList()
            : new List<KampanyaKurali>();
        // Campaign selection for new items is given the current time in the configured local zone
        // rather than UTC.
        var simdiYerel = TimeZoneInfo.ConvertTimeFromUtc(
            DateTime.SpecifyKind(simdi, DateTimeKind.Utc), _zaman.LocalTimeZone);

        // İstekte artık olmayan kalemler silinir; ödeme alındıysa reddedilir.
        foreach (var silinecek in mevcutlar.Values.Where(k => !istenen.ContainsKey(k.Id)))
        {
            // An item absent from the request is deleted, but any paid quantity makes the whole
            // request fail.
            if (silinecek.OdenenMiktar > 0)
                throw Hata(MasaHataKodu.OdenmisKalem,
                    $"'{silinecek.UrunAdi}' kaleminin ödemesi alınmış; silinemez.");
            // Deletion is a soft flag; the row stays and leaves the total because only items with
            // Silindi false are summed at the end.
            silinecek.Silindi = true;
            silinecek.IptalSebebi = iptalSebebi;
            izinSil = true;
            denetim.Add(Denetim(DenetimIslemi.SatirSilme, "AdisyonKalemi", silinecek.Id,
                silinecek.Miktar.ToString(), "0", $"{etiket}: kalem silindi — {silinecek.UrunAdi}{sebepEki}"));
            silinen++;
        }

        foreach (var g in istek.Kalemler)
        {
            // Every line's product must be in the loaded catalog, including lines for items
            // already on the ticket.
            if (!urunler.TryGetValue(g.UrunId, out var urun))
                throw Hata(MasaHataKodu.UrunBulunamadi, "Adisyondaki bir ürün bulunamadı (silinmiş olabilir).");
            if (g.Miktar <= 0)
                throw Hata(MasaHataKodu.MiktarGecersiz, $"'{urun.Ad}' miktarı sıfırdan büyük olmalıdır.");
            // Example: for a unit that is not decimal, 2000 passes and 1500 is rejected.
            if (!urun.Birim.OndalikliMi && g.Miktar % 1000 != 0)
                throw Hata(MasaHataKodu.MiktarGecersiz, $"'{urun.Ad}' yalnızca tam sayı miktarla eklenebilir.");
            if (g.Indirim < 0)
                throw Hata(MasaHataKodu.IndirimGecersiz, "İndirim negatif olamaz.");

            // A known item id updates that item; any other id goes to the new-item path.
            if (mevcutlar.TryGetValue(g.KalemId, out var kalem))
            {
                if (kalem.UrunId != g.UrunId)
                    throw Hata(MasaHataKodu.GecersizIstek, "Kayıtlı kalemin ürünü değiştirilemez.");

                // The gross is recomputed from the stored unit price, so an update never changes
                // the price.
                var ham = Hesaplama.SatirBrutu(g.Miktar, kalem.BirimFiyat);
                // The manual part of the stored discount is the total discount minus its campaign
                // share, and zero for a complimentary item.
                var mevcutInd = kalem.Ikram ? 0 : kalem.Indirim - kalem.KampanyaIndirimi;
                // When the item has a campaign share and the client resends the same total
                // discount, only the manual part is kept. Example: Indirim 150 with campaign 100
                // gives mevcutInd 50; resending 150 gives 50, sending 80 gives 80.
                var gonderilenInd = g.Ikram ? 0 : kalem.KampanyaIndirimi > 0 && g.Indirim == kalem.Indirim
                    ? mevcutInd : g.Indirim;
                // Kampanya uygunluğu MİKTARA bağlı — yeni miktarla yeniden hesaplanır.
                long onizlenen = 0;
                // The campaign share is recomputed only when the line has neither a comp nor a
                // manual discount; otherwise it drops to zero.
                if (!g.Ikram && gonderilenInd == 0
                    && kalem.KampanyaId is { } kid)
                {
                    // A rule still present recomputes the discount for the new quantity; without
                    // the rule the stored campaign discount is scaled by Oransal from the old
                    // quantity to the new one.
                    var katGuncel = kampanyalar.FirstOrDefault(x => x.Id == kid);
                    if (katGuncel != null)
                        onizlenen = KampanyaMotoru.IndirimHesapla(katGuncel,
                            new KampanyaSatiri(kalem.UrunId, urun.KategoriId,
                                g.Miktar, kalem.BirimFiyat, urun.Birim.OndalikliMi));
                    else
                        // Kural artık yok: mevcut kampanya indirimi miktara oranlanır.
                        onizlenen = Hesaplama.Oransal(kalem.KampanyaIndirimi, g.Miktar, kalem.Miktar);
                }
                // A complimentary item's discount is its whole gross, so its amount becomes zero.
                var gonderilen = g.Ikram ? ham : gonderilenInd + onizlenen;
                if (gonderilen > ham)
                    throw Hata(MasaHataKodu.IndirimGecersiz, $"'{kalem.UrunAdi}' indirimi satır tutarını aşamaz.");

                // A course change is applied only to items still on hold and only when the client
                // sent a course that differs from the stored one under the MARS comparer.
                var istenenKurs = MarsKurallari.Normallestir(g.Kurs, marsKurallari);
                if (kalem.MarsBekliyor && g.Kurs != null
                    && !MarsKurallari.Karsilastirici.Equals(istenenKurs ?? string.Empty, kalem.Kurs ?? string.Empty))
                {
                    kalem.Kurs = istenenKurs;
                    kalem.MarsBekliyor = marsKurallari.Bekletilir(istenenKurs, bekleyenKurslar);
                    guncellenen++;
                    // When the course was the only change, the item is counted as updated and the
                    // remaining checks are skipped.
                    if (g.Miktar == kalem.Miktar && gonderilen == kalem.Indirim
                        && g.Ikram == kalem.Ikram && g.Not == kalem.Not)
                        continue;
                }

                // An unchanged line is skipped and not counted.
                if (g.Miktar == kalem.Miktar && gonderilen == kalem.Indirim
                    && g.Ikram == kalem.Ikram && g.Not == kalem.Not)
                    continue;

                // Ödenmiş kalemin ikram/indirimi DEĞİŞMEZ.
                if (kalem.OdenenMiktar > 0 && (gonderilen != kalem.Indirim || g.Ikram != kalem.Ikram))
                    throw Hata(MasaHataKodu.OdenmisKalem,
                        $"'{kalem.UrunAdi}' kaleminin ödemesi alınmış; ikram / indirim değiştirilemez.");
                // Quantity may fall to the paid amount but not below it.
                if (g.Miktar < kalem.OdenenMiktar)
                    throw Hata(MasaHataKodu.OdenmisKalem,
                        $"'{kalem.UrunAdi}' ödenmiş miktarın ({MiktarMetni(kalem.OdenenMiktar)}) altına indirilemez.");
                // A discounted item with a paid part keeps its quantity, since changing it would
                // alter the discount on paid units.
                if (kalem.OdenenMiktar > 0 && g.Miktar != kalem.Miktar && gonderilen > 0)
                    throw Hata(MasaHataKodu.OdenmisKalem,
                        $"'{kalem.UrunAdi}' indirimli ve kısmen ödenmiş; miktarı değiştirilemez.");

                // A reduction needs the delete permission and is audited with the old and new
                // quantity.
                if (g.Miktar < kalem.Miktar)
                {
                    izinSil = true;
                    kalem.IptalSebebi = iptalSebebi;
                    denetim.Add(Denetim(DenetimIslemi.SatirSilme, "AdisyonKalemi", kalem.Id,
                        kalem.Miktar.ToString(), g.Miktar.ToString(), $"{etiket}: kalem azaltıldı — {kalem.UrunAdi}{sebepEki}"));
                }

                // A change in the manual discount or comp status is audited; permission is needed
                // only when the new state has a discount or comp, so removing one needs none.
                if (gonderilenInd != mevcutInd || g.Ikram != kalem.Ikram)
                {
                    if (gonderilenInd > 0 || g.Ikram) izinSatirIkram = true;
                    // A reason is demanded only when the item becomes complimentary now and the
                    // setting requires it; a missing reason keeps the stored one.
                    var ikramSebebi = g.Ikram ? IkramSebebiDogrula(g, kalem.UrunAdi, ayarlar.Mantik("Masa.SebepZorunlu") && !kalem.Ikram) : null;
                    kalem.IkramSebebi = g.Ikram ? ikramSebebi ?? kalem.IkramSebebi : null;
                    denetim.Add(Denetim(DenetimIslemi.Indirim, "AdisyonKalemi", kalem.Id,
                        kalem.Indirim.ToString(), gonderilen.ToString(),
                        $"{etiket}: {(g.Ikram ? "ikram" : "indirim")} — {kalem.UrunAdi}{(g.Ikram && kalem.IkramSebebi != null ? $" — sebep: {kalem.IkramSebebi}" : "")}"));
                }

                // The stored discount is the manual part plus the recomputed campaign share, and
                // the amount is the gross minus that total.
                kalem.Miktar = g.Miktar;
                kalem.Ikram = g.Ikram;
                kalem.Indirim = gonderilen;
                kalem.KampanyaIndirimi = onizlenen;
                // Kampanya artık indirim üretmiyorsa kalemin kampanya bilgisi temizlenir.
                if (onizlenen == 0 && (g.Ikram || gonderilenInd > 0))
                {
                    // With a comp or manual discount and no campaign share left, the campaign link
                    // is removed from the item.
                    kalem.KampanyaId = null;
                    kalem.KampanyaAdi = null;
                }
                kalem.Tutar = ham - gonderilen;
                kalem.Not = Bos(g.Not);
                guncellenen++;
            }
            else
            {
                // Aynı kalem Id'si zaten kayıtlıysa (tekrarlanan istek) kalem atlanır.
                if (await _db.AdisyonKalemleri.IgnoreQueryFilters()
                    .AnyAsync(x => x.Id == g.KalemId, ct))
                    continue;

                // A new item whose id already exists anywhere, deleted or filtered rows included,
                // has been skipped just above; an inactive product is rejected only for new items.
                if (!urun.Aktif)
                    throw Hata(MasaHataKodu.UrunBulunamadi,
                        $"'{urun.Ad}' satışta değil (pasif).");

                // Features are validated against the loaded pools and groups, and failures are
                // raised through the supplied factory with one of two error codes.
                var ozellikler = OzellikKurallari.Kopya(
                    OzellikKurallari.Dogrula(urun, g.OzellikIdleri, havuzlar,
                        (vs, uyari) => Hata(vs
                            ? MasaHataKodu.UrunOzellikYakin
                            : MasaHataKodu.UrunOzellikRefactor, uyari),
                        gruplar[urun.Id]),
                    true, urun.SatisFiyati);
                var fark = ozellikler.Sum(o => o.EkFiyat);
                // The catalog price is the product price plus the feature surcharges; checked
                // arithmetic throws on overflow instead of wrapping.
                var katalogFiyati = checked(urun.SatisFiyati + fark);
                // A client-supplied unit price replaces the catalog price; only a positive result
                // is accepted.
                var birimFiyat = g.BirimFiyat ?? katalogFiyati;
                if (birimFiyat <= 0)
                    throw Hata(MasaHataKodu.FiyatGecersiz, $"'{urun.Ad}' için fiyat tanımlı değil.");

                // Katalog fiyatından farklı fiyat yetki ister ve denetime yazılır.
                if (birimFiyat != katalogFiyati)
                {
                    // Any price differing from the catalog price needs the price permission and is
                    // audited against the product.
                    izinFiyat = true;
                    denetim.Add(Denetim(DenetimIslemi.FiyatDegisikligi, "Urun", urun.Id,
                        katalogFiyati.ToString(), birimFiyat.ToString(), $"{etiket}: adisyonda fiyat değiştirildi — {urun.Ad}"));
                }

                // A positive price can still give a zero gross for a very small quantity, which is
                // rejected.
                var ham = Hesaplama.SatirBrutu(g.Miktar, birimFiyat);
                if (ham <= 0)
                    throw Hata(MasaHataKodu.MiktarGecersiz, $"'{urun.Ad}' satır tutarı sıfır çıkıyor; miktarı kontrol edin.");
                var ind = g.Ikram ? ham : g.Indirim;
                if (ind > ham)
                    throw Hata(MasaHataKodu.IndirimGecersiz, $"'{urun.Ad}' indirimi satır tutarını aşamaz.");
                var ikramSebebi = g.Ikram ? IkramSebebiDogrula(g, urun.Ad, ayarlar.Mantik("Masa.SebepZorunlu")) : null;
                // A campaign is looked for only at catalog price with no manual discount and no
                // comp.
                var kid = !g.Ikram && g.Indirim == 0 && birimFiyat == katalogFiyati
                    ? KampanyaMotoru.EnIyi(kampanyalar,
                        new KampanyaSatiri(urun.Id, urun.KategoriId,
                            g.Miktar, birimFiyat, urun.Birim.OndalikliMi),
                        simdiYerel)
                    : null;

                // Only a manual discount or comp is audited here; a campaign discount needs no
                // permission.
                if (ind > 0)
                {
                    izinSatirIkram = true;
                    denetim.Add(Denetim(DenetimIslemi.Indirim, "AdisyonKalemi", g.KalemId,
                        "0", ind.ToString(), $"{etiket}: {(g.Ikram ? "ikram" : "indirim")} — {urun.Ad}{(ikramSebebi == null ? "" : $" — sebep: {ikramSebebi}")}"));
                }

                // The VAT rate is copied onto the item, and a product without a rate gets zero.
                adisyon.Kalemler.Add(new AdisyonKalemi
                {
                    Id = g.KalemId,
                    AdisyonId = adisyon.Id,
                    UrunId = urun.Id,
                    UrunAdi = urun.Ad,
                    Miktar = g.Miktar,
                    BirimFiyat = birimFiyat,
                    OzelliklerJson = SatirOzellikleri.Yaz(ozellikler),
                    KdvOrani = urun.KdvOrani?.Oran ?? 0,           // KDV anlık kolon
                    Indirim = ind,
                    Ikram = g.Ikram,
                    Tutar = ham - ind,
                    EklenmeZamani = simdi,
                    EkleyenPersonelId = personel.Id,
                    Not = Bos(g.Not),
                    IkramSebebi = ikramSebebi,
                });
                // The item just added is taken back as the last element so course and campaign
                // data can be set on it.
                var eklenen = adisyon.Kalemler.Last();
                // With MARS off no course is stored; otherwise the line's course, or the product's
                // default, is normalised.
                eklenen.Kurs = marsKurallari.Acik
                    ? MarsKurallari.Normallestir(g.Kurs ?? urun.Kurs, marsKurallari) : null;
                eklenen.MarsBekliyor = marsKurallari.Bekletilir(eklenen.Kurs, bekleyenKurslar);
                // An item with a course that is not held is released immediately and stamped with
                // the current time.
                if (eklenen.Kurs != null && !eklenen.MarsBekliyor) eklenen.MarsZamani = simdi;
                // A matched campaign replaces the zero discount and recomputes the amount from the
                // same gross.
                if (kid != null)
                {
                    eklenen.KampanyaId = kid.KampanyaId;
                    eklenen.KampanyaAdi = Kirp(kid.Ad, 100);
                    eklenen.KampanyaIndirimi = kid.Indirim;
                    eklenen.Indirim = kid.Indirim;
                    eklenen.Tutar = ham - kid.Indirim;
                }
                // Only items actually added are counted; skipped repeats are not.
                yazilan++;
            }
        }

        // The reason check runs after all lines, so one missing reason rejects the whole request.
        if (izinSil && ayarlar.Mantik("Masa.SebepZorunlu") && iptalSebebi == null)
            throw Hata(MasaHataKodu.SebepGerekli,
                "Kayıtlı ürünü silmek / azaltmak için iptal sebebi seçin.");

        // Every needed permission is checked, in the order delete, discount, price; the approver's
        // id, when any of them needed it, is recorded on every audit entry.
        var izinVerenPersonelId = YetkiDenetle(personel, onaylayan, izinSil, Yetki.SatirSilme,
            "Kayıtlı ürünü silmek / azaltmak için yetkiniz yok. Yönetici onayı gerekli.");
        // A later check that returns an approver replaces the earlier one; a null result keeps it.
        izinVerenPersonelId = YetkiDenetle(personel, onaylayan, izinSatirIkram, Yetki.Indirim,
            "İkram / indirim yetkiniz yok. Yönetici onayı gerekli.") ?? izinVerenPersonelId;
        izinVerenPersonelId = YetkiDenetle(personel, onaylayan, izinFiyat, Yetki.FiyatDegistirme,
            "Fiyat değiştirme yetkiniz yok. Yönetici onayı gerekli.") ?? izinVerenPersonelId;

        // All collected entries get the same staff member, approver and register.
        foreach (var d in denetim)
        {
            d.PersonelId = personel.Id;
            d.OnaylayanPersonelId = izinVerenPersonelId;
            // An empty register id is stored as null.
            d.KasaId = istek.KasaId == Guid.Empty ? null : istek.KasaId;
            _db.DenetimKayitlari.Add(d);
        }

        // The total covers live items only, so it falls with every soft deletion.
        var ayrilan = adisyon.Kalemler.Where(k => k.Silindi == false).ToList();
        var toplam = ayrilan.Sum(k => k.Tutar);
        // Payments already taken bound the total from below; the ticket can't be reduced under
        // them.
        if (toplam < adisyon.OdenenToplam)
        {
            throw Hata(MasaHataKodu.OdenmisKalem,
                "Adisyon toplamı alınan ödemelerin altına indirilemez.");
        }
        adisyon.Toplam = toplam;

        // A ticket left with no live items is cancelled and closed by this staff member, with a
        // receipt-cancel audit entry.
        if (ayrilan.Count == 0)
        {
            adisyon.Durum = AdisyonDurumu.Iptal;
            adisyon.KapanisZamani = simdi;
            adisyon.KapatanPersonelId = personel.Id;
            _db.DenetimKayitlari.Add(new DenetimKaydi
            {
                Islem = DenetimIslemi.FisIptali,
                PersonelId = personel.Id,
                OnaylayanPersonelId = izinVerenPersonelId,
                KasaId = istek.KasaId == Guid.Empty ? null : istek.KasaId,
                VarlikTuru = "Adisyon", VarlikId = adisyon.Id,
                Aciklama = $"{etiket}: adisyon boşaltıldı ve iptal edildi{sebepEki}",
            });
        }

        // When the ticket is reported Unchanged, Toplam is flagged modified so the ticket row is
        // still written when only its items changed.
        if (_db.Entry(adisyon).State == EntityState.Unchanged)
            _db.Entry(adisyon).Property(x => x.Toplam).IsModified = true;

        await _db.SaveChangesAsync(ct);
        // Clearing the tracker makes the reload below read the saved data instead of the tracked
        // instances.
        _db.ChangeTracker.Clear();
        // A cancelled ticket returns no ticket, only the added, updated and deleted counts.
        return new SiparisKaydetSonucu(
            adisyon.Durum == AdisyonDurumu.Acik ? await AdisyonGetirAsync(adisyon.Id, ct) : null,
            yazilan, guncellenen, silinen);
    }
}
