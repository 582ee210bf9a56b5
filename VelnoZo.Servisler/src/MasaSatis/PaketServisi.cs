/*
 * Handles phone delivery orders on top of PosDbContext: finding a caller by phone number, saving
 * customers and addresses, rebuilding a past order's lines at today's prices, managing couriers,
 * moving an order through its delivery states and reconciling money per courier. Customers and
 * past orders are both matched by comparing phone numbers after TelefonNormallestir. Every
 * timestamp the class writes comes from Simdi, which reads the injected clock in UTC. Lookups use
 * AsNoTracking, while the save and status methods load tracked entities and commit with a single
 * SaveChangesAsync per call. KuryeMutabakatiAsync builds the rows that MutabakatSatirlari turns
 * into printable text.
 */
using System.Globalization;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.MasaSatis;

/// <summary>
/// Paket servisi akışı: telefonla müşteri bulma, adres kaydı, geçmiş siparişi tekrar etme,
/// kurye yönetimi, durum akışı (Hazırlanıyor → Yolda → Teslim) ve kurye bazlı
/// mutabakat.
/// </summary>
public sealed class PaketServisi
{
    private readonly PosDbContext _db;
    /// <summary>
    /// Clock source for every timestamp written here; the constructor falls back to the system
    /// clock when none is given.
    /// </summary>
    private readonly TimeProvider _zaman;

    public PaketServisi(PosDbContext db, TimeProvider? zaman = null)
    {
        _db = db;
        _zaman = zaman ?? TimeProvider.System;
    }

    /// <summary>
    /// Always UTC, so SonKullanim, KuryeyeVerilmeZamani, TeslimZamani and the 18-hour board window
    /// share one time base.
    /// </summary>
    private DateTime Simdi => _zaman.GetUtcNow().UtcDateTime;

    /// <summary>Telefon karşılaştırması için rakamlar dışı karakterleri söker, baştaki ülke kodu gürültüsünü düşürür.</summary>
    public static string TelefonNormallestir(string? tel)
    {
        // Keeps only ASCII digits, so spaces, dots, dashes, "+" and a null input all disappear;
        // null or text without digits yields an empty string.
        string rakamlar = new string((tel ?? string.Empty).Where(char.IsAsciiDigit).ToArray());
        // "+90 5.."/"90 5.." ile "05.." aynı sayılsın.
        if (rakamlar.Length > 10) rakamlar = rakamlar[^10..];
        return rakamlar;
    }

    /// <summary>Aranan numarayı müşteri + adreslerine çevirir. Kayıtlı müşteri yoksa ad geçmiş siparişten alınır.</summary>
    public async Task<PaketMusteriBilgisi> MusteriBulAsync(string telefon,
        CancellationToken ct = default)
    {
        string tel = TelefonNormallestir(telefon);
        // Fewer than 7 digits after normalizing is rejected before any query runs.
        if (tel.Length < 7) throw Hata("Telefon numarası eksik.");

        // Veritabanında son 2 haneyle kaba ön eleme; kesin eşleşme normalize telefonla bellekte yapılır.
        string son2 = tel[^2..];
        var adaylar = await _db.Musteriler.AsNoTracking()
            .Where(m => m.Aktif && m.Telefon != null && m.Telefon.Contains(son2))
            .ToListAsync(ct);
        var musteri = adaylar.FirstOrDefault(m => TelefonNormallestir(m.Telefon) == tel);

        // Addresses are sorted in memory, newest use first, with the creation time standing in
        // when SonKullanim is null. MusteriVeAdresKaydetAsync refreshes SonKullanim, so a reused
        // address moves to the top.
        var adresler = musteri is null ? [] : (await _db.MusteriAdresleri.AsNoTracking()
            .Where(a => a.MusteriId == musteri.Id)
            .ToListAsync(ct))
            .OrderByDescending(a => a.SonKullanim ?? a.OlusturmaZamani)
            .Select(a => new MusteriAdresiOzeti(a.Id, a.Baslik, a.Adres, a.Tarif))
            .ToList();

        // Son 5 paket siparişi — müşteri kaydı ya da telefonla eşleşenler.
        var adisyonlar = await _db.Adisyonlar.AsNoTracking()
            .Include(a => a.Kalemler)
            .Where(a => a.Kanal == SatisKanali.Paket
                        && a.Durum != AdisyonDurumu.Iptal
                        && (musteri != null && a.MusteriId == musteri.Id
                            || (a.MusteriTelefon != null && a.MusteriTelefon.Contains(son2))))
            .OrderByDescending(a => a.AcilisZamani)
            .Take(200)
            .ToListAsync(ct);
        // Only the 200 newest loosely matching orders are checked here. Orders linked to the
        // customer record or with an exactly matching phone are kept, up to 5. Quantity is stored
        // in thousandths, so Miktar 1500 is shown as "1,5× " in Turkish formatting, and deleted
        // lines are left out.
        var siparisler = adisyonlar.Where(a => musteri != null && a.MusteriId == musteri.Id
                                               || TelefonNormallestir(a.MusteriTelefon) == tel)
            .Take(5)
            .Select(a => new GecmisPaketSiparisi(a.Id, a.AcilisZamani, a.Toplam,
                string.Join(", ", a.Kalemler.Where(k => !k.Silindi)
                    .Select(k => ((decimal)k.Miktar / 1000).ToString("0.###", CultureInfo.GetCultureInfo("tr-TR")) + "× " + k.UrunAdi)),
                a.TeslimatAdresi))
            .ToList();

        // With no registered customer, the name comes from the newest past order whose phone
        // matches exactly; it stays null if none exists.
        string? ad = musteri?.Ad ?? adisyonlar.FirstOrDefault(a => TelefonNormallestir(a.MusteriTelefon) == tel)?.MusteriAdi;
        return new PaketMusteriBilgisi(musteri?.Id, tel, ad, musteri?.Notlar, adresler, siparisler);
    }

    /// <summary>Yeni müşteri gerekirse oluştur, aynı metinli adres yoksa ekle.</summary>
    public async Task<Guid> MusteriVeAdresKaydetAsync(Guid? musteriId, string? ad, string telefon,
        string? adresBasligi, string adres, string? tarif,
        CancellationToken ct = default)
    {
        Musteri musteri;
        if (musteriId is { } mid)
        {
            // An existing customer is loaded tracked so that it is saved together with the address
            // change below.
            musteri = await _db.Musteriler.FirstOrDefaultAsync(x => x.Id == mid, ct)
                      ?? throw Hata("Müşteri bulunamadı.");
        }
        else
        {
            string temizAd = (ad ?? string.Empty).Trim();
            if (temizAd.Length == 0) throw Hata("Yeni müşteri için ad girin.");
            // The name is cut to 100 characters. The phone is stored trimmed but not normalized,
            // and MusteriBulAsync normalizes it again when comparing.
            musteri = new Musteri
            {
                Ad = temizAd.Length > 100 ? temizAd[..100] : temizAd,
                Telefon = telefon.Trim()
            };
            _db.Musteriler.Add(musteri);
        }

        // An empty or whitespace address skips the address step, so the call may only create or
        // confirm the customer.
        string adresMetni = (adres ?? string.Empty).Trim();
        if (adresMetni.Length > 0)
        {
            string baslik = string.IsNullOrWhiteSpace(adresBasligi) ? "Ev" : adresBasligi.Trim();
            // Duplicates are found by exact equality with the trimmed text, with no case or
            // whitespace folding inside the text.
            var mevcut = await _db.MusteriAdresleri
                .FirstOrDefaultAsync(a => a.MusteriId == musteri.Id && a.Adres == adresMetni, ct);
            if (mevcut is null)
            {
                // The title defaults to "Ev" and is cut to 40 characters, the address to 500; an
                // empty description is stored as null.
                _db.MusteriAdresleri.Add(new MusteriAdresi
                {
                    MusteriId = musteri.Id,
                    Baslik = baslik.Length > 40 ? baslik[..40] : baslik,
                    Adres = adresMetni.Length > 500 ? adresMetni[..500] : adresMetni,
                    Tarif = string.IsNullOrWhiteSpace(tarif) ? null : tarif.Trim(),
                    SonKullanim = Simdi
                });
            }
            else mevcut.SonKullanim = Simdi;
        }

        // The new customer and its address are committed in one call.
        await _db.SaveChangesAsync(ct);
        return musteri.Id;
    }

    /// <summary>Geçmiş siparişin ikram olmayan kalemlerini güncel ürün ve özellik fiyatlarıyla yeniden hazırlar.</summary>
    public async Task<IReadOnlyList<TekrarKalemi>> TekrarKalemleriAsync(Guid adisyonId,
        CancellationToken ct = default)
    {
        // Complimentary lines are excluded, and insertion order is kept so the rebuilt order lists
        // items as they were first added.
        var kalemler = await _db.AdisyonKalemleri.AsNoTracking()
            .Where(k => k.AdisyonId == adisyonId && !k.Ikram)
            .OrderBy(k => k.EklenmeZamani)
            .ToListAsync(ct);
        var urunIdleri = kalemler.Select(k => k.UrunId).Distinct().ToList();
        var urunler = await _db.Urunler.AsNoTracking()
            .Where(u => urunIdleri.Contains(u.Id) && u.Aktif)
            .ToDictionaryAsync(u => u.Id, ct);

        // Satır özellikleri SecilenOzellik listesi — tekrar ederken Id ile fiyat yeniden alınıyor.
        var ozellikIdleri = kalemler
            .SelectMany(k => VelnoZo.Data.Ortak.SatirOzellikleri.Oku(k.OzelliklerJson))
            .Where(o => o.Id != null)
            .Select(o => o.Id!.Value)
            .Distinct().ToList();
        // When no line has option ids the query is skipped and an empty dictionary is used.
        var ozellikler = ozellikIdleri.Count == 0
            ? [] : await _db.UrunOzellikleri.AsNoTracking()
                .Where(o => ozellikIdleri.Contains(o.Id) && o.Aktif)
                .ToDictionaryAsync(o => o.Id, ct);

        var sonuc = new List<TekrarKalemi>();
        foreach (var k in kalemler)
        {
            if (!urunler.TryGetValue(k.UrunId, out var u)) continue;
            // An option is kept only if it is still active, still belongs to the same product and
            // the product allows options. Its extra price is recomputed from the current record
            // and the product's current sale price, not the price stored in the old line.
            var ozelliklerimiz = VelnoZo.Data.Ortak.SatirOzellikleri.Oku(k.OzelliklerJson)
                .Where(o => o.Id is { } id && ozellikler.TryGetValue(id, out var t) && t.UrunId == u.Id && u.OzellikAktifMi)
                .Select(o => ozellikler[o.Id!.Value])
                .Select(t => new VelnoZo.Data.Ortak.SecilenOzellik(t.GrupAdi,
                    OzellikKurallari.GorunenAd(t),
                    OzellikKurallari.EtkinEkFiyat(t.EkFiyat, t.PorsiyonKatsayisi, t.Malzemesiz, u.SatisFiyati), t.Id))
                .ToList();
            // The original quantity and note are carried over; the product name is the current
            // one.
            sonuc.Add(new TekrarKalemi(u.Id, u.Ad, k.Miktar, ozelliklerimiz, k.Not));
        }
        return sonuc;
    }

    /// <summary>
    /// Inactive couriers are included only when pasiflerDahil is true. The list is sorted by name.
    /// </summary>
    public async Task<IReadOnlyList<KuryeOzeti>> KuryeleriGetirAsync(bool pasiflerDahil = false,
        CancellationToken ct = default)
        => await _db.Kuryeler.AsNoTracking()
            .Where(k => pasiflerDahil || k.Aktif)
            .OrderBy(k => k.Ad)
            .Select(k => new KuryeOzeti(k.Id, k.Ad, k.Telefon, k.Aktif))
            .ToListAsync(ct);

    /// <summary>Kurye kaydet/güncelle. Silmek yerine pasife alınır.</summary>
    public async Task<KuryeOzeti> KuryeKaydetAsync(Guid? kuryeId, string ad, string? telefon,
        bool aktif = true, CancellationToken ct = default)
    {
        string temiz = (ad ?? string.Empty).Trim();
        // A name that is empty after trimming, or longer than 100 characters, is rejected rather
        // than cut.
        if (temiz.Length is > 100 or 0)
            throw Hata("Kurye adı girin (en çok 100 karakter).");

        Kurye kurye;
        if (kuryeId is { } id)
        {
            kurye = await _db.Kuryeler.FirstOrDefaultAsync(x => x.Id == id, ct)
                    ?? throw Hata("Kurye bulunamadı.");
        }
        else
        {
            kurye = new Kurye();
            _db.Kuryeler.Add(kurye);
        }
        // Name, phone and status are overwritten on every call, so updating a passive courier
        // without passing aktif sets it back to active.
        kurye.Ad = temiz;
        kurye.Telefon = string.IsNullOrWhiteSpace(telefon) ? null : telefon.Trim();
        kurye.Aktif = aktif;
        await _db.SaveChangesAsync(ct);
        return new KuryeOzeti(kurye.Id, kurye.Ad, kurye.Telefon, kurye.Aktif);
    }

    /// <summary>
    /// Paket panosu — son 18 saatte açılmış, açık ya da kısmi ödenmiş ve henüz teslim
    /// edilmemiş paket siparişleri. Paket durumu boşsa Hazırlanıyor sayılır.
    /// </summary>
    public async Task<IReadOnlyList<PaketPanoSatiri>> PanoAsync(CancellationToken ct = default)
    {
        // Son 18 saatlik pencere.
        var gunBasi = Simdi.AddHours(-18);
        // Only open paket orders from the last 18 hours that have not been delivered are listed.
        // The null check keeps orders that never received a delivery state.
        var adisyonlar = await _db.Adisyonlar.AsNoTracking()
            .Include(a => a.Kurye)
            .Where(a => a.Kanal == SatisKanali.Paket
                        && a.AcilisZamani >= gunBasi
                        && a.Durum == AdisyonDurumu.Acik
                        && (a.PaketDurumu == null || a.PaketDurumu != PaketDurumu.TeslimEdildi))
            .ToListAsync(ct);
        // Sorted oldest first. A missing SiparisNo is shown as 0, a missing state as Hazirlaniyor,
        // and the sixth value is the unpaid rest, Toplam minus OdenenToplam.
        return adisyonlar.OrderBy(a => a.AcilisZamani)
            .Select(a => new PaketPanoSatiri(
                a.Id, a.SiparisNo.GetValueOrDefault(), a.MusteriAdi, a.MusteriTelefon, a.TeslimatAdresi,
                a.PaketDurumu ?? PaketDurumu.Hazirlaniyor,
                a.KuryeId, a.Kurye?.Ad,
                a.Toplam, a.Toplam - a.OdenenToplam, a.AcilisZamani, a.Durum))
            .ToList();
    }

    /// <summary>Sadece kurye/durum ata. Siparişin tutarı, kalemleri ve müşterisi değişmez.</summary>
    public async Task<PaketPanoSatiri> DurumAyarlaAsync(Guid adisyonId,
        PaketDurumu durum, Guid? kuryeId = null, CancellationToken ct = default)
    {
        // Loaded tracked with its courier so the changes below are saved and the returned row can
        // show the courier's name.
        var adisyon = await _db.Adisyonlar
            .Include(x => x.Kurye)
            .FirstOrDefaultAsync(x => x.Id == adisyonId, ct)
            ?? throw new MasaIslemException(MasaHataKodu.AdisyonBulunamadi, "Sipariş bulunamadı.");

        // Any state can be set from any other; the previous PaketDurumu is not checked.
        if (adisyon.Kanal != SatisKanali.Paket) throw Hata("Durum akışı yalnız paket siparişinde kullanılır.");
        if (adisyon.Durum is AdisyonDurumu.Kapandi or AdisyonDurumu.Iptal)
            throw Hata("İptal edilmiş sipariş güncellenemez.");

        // The courier is assigned before the Kuryede check, so one call can both choose a courier
        // and send the order out. Only an active courier is accepted.
        if (kuryeId is { } kid)
        {
            var kurye = await _db.Kuryeler.FirstOrDefaultAsync(x => x.Id == kid && x.Aktif, ct)
                        ?? throw Hata("Kurye bulunamadı ya da pasif.");
            adisyon.KuryeId = kurye.Id;
            adisyon.Kurye = kurye;
        }
        if (durum == PaketDurumu.Kuryede)
        {
            // Kuryede requires a courier assigned now or earlier. Repeating Kuryede or
            // TeslimEdildi overwrites the earlier timestamp.
            if (adisyon.KuryeId == null) throw Hata("Kuryeye vermek için kurye seçin.");
            adisyon.KuryeyeVerilmeZamani = Simdi;
        }
        if (durum == PaketDurumu.TeslimEdildi) adisyon.TeslimZamani = Simdi;
        adisyon.PaketDurumu = durum;
        await _db.SaveChangesAsync(ct);

        // Built from the in-memory entity after saving, so it matches what PanoAsync would show
        // for this order.
        return new PaketPanoSatiri(adisyon.Id, adisyon.SiparisNo.GetValueOrDefault(),
            adisyon.MusteriAdi, adisyon.MusteriTelefon, adisyon.TeslimatAdresi,
            durum, adisyon.KuryeId, adisyon.Kurye?.Ad, adisyon.Toplam,
            adisyon.Toplam - adisyon.OdenenToplam, adisyon.AcilisZamani, adisyon.Durum);
    }

    /// <summary>Kurye bazlı mutabakat — aralıkta açılmış, kuryesi atanmış paket siparişleri kurye bazında toplanır.</summary>
    public async Task<IReadOnlyList<KuryeMutabakatSatiri>> KuryeMutabakatiAsync(
        DateTime basUtc, DateTime bitUtc, CancellationToken ct = default)
    {
        // Tahsilat, ödeme türüne göre Odemeler kayıtlarından toplanır.
        var gecerli = await _db.Adisyonlar.AsNoTracking()
            .Include(a => a.Kurye)
            .Include(a => a.Odemeler)
            .Where(a => a.Kanal == SatisKanali.Paket
                        && a.KuryeId != null
                        && a.AcilisZamani >= basUtc && a.AcilisZamani < bitUtc
                        && a.Durum == AdisyonDurumu.Acik)
            .ToListAsync(ct);
        // The range is half-open, opening time at or after basUtc and before bitUtc. One row is
        // produced per courier. The name is taken from the first order's courier, or "?" if that
        // is not loaded. Payments are split into cash, card and all other types, and Fark adds up
        // each order's Toplam minus OdenenToplam.
        return gecerli.GroupBy(a => a.KuryeId!.Value)
            .Select(g =>
            {
                var odemeler = g.SelectMany(a => a.Odemeler).ToList();
                // Rows are ordered by name with Turkish, case-insensitive comparison, so dotted
                // and dotless i follow Turkish rules.
                return new KuryeMutabakatSatiri(g.Key, g.First().Kurye?.Ad ?? "?", g.Count(),
                    g.Sum(a => a.Toplam),
                    odemeler.Where(o => o.Tur == OdemeTuru.Nakit).Sum(o => o.Tutar),
                    odemeler.Where(o => o.Tur == OdemeTuru.Kart).Sum(o => o.Tutar),
                    odemeler.Where(o => o.Tur is not (OdemeTuru.Nakit or OdemeTuru.Kart)).Sum(o => o.Tutar),
                    g.Sum(a => a.Toplam - a.OdenenToplam));
            })
            .OrderBy(s => s.KuryeAdi, StringComparer.Create(CultureInfo.GetCultureInfo("tr-TR"), ignoreCase: true))
            .ToList();
    }

    /// <summary>Mutabakat satırlarını yazdırılabilir metne çevirir — para DB'de kuruş, çıktıda TL.</summary>
    public static IReadOnlyList<string> MutabakatSatirlari(
        IReadOnlyList<KuryeMutabakatSatiri> satirlar, DateTime yerelGun)
    {
        // Amounts are in kuruş: 123456 is divided by 100 and printed as "1.234,56".
        static string P(long k) => ((decimal)k / 100).ToString("N2", CultureInfo.GetCultureInfo("tr-TR"));
        // The header shows only the local date that was passed in; 42 dashes separate the header
        // from the body.
        var r = new List<string> { $"Tarih: {yerelGun:dd.MM.yyyy}", new('-', 42) };
        foreach (var s in satirlar)
        {
            r.Add($"{s.KuryeAdi} · {s.SiparisSayisi} sipariş");
            r.Add($"  Beklenen       {P(s.Beklenen),14}");
            r.Add($"  Nakit          {P(s.Nakit),14}");
            r.Add($"  Kart           {P(s.Kart),14}");
            // The other-payments line is printed only when that total is positive, while every
            // other line always appears, even at zero.
            if (s.Diger > 0) r.Add($"  Diğer          {P(s.Diger),14}");
            r.Add($"  Fark           {P(s.Fark),14}");
            r.Add(string.Empty);
        }
        r.Add(new string('-', 42));
        // The totals sum the row values; the amounts are right-aligned in 14 characters to line up
        // with the lines above.
        r.Add($"TOPLAM beklenen {P(satirlar.Sum(s => s.Beklenen)),14}");
        r.Add($"TOPLAM tahsil   {P(satirlar.Sum(s => s.Tahsil)),14}");
        return r;
    }

    /// <summary>
    /// Creates input and state errors with the GecersizIstek code. Only the missing-order case in
    /// DurumAyarlaAsync uses a different code.
    /// </summary>
    private static MasaIslemException Hata(string m) => new(MasaHataKodu.GecersizIstek, m);
}
