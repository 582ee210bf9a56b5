/*
 * Applies a command that reached the till from the web (a quick sale, a stock command, a table or
 * floor-area definition, or an operation on a table's tab) to the local database through the sales
 * and table services. It then records the outcome as an audit row keyed by the command Id.
 * UygulaAsync first looks for such a row and, if one exists, replays its stored result without
 * running anything again. Otherwise it resolves the till and acting staff, applies the age limit,
 * dispatches on Tur, and turns expected rejections into an unsuccessful result before saving the
 * audit row. Each handler returns a result DTO and a summary line for the audit description, and
 * table handlers may also return a waiter notification. The command Id is reused as the request Id
 * of sales and payments and as the Id of any tab or new tab that a command opens, so repeated
 * deliveries can be recognised further down.
 */
using System.Text.Json;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak;
using VelnoZo.Ortak.Fisler;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Servisler.Satislar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.BulutIstemci;

/// <summary>
/// Kasaya ulaşan web komutunu yerel satış / masa servisleriyle uygular ve sonucunu denetim
/// kaydına yazar. Aynı komut ikinci kez gelirse denetim kaydındaki önceki sonuç döndürülür.
/// </summary>
internal static class WebKomutUygulayici
{
    /// <summary>
    /// Web defaults give camelCase names and case-insensitive reading. The same options read
    /// command payloads and also write and read KayitliSonuc, so the stored audit result
    /// round-trips exactly.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    /// <summary>
    /// Masa komutlarının bayatlama sınırı. Kasa ile web sunucusu arasındaki saat farkına karşı
    /// bilinçli olarak cömert tutulur.
    /// </summary>
    public static readonly TimeSpan MasaKomutuGecerlilik = TimeSpan.FromHours(12);

    /// <summary>
    /// Returns the result plus an optional notification; a replayed command never carries a
    /// notification. The receipt header is only used by the quick-sale path to build the shared
    /// receipt.
    /// </summary>
    public static async Task<WebKomutUygulamasi> UygulaAsync(
        PosDbContext db, WebKomutuDto k, TimeProvider zaman, FisBasligi? baslik, CancellationToken ct)
    {
        // Daha önce işlendi mi (denetim kaydındaki sonuç ile)?
        var simdi = zaman.GetUtcNow().UtcDateTime;
        // YeniDeger of a WebKomutu audit row holds the serialized KayitliSonuc written at the end
        // of this method. The first row whose VarlikId equals the command Id is taken, with no
        // ordering.
        var oncekiJson = await db.DenetimKayitlari.AsNoTracking()
            .Where(d => d.Islem == DenetimIslemi.WebKomutu && d.VarlikId == k.Id)
            .Select(d => d.YeniDeger)
            .FirstOrDefaultAsync(ct);
        // Any existing row means the command is treated as done; no service is called and no new
        // audit row is added.
        if (oncekiJson is not null)
        {
            KayitliSonuc? onceki = null;
            // A value that is not valid JSON leaves onceki null, and so does the JSON literal
            // null. Either way the replay reports Basarili false with the generic message.
            try { onceki = JsonSerializer.Deserialize<KayitliSonuc>(oncekiJson, Json); }
            catch (JsonException) { /* bozuk kayıt: aşağıda “daha önce işlendi” sayılır */ }
            // The replay uses the current time rather than the original one, and has no Fis
            // because KayitliSonuc does not store the receipt.
            return new WebKomutUygulamasi(new WebKomutSonucuDto(k.Id,
                onceki?.Basarili ?? false, onceki?.Mesaj ?? "Daha önce işlendi.", simdi)
            {
                SatisId = onceki?.SatisId, FisNo = onceki?.FisNo, Toplam = onceki?.Toplam,
                ParaUstu = onceki?.ParaUstu, AdisyonKapandi = onceki?.AdisyonKapandi ?? false
            }, null);
        }

        // Defaults used when a rejection happens before a handler runs. The summary starts as the
        // display name of the type, and an empty staff Id is stored as null in the audit row.
        GarsonBildirimi? bildirim = null;
        string ozet = WebKomutTurleri.Ad(k.Tur);
        Guid? kasaId = null;
        Guid personelId = Guid.Empty;
        WebKomutSonucuDto sonuc;
        try
        {
            (kasaId, personelId) = await IslemKasasiAsync(db, ct);
            // Guid.Empty here means that neither the shift opener nor any active staff member was
            // found.
            if (personelId == Guid.Empty) throw new WebKomutReddi("Kasada aktif personel yok.");
            // Hızlı satış ve stok komutlarına bayatlama sınırı uygulanmaz; yalnız masa komutlarına.
            if (k.Tur != "HizliSatis" && !WebStokKomutlari.StokKomutuMu(k.Tur)
                && simdi - Utc(k.ZamanUtc) > MasaKomutuGecerlilik)
            {
                throw new WebKomutReddi(
                    "Komut çok eski (kasa uzun süre çevrimdışıydı); web ekranını yenileyip tekrar deneyin.");
            }

            // Quick sale, stock and table-definition types are matched explicitly; every other
            // valid type falls to the table handler.
            switch (k.Tur)
            {
                case "HizliSatis":
                    (sonuc, ozet) = await HizliSatisAsync(db, k, kasaId, personelId, zaman, baslik, ct);
                    break;
                case "TedarikciEkle":
                case "MalKabul":
                case "StokHizliMiktarlar":
                    // Stok komutları ayrı uygulayıcıda işlenir.
                    (sonuc, ozet) = await WebStokKomutUygulayici.UygulaAsync(
                        db, k, kasaId, personelId, await YetkiliPersonelAsync(db, ct), zaman, ct);
                    break;
                case "MasaTanimi":
                    (sonuc, ozet) = await MasaTanimiAsync(db, k, personelId, zaman, ct);
                    break;
                default:
                    // A type that WebKomutTurleri does not accept is rejected here. The rejection
                    // still reaches the audit row through the catch below.
                    if (!WebKomutTurleri.Gecerli(k.Tur))
                    {
                        // Bilinmeyen komut sessizce düşmesin: anlaşılır sebeple reddedilip denetim kaydına yazılır.
                        throw new WebKomutReddi(
                            "Bu kasa sürümü bu web işlemini tanımıyor; kasa programını güncelleyin.");
                    }
                    // Malformed JSON throws JsonException, which the catch maps to the same
                    // message. A payload of the JSON literal null yields null and is rejected
                    // explicitly.
                    var v = JsonSerializer.Deserialize<WebMasaKomutuDto>(k.Veri, Json)
                        ?? throw new WebKomutReddi("Komut içeriği okunamadı.");
                    (sonuc, bildirim, ozet) = await MasaAsync(db, k, v, kasaId, personelId, zaman, ct);
                    break;
            }
        }
        catch (Exception ex) when (ex is WebKomutReddi or SatisIslemException or MasaIslemException or JsonException)
        {
            // Only these four exception types become an unsuccessful result. Any other exception
            // leaves the method, and no audit row is written for the command.
            sonuc = new WebKomutSonucuDto(k.Id, false,
                ex is JsonException ? "Komut içeriği okunamadı." : ex.Message, simdi);
        }

        // Detaches everything still tracked, including pending changes a handler made before
        // throwing. The following SaveChangesAsync then inserts only the audit row.
        db.ChangeTracker.Clear();
        // The stored message is cut to 400 characters, while the description allows 500 characters
        // and also includes the rejection reason.
        var kayit = new KayitliSonuc(sonuc.Basarili, Kirp(sonuc.Mesaj, 400), sonuc.SatisId,
            sonuc.FisNo, sonuc.Toplam, sonuc.ParaUstu, sonuc.AdisyonKapandi);
        // EskiDeger keeps the raw type and YeniDeger the replayable result. The description labels
        // any role other than exactly "Garson" as the business owner.
        db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.WebKomutu,
            PersonelId = personelId == Guid.Empty ? null : personelId, KasaId = kasaId,
            VarlikTuru = "WebKomutu", VarlikId = k.Id,
            EskiDeger = k.Tur,
            YeniDeger = JsonSerializer.Serialize(kayit, Json),
            Aciklama = Kirp($"Web ({(k.Rol == "Garson" ? "garson" : "işletme sahibi")} {k.Kullanici}): {ozet}"
                + (sonuc.Basarili ? "" : " · REDDEDİLDİ: " + sonuc.Mesaj), 500)
        });
        // A later delivery of the same command Id takes the replay path only after this save has
        // succeeded.
        await db.SaveChangesAsync(ct);
        return new WebKomutUygulamasi(sonuc, bildirim);
    }

    // ─── Yardımcılar ─────────────────────────────────────────────────────

    private static async Task<(Guid? KasaId, Guid PersonelId)> IslemKasasiAsync(PosDbContext db, CancellationToken ct)
    {
        // Among open shifts, the earliest opened one decides both the till and the candidate staff
        // member.
        var vardiya = await db.Vardiyalar.AsNoTracking()
            .Where(v => v.Durum == VardiyaDurumu.Acik).OrderBy(v => v.AcilisZamani)
            .Select(v => new { v.KasaId, v.AcanPersonelId })
            .FirstOrDefaultAsync(ct);
        // With no open shift, the till with the lowest KasaKodu is used. With no till at all,
        // kasaId is null and handlers that need a till reject.
        Guid? kasaId = vardiya?.KasaId ?? await db.Kasalar.AsNoTracking()
            .OrderBy(x => x.KasaKodu).Select(x => (Guid?)x.Id).FirstOrDefaultAsync(ct);
        // The shift opener is used only if that staff record is still active; otherwise the
        // widest-permission active staff member is used, or Guid.Empty if there is none.
        var personelId = vardiya is not null
            && await db.Personeller.AnyAsync(p => p.Id == vardiya.AcanPersonelId && p.Aktif, ct)
            ? vardiya.AcanPersonelId
            : await YetkiliPersonelAsync(db, ct);
        return (kasaId, personelId);
    }

    /// <summary>En geniş yetkili aktif personel: onaylayan ya da yedek işlem personeli olarak
    /// kullanılır.</summary>
    internal static Task<Guid> YetkiliPersonelAsync(PosDbContext db, CancellationToken ct) =>
        db.Personeller.AsNoTracking().Where(p => p.Aktif)
            .OrderByDescending(p => p.Rol.Yetkiler.Count).ThenBy(p => p.KullaniciKodu)
            .Select(p => p.Id).FirstOrDefaultAsync(ct);

    /// <summary>Web hızlı satışı: sepeti doğrudan SatisServisi'yle tamamlar. İstek kimliği
    /// olarak komut kimliği kullanılır; çift teslimde önceki fiş döner.</summary>
    private static async Task<(WebKomutSonucuDto, string)> HizliSatisAsync(
        PosDbContext db, WebKomutuDto k, Guid? kasaId, Guid personelId, TimeProvider zaman,
        FisBasligi? baslik, CancellationToken ct)
    {
        // The payload is parsed before any check, so a broken payload is rejected even when no
        // till exists.
        var v = JsonSerializer.Deserialize<WebSatisKomutuDto>(k.Veri, Json)
            ?? throw new WebKomutReddi("Komut içeriği okunamadı.");
        // kasaId can be null only when no till row exists.
        if (kasaId is null) throw new WebKomutReddi("Kasa tanımlı değil.");
        // Hızlı satış fişi kasa vardiyasına yazılır; açık vardiya yoksa satış yapılmaz.
        if (!await db.Vardiyalar.AnyAsync(x => x.KasaId == kasaId && x.Durum == VardiyaDurumu.Acik, ct))
            throw new WebKomutReddi("Kasada açık vardiya yok; web satışı için kasada vardiya açın.");
        // Ödemeler onaylanan toplamı tam karşılamalı.
        if (v.Odemeler.Sum(o => o.Tutar) != v.OnayliToplam)
            throw new WebKomutReddi("Ödeme toplamı onaylanan tutarla uyuşmuyor.");
        // The widest-permission active staff member is passed as approver. Guid.Empty becomes a
        // null approver in the request.
        var onaylayan = await YetkiliPersonelAsync(db, ct);

        SatisSonucu sonuc;
        try
        {
            // The cart and payments map one to one into the sale request, and the note is cut to
            // 200 characters. Enum.TryParse also accepts numeric strings, so Enum.IsDefined
            // additionally rejects values like "99" that are not enum members. Because that throw
            // runs inside Select, it fires while the request is being built, before the sale
            // service is called.
            sonuc = await new SatisServisi(db, zaman).SatisiTamamlaAsync(new SatisTamamlaIstegi
            {
                IstekId = k.Id,
                KasaId = kasaId.Value,
                PersonelId = personelId,
                OnaylayanPersonelId = onaylayan == Guid.Empty ? null : onaylayan,
                MusteriId = v.MusteriId,
                FisIndirimi = v.FisIndirimi,
                KuponKodu = v.KuponKodu,
                KuponIndirimi = v.KuponIndirimi,
                DamgaKartiId = v.DamgaKartiId,
                DamgaIndirimi = v.DamgaIndirimi,
                Aciklama = Kirp("Web satış (" + k.Kullanici + ")" + (v.Aciklama is null ? "" : ": " + v.Aciklama), 200),
                Satirlar = v.Satirlar.Select(s => new SepetSatiri
                {
                    UrunId = s.UrunId, Miktar = s.Miktar, OkutulanBarkod = s.Barkod,
                    SatirIndirimi = s.SatirIndirimi, KampanyaId = s.KampanyaId, KampanyaIndirimi = s.KampanyaIndirimi,
                    OzellikIdleri = s.OzellikIdleri
                }).ToList(),
                Odemeler = v.Odemeler.Select(o => new OdemeGirdisi
                {
                    Tur = Enum.TryParse<OdemeTuru>(o.Tur, out var t) && Enum.IsDefined(t)
                        ? t : throw new WebKomutReddi("Ödeme türü geçersiz."),
                    Tutar = o.Tutar, AlinanNakit = o.AlinanNakit, OzelOdemeTuruId = o.OzelOdemeTuruId
                }).ToList()
            }, ct);
        }
        catch (SatisIslemException ex) when (ex.Kod == SatisHataKodu.OdemeTutariUyusmuyor
            && ex.Message.StartsWith("Ödeme toplamı", StringComparison.Ordinal))
        {
            // Only the payment-mismatch error whose message starts with "Ödeme toplamı" is
            // reworded to tell the web to refresh. Other sale errors keep their own message
            // through the outer catch.
            throw new WebKomutReddi("Kasa farklı bir tutar hesapladı (fiyat / kampanya değişmiş olabilir). "
                + ex.Message + " Sepeti yenileyip tekrar gönderin.");
        }

        // The till's computed grand total must equal the total the web approved. The check is
        // skipped when the service reports that the sale was already recorded.
        if (sonuc.GenelToplam != v.OnayliToplam && !sonuc.ZatenKayitliydi)
            throw new WebKomutReddi("Kasa tutarı onaylanan tutardan farklı.");
        // Paylaşılan fiş; üretilemezse satış yine başarılı sayılır.
        db.ChangeTracker.Clear();
        // The tracker was cleared just before this, so the receipt details are read from the
        // database and not from entities tracked during the sale.
        var fis = await PaylasimFisiAsync(db, sonuc.SatisId, baslik, ct);
        // Service warnings are joined with spaces into the message; with no warnings the message
        // is null.
        return (new WebKomutSonucuDto(k.Id, true,
            sonuc.Uyarilar.Count > 0 ? string.Join(" ", sonuc.Uyarilar) : null, zaman.GetUtcNow().UtcDateTime)
        {
            SatisId = sonuc.SatisId, FisNo = sonuc.FisNo, Toplam = sonuc.GenelToplam, ParaUstu = sonuc.ParaUstu,
            Fis = fis
        }, $"Hızlı satış {sonuc.FisNo} · {v.Satirlar.Count} kalem · {Tl(sonuc.GenelToplam)}");
    }

    /// <summary>
    /// Builds the shareable receipt for a completed sale. It returns null if the detail is not
    /// found or formatting throws InvalidOperationException or ArgumentException.
    /// </summary>
    private static async Task<PaylasilanFisDto?> PaylasimFisiAsync(
        PosDbContext db, Guid satisId, FisBasligi? baslik, CancellationToken ct)
    {
        try
        {
            var detay = await new SatisOzetiServisi(db).FisDetayiGetirAsync(satisId, ct);
            // Without a header, a default one is used with the name "VelnoZo" and two empty lists.
            return detay is null ? null : FisBelgeleri.Paylasim(
                detay, baslik ?? new FisBasligi("VelnoZo", [], []));
        }
        catch (Exception ex) when (ex is InvalidOperationException or ArgumentException)
        {
            return null; // fiş biçimi üretilemedi: satış yine de başarılı
        }
    }

    /// <summary>Masa komutları: sipariş, marş, taşıma, birleştirme, ikram / iptal, ödeme,
    /// hesap kapatma, hesap isteği ve takma ad.</summary>
    private static async Task<(WebKomutSonucuDto, GarsonBildirimi?, string)> MasaAsync(
        PosDbContext db, WebKomutuDto k, WebMasaKomutuDto v,
        Guid? kasaId, Guid personelId, TimeProvider zaman, CancellationToken ct)
    {
        // One service instance serves every branch, and simdi stamps the result and most
        // notifications.
        var servis = new MasaSatisServisi(db, zaman);
        var simdi = zaman.GetUtcNow().UtcDateTime;

        // The table is loaded once; every later use of its open tab relies on this snapshot.
        var masa = await servis.MasaBulAsync(v.MasaNo, ct) ?? throw new WebKomutReddi($"Masa {v.MasaNo} kasada bulunamadı.");
        // The tab Id is read only when a branch asks for it, so branches that do not need an open
        // tab, such as MasaSiparis, are not rejected for lacking one.
        Guid AcikAdisyon() => masa.AcikAdisyonId ?? throw new WebKomutReddi($"{masa.Ad} için açık adisyon yok.");
        // The till check comes after the table lookup, so an unknown table number is reported
        // first.
        if (kasaId is null) throw new WebKomutReddi("Kasa tanımlı değil.");
        var kasa = kasaId.Value;
        var onaylayan = await YetkiliPersonelAsync(db, ct);
        // The widest-permission active staff member is the approver, or null if none exists.
        var onay = onaylayan == Guid.Empty ? (Guid?)null : onaylayan;
        // Fires only when the web sent a tab Id, the table has an open tab, and the two differ. If
        // the table has no open tab, branches that need one are rejected by AcikAdisyon instead.
        // MasaSiparis skips this check and applies its own below.
        if (v.AdisyonId is { } gorulen && masa.AcikAdisyonId is { } guncel && gorulen != guncel
            && k.Tur != "MasaSiparis")
        {
            // Web'in gördüğü adisyon artık masanın açık adisyonu değil: komut başka adisyona uygulanmaz.
            throw new WebKomutReddi($"{masa.Ad} adisyonu değişmiş; web ekranını yenileyip tekrar deneyin.");
        }
        // Branches start from a successful empty result and refine it with `with`.
        var sonuc = new WebKomutSonucuDto(k.Id, true, null, simdi);
        GarsonBildirimi? bildirim = null;
        var ozet = k.Tur;
        switch (k.Tur)
        {
            // Adds new lines to the table's tab, opening a new tab if there is none.
            case "MasaSiparis":
                // Sipariş masanın açık adisyonuna eklenir; web'in gördüğü adisyon kapatılıp yeniden
                // açıldıysa reddedilir.
                if (v.AdisyonId is { } siparisAdisyonu && masa.AcikAdisyonId is { } acilanAdisyon
                    && acilanAdisyon != siparisAdisyonu)
                {
                    throw new WebKomutReddi(
                        $"{masa.Ad} adisyonu değişmiş (kapatılıp yeniden açılmış); web ekranını yenileyip tekrar deneyin.");
                }
                // The current tab is loaded so that its existing lines can be sent again together
                // with the new ones.
                var mevcutAdisyon = masa.AcikAdisyonId is { } acikId
                    ? await servis.AdisyonGetirAsync(acikId, ct) : null;
                // Ids of the lines sent by the web. Because query filters are ignored, a match
                // also counts rows the global filters would hide. If any one Id already exists,
                // the whole order is treated as already added.
                var idler = v.Kalemler.Select(x => x.KalemId).ToList();
                // Zaten iletildiyse (web tekrar denediğinde): çift sipariş ekleme.
                if (await db.AdisyonKalemleri.IgnoreQueryFilters()
                        .AnyAsync(x => idler.Contains(x.Id), ct))
                {
                    // A duplicate delivery is a success with an explanatory message and no
                    // notification.
                    sonuc = sonuc with { Mesaj = "Sipariş zaten eklenmiş." };
                    ozet = masa.Ad + " · sipariş (önceden eklenmiş)";
                    break;
                }
                // Only active products are loaded, together with their unit and options, for the
                // checks and option filtering below.
                var urunIdleri = v.Kalemler.Select(x => x.UrunId).Distinct().ToList();
                var urunler = await db.Urunler.AsNoTracking().Include(u => u.Birim)
                    .Include(u => u.Ozellikler)
                    .Where(u => urunIdleri.Contains(u.Id) && u.Aktif).ToDictionaryAsync(u => u.Id, ct);
                // Kasada satışta olmayan ürün içeren sipariş reddedilir.
                var aktarilamayan = v.Kalemler.FirstOrDefault(x => !urunler.ContainsKey(x.UrunId));
                // One missing or inactive product rejects the whole order; nothing is partly
                // added.
                if (aktarilamayan is not null)
                    throw new WebKomutReddi($"'{aktarilamayan.UrunAdi}' kasada satışta değil.");
                // The request holds the existing lines unchanged followed by the new ones, and
                // passes the loaded tab's Surum as BeklenenSurum. When no tab is open, the command
                // Id becomes the new tab Id. Every new line takes the command's course. Its
                // options are deduplicated and filtered to active, undeleted options of that
                // product, so [a, a, x], where x belongs to another product, becomes [a]. Its note
                // is prefixed with the web user.
                var sonucK = await servis.SiparisKaydetAsync(new SiparisKaydetIstegi
                {
                    MasaId = masa.MasaId,
                    AdisyonId = mevcutAdisyon?.AdisyonId ?? k.Id, // yeni adisyon → kimlik = komut kimliği
                    BeklenenSurum = mevcutAdisyon?.Surum,
                    KasaId = kasa,
                    PersonelId = personelId,
                    OnaylayanPersonelId = onay,
                    Kalemler = [.. (mevcutAdisyon?.Kalemler ?? Array.Empty<AdisyonKalemiDetayi>()).Select(x => new KalemGirdisi
                    {
                        KalemId = x.KalemId, UrunId = x.UrunId, Miktar = x.Miktar,
                        Indirim = x.Indirim, Ikram = x.Ikram, Not = x.Not, Kurs = x.Kurs,
                        IkramSebebi = x.IkramSebebi
                    }).Concat(v.Kalemler.Select(x => new KalemGirdisi
                    {
                        KalemId = x.KalemId, UrunId = x.UrunId, Miktar = x.Miktar,
                        Kurs = v.Kurs,
                        // Yalnız bu ürünün aktif seçenekleri kabul edilir.
                        OzellikIdleri = [.. x.OzellikIdleri.Distinct().Where(id =>
                            urunler[x.UrunId].Ozellikler.Any(o =>
                                o.Id == id && o.Aktif && !o.Silindi))],
                        Not = Kirp("Web " + k.Kullanici + (x.Not is null ? "" : ": " + x.Not), 500)
                    }))]
                }, ct);
                // Bildirim yalnız bu siparişte eklenen, marş beklemeyen kalemleri taşır.
                var eklenenler = sonucK.Adisyon?.Kalemler
                    .Where(x => idler.Contains(x.KalemId) && !x.MarsBekliyor).ToList() ?? [];
                // The notification lists only this order's lines that are not held for a course
                // call. The requested count lets Bildirim flag held lines. For example, 3 lines
                // sent with 1 held gives 3 > 2, which adds the held-lines note.
                bildirim = Bildirim(masa, k, v.Kalemler.Count, eklenenler, urunler.ToDictionary(
                    x => x.Key, x => x.Value.HazirlanmaBolumu), simdi);
                // The total comes from the saved tab, or is null if the service returned no tab.
                sonuc = sonuc with { Toplam = sonucK.Adisyon?.Toplam };
                ozet = $"{masa.Ad} · {v.Kalemler.Count} ürün eklendi";
                break;

            case "MarsVer":
                // Fires the given course on the open tab and returns the lines that were sent to
                // preparation.
                var mars = await servis.MarsVerAsync(AcikAdisyon(), v.Kurs, personelId, kasa, ct);
                var urunIdleri2 = mars.Kalemler.Select(x => x.UrunId).Distinct().ToList();
                // Preparation sections are looked up for the fired products; a product not found
                // yields null and is normalised below.
                var bolumler = await db.Urunler.AsNoTracking()
                    .Where(u => urunIdleri2.Contains(u.Id))
                    .ToDictionaryAsync(u => u.Id, u => u.HazirlanmaBolumu, ct);
                // A line's own Bolum wins; otherwise the product's section, normalised, is used.
                bildirim = new GarsonBildirimi(GarsonBildirimTuru.Siparis, k.Kullanici, masa.No, masa.Ad,
                    masa.Bolum, "Marş: " + mars.Kurs,
                    mars.Kalemler.Select(x => new GarsonBildirimKalemi(
                        x.UrunId, x.UrunAdi, x.Miktar, x.OndalikliMi, x.Ozellikler, x.Not,
                        x.Bolum ?? SiparisBolumleri.Normallestir(
                            bolumler.GetValueOrDefault(x.UrunId)))).ToList(), simdi);
                sonuc = sonuc with { Mesaj = $"{mars.Kurs}: {mars.Kalemler.Count} kalem mutfağa gönderildi." };
                ozet = $"{masa.Ad} · marş {mars.Kurs}";
                break;

            case "MasaTasi":
                // The target table must exist; HedefAsync also rejects a missing target number.
                var tasi = await HedefAsync(servis, v, ct);
                // Moves the open tab of the source table to the target table.
                await servis.MasaTasiAsync(new MasaTasimaIstegi
                { AdisyonId = AcikAdisyon(), HedefMasaId = tasi.MasaId, KasaId = kasa, PersonelId = personelId }, ct);
                ozet = $"{masa.Ad} → {tasi.Ad} taşındı";
                break;

            case "MasaBirlestir":
                var hedef = await HedefAsync(servis, v, ct);
                // Merging needs an open tab on the target table as well.
                var hedefAdisyon = hedef.AcikAdisyonId ?? throw new WebKomutReddi($"{hedef.Ad} boş; birleştirilecek adisyon yok.");
                // The source tab is merged into the target tab.
                await servis.AdisyonBirlestirAsync(new AdisyonBirlestirmeIstegi
                {
                    KaynakAdisyonId = AcikAdisyon(), HedefAdisyonId = hedefAdisyon,
                    KasaId = kasa, PersonelId = personelId
                }, ct);
                ozet = $"{masa.Ad} + {hedef.Ad} birleştirildi";
                break;

            case "KalemTasi":
                // Unlike a merge, moving lines does not require an open tab on the target.
                var hedefMasa = await HedefAsync(servis, v, ct);
                // Seçilen kalemler hedef masaya taşınır; yeni adisyon gerekirse kimliği komut kimliğidir.
                await servis.KalemTasiAsync(new KalemTasimaIstegi
                {
                    KaynakAdisyonId = AcikAdisyon(), HedefMasaId = hedefMasa.MasaId,
                    YeniAdisyonId = k.Id, KasaId = kasa, PersonelId = personelId,
                    Kalemler = [.. v.SecilenKalemler.Select(x => new KalemOdemesi(x.KalemId, x.Miktar))]
                }, ct);
                // The summary counts selection entries, not quantities.
                ozet = $"{masa.Ad} → {hedefMasa.Ad} · {v.SecilenKalemler.Count} ürün taşındı";
                break;

            case "KalemIkram":
            case "KalemIptal":
                // Comp and cancel both rebuild the tab's whole line list and save it through
                // SiparisKaydetAsync.
                var acik = await servis.AdisyonGetirAsync(AcikAdisyon(), ct)
                    ?? throw new WebKomutReddi("Adisyon bulunamadı.");
                // Selections are summed per line. Two entries for the same line with quantities 1
                // and 2 count as 3.
                var secim = v.SecilenKalemler.GroupBy(x => x.KalemId)
                    .ToDictionary(g => g.Key, g => g.Sum(x => x.Miktar));
                // Every selected line must exist in the tab; otherwise the web's view is out of
                // date.
                if (secim.Keys.Any(id => acik.Kalemler.All(x => x.KalemId != id)))
                    throw new WebKomutReddi("Seçilen ürün adisyonda yok; web ekranını yenileyin.");
                var ikram = k.Tur == "KalemIkram";
                var revize = new List<KalemGirdisi>();
                // Lines that are not selected are copied unchanged. When comping, the whole
                // quantity must be selected and nothing on the line may be paid; the line is
                // marked comped with the command's reason and is sent with no Indirim. When
                // cancelling, a partial selection keeps the remainder, and a full or larger
                // selection drops the line from the list.
                foreach (var x in acik.Kalemler)
                {
                    var kalem = new KalemGirdisi
                    {
                        KalemId = x.KalemId, UrunId = x.UrunId, Miktar = x.Miktar,
                        Indirim = x.Indirim, Ikram = x.Ikram, Not = x.Not, Kurs = x.Kurs,
                        IkramSebebi = x.IkramSebebi
                    };
                    if (!secim.TryGetValue(x.KalemId, out var secilen)) { revize.Add(kalem); continue; }
                    if (ikram)
                    {
                        // The comparison is exact, so selecting more than the line's quantity is
                        // also rejected.
                        if (secilen != x.Miktar)
                            throw new WebKomutReddi($"'{x.UrunAdi}': ikram kalemin tamamına yapılır.");
                        if (x.OdenenMiktar > 0)
                            throw new WebKomutReddi($"'{x.UrunAdi}' için ödeme alınmış; ikram yapılamaz.");
                        revize.Add(new KalemGirdisi
                        {
                            KalemId = x.KalemId, UrunId = x.UrunId, Miktar = x.Miktar,
                            Ikram = true, Not = x.Not, Kurs = x.Kurs, IkramSebebi = v.Sebep
                        });
                    }
                    else if (secilen < x.Miktar)
                        revize.Add(new KalemGirdisi
                        {
                            KalemId = x.KalemId, UrunId = x.UrunId, Miktar = x.Miktar - secilen,
                            // İkram kalemde indirim olmaz; kalan dilimde indirim oranı korunur.
                            Indirim = x.Ikram ? 0 : (long)((Int128)x.Indirim * (x.Miktar - secilen) / x.Miktar),
                            Ikram = x.Ikram, Not = x.Not, Kurs = x.Kurs, IkramSebebi = x.IkramSebebi
                        });
                }
                // The tab's Surum is passed as BeklenenSurum. Only a cancel carries IptalSebebi; a
                // comp's reason stays on the line.
                var sonucR = await servis.SiparisKaydetAsync(new SiparisKaydetIstegi
                {
                    MasaId = masa.MasaId, AdisyonId = acik.AdisyonId, BeklenenSurum = acik.Surum,
                    KasaId = kasa, PersonelId = personelId, OnaylayanPersonelId = onay, Kalemler = revize,
                    // İkramın nedeni kalemde, iptalin nedeni istekte taşınır.
                    IptalSebebi = ikram ? null : v.Sebep
                }, ct);
                // Names every selected line for the audit summary, whether it was comped, reduced
                // or removed.
                var iptaller = string.Join(", ", acik.Kalemler
                    .Where(x => secim.ContainsKey(x.KalemId)).Select(x => x.UrunAdi));
                sonuc = sonuc with { Toplam = sonucR.Adisyon?.Toplam };
                ozet = masa.Ad + " · " + (ikram ? "ikram" : "iptal") + ": " + iptaller
                    + (v.Sebep is null ? "" : " · " + v.Sebep);
                break;

            case "MasaOdeme":
                // A missing payment block or an unsupported payment type is rejected before the
                // service is called.
                var odeme = v.Odeme ?? throw new WebKomutReddi("Ödeme bilgisi yok.");
                var tur = MasaOdemeTuru(odeme.Tur);
                // With selected lines, the payment is made per line and Tutar is sent as 0.
                // Otherwise the given amount is paid. The command Id is the payment request Id.
                // The note adds the equal-split count when it is above 1, and the command time in
                // invariant "dd.MM.yyyy HH:mm" form marked UTC.
                var kalemBazli = v.SecilenKalemler.Count > 0;
                var sonucO = await servis.OdemeAlAsync(new AdisyonOdemeIstegi
                {
                    IstekId = k.Id, AdisyonId = AcikAdisyon(), KasaId = kasa, PersonelId = personelId,
                    Tur = tur,
                    Tutar = kalemBazli ? 0 : odeme.Tutar,
                    AlinanNakit = odeme.AlinanNakit,
                    Kalemler = kalemBazli ? [.. v.SecilenKalemler.Select(x => new KalemOdemesi(x.KalemId, x.Miktar))] : null,
                    Aciklama = Kirp("Web " + k.Kullanici + (v.EsitBolum is > 1 and var sayi ? $" · {sayi} kişiye eşit" : "")
                        + " · " + Utc(k.ZamanUtc).ToString("dd.MM.yyyy HH:mm",
                            System.Globalization.CultureInfo.InvariantCulture) + " UTC", 500)
                }, ct);
                // Ödeme adisyonu kapatabiliyorsa hesap da kapatılır.
                var kapandi = false;
                string? hesapUyari = null;
                HesapKapatSonucu? kapat = null;
                // Closing is attempted only when the payment result says the tab can close.
                // AcikAdisyon returns the same tab Id as for the payment, because the table
                // snapshot is not reloaded.
                if (sonucO.KapanabilirMi)
                {
                    try
                    {
                        // If closing fails with a table or sale error, the payment stays recorded
                        // and the failure becomes a warning on an otherwise successful result.
                        kapat = await servis.HesapKapatAsync(new HesapKapatIstegi
                        {
                            AdisyonId = AcikAdisyon(), KasaId = kasa,
                            PersonelId = personelId, OnaylayanPersonelId = onay
                        }, ct);
                        kapandi = true;
                    }
                    catch (Exception ex) when (ex is MasaIslemException or SatisIslemException)
                    {
                        // Ödeme kaydedildi; hesap kasada kapatılır, ödeme geri alınmaz.
                        hesapUyari = "Ödeme alındı; hesap kasada kapatılmalı: " + ex.Message;
                    }
                }
                // This notification is stamped with the command's own time, while the other
                // notifications use the processing time.
                bildirim = new GarsonBildirimi(GarsonBildirimTuru.Odeme, k.Kullanici, masa.No, masa.Ad, masa.Bolum,
                    null, [], Utc(k.ZamanUtc))
                {
                    Tutar = sonucO.OdenenTutar, OdemeTuru = tur.ToString(), Basarili = true,
                    Mesaj = hesapUyari, AdisyonKapandi = kapandi
                };
                // SatisId and FisNo are filled only when the tab was closed here.
                sonuc = sonuc with { Mesaj = hesapUyari, Toplam = sonucO.OdenenTutar,
                    ParaUstu = sonucO.ParaUstu, AdisyonKapandi = kapandi,
                    SatisId = kapat?.SatisId, FisNo = kapat?.FisNo };
                ozet = $"{masa.Ad} · {Tl(sonucO.OdenenTutar)} {tur}"
                    + (kalemBazli ? " (ürün bazlı)" : "") + (kapandi ? " · hesap kapandı" : "");
                break;

            case "HesapKapat":
                // Closes the tab while applying coupon, stamp card and customer. When a payment
                // block is present, its type is used to settle the remaining amount, with the
                // command Id as that payment's request Id.
                var kapatSonucu = await servis.HesapKapatAsync(new HesapKapatIstegi
                {
                    AdisyonId = AcikAdisyon(), KasaId = kasa, PersonelId = personelId,
                    OnaylayanPersonelId = onay,
                    KuponKodu = v.KuponKodu, DamgaKartiId = v.DamgaKartiId, MusteriId = v.MusteriId,
                    SonOdemeTuru = v.Odeme is null ? null : MasaOdemeTuru(v.Odeme.Tur),
                    SonOdemeIstekId = k.Id,
                    SonOdemeAlinanNakit = v.Odeme?.AlinanNakit,
                    SonOdemeAciklama = Kirp("Web " + k.Kullanici + " · kupon / damga sonrası kalan", 500)
                }, ct);
                // A successful close always reports the tab as closed, with the sale's grand
                // total.
                sonuc = sonuc with { SatisId = kapatSonucu.SatisId, FisNo = kapatSonucu.FisNo,
                    Toplam = kapatSonucu.GenelToplam, AdisyonKapandi = true };
                bildirim = new GarsonBildirimi(GarsonBildirimTuru.Odeme, k.Kullanici, masa.No, masa.Ad, masa.Bolum,
                    null, [], simdi)
                {
                    Tutar = kapatSonucu.GenelToplam, AdisyonKapandi = true, OdemeTuru = "Hesap kapandı"
                };
                ozet = $"{masa.Ad} · hesap kapandı {kapatSonucu.FisNo} · {Tl(kapatSonucu.GenelToplam)}"
                    + (v.KuponKodu is null ? "" : " · kupon " + v.KuponKodu);
                break;

            case "HesapIstendi":
                // Sets or clears the bill-requested flag on the open tab.
                await servis.HesapIstendiAyarlaAsync(AcikAdisyon(), v.Istendi, ct);
                ozet = $"{masa.Ad} · hesap {(v.Istendi ? "istendi" : "isteği kaldırıldı")}";
                break;

            case "TakmaAd":
                // A null nickname shows as removed in the summary.
                await servis.TakmaAdAyarlaAsync(AcikAdisyon(), v.TakmaAd, ct);
                ozet = $"{masa.Ad} · takma ad: {v.TakmaAd ?? "(kaldırıldı)"}";
                break;

            default:
                // Reached for a type that WebKomutTurleri accepts but that this switch does not
                // handle.
                throw new WebKomutReddi("Bu kasa sürümü bu web işlemini tanımıyor; kasa programını güncelleyin.");
        }
        return (sonuc, bildirim, ozet);
    }

    /// <summary>Masa ve kat / alan tanımı. Yalnız işletme sahibi değiştirebilir.</summary>
    private static async Task<(WebKomutSonucuDto, string)> MasaTanimiAsync(
        PosDbContext db, WebKomutuDto k, Guid personelId, TimeProvider zaman, CancellationToken ct)
    {
        // Only a role of exactly "Sahip" may change definitions; the check runs before the payload
        // is parsed.
        if (k.Rol != "Sahip")
            throw new WebKomutReddi("Masa ve kat / alan tanımlarını yalnız işletme sahibi değiştirebilir.");
        // The payload is parsed after the role check, so other roles are rejected without it being
        // read.
        var v = JsonSerializer.Deserialize<WebMasaTanimiDto>(k.Veri, Json)
            ?? throw new WebKomutReddi("Komut içeriği okunamadı.");
        var servis = new MasaSatisServisi(db, zaman);
        var onaylayan = await YetkiliPersonelAsync(db, ct);
        Guid? onay = onaylayan == Guid.Empty ? null : onaylayan;
        var simdi = zaman.GetUtcNow().UtcDateTime;
        var sonuc = new WebKomutSonucuDto(k.Id, true, null, simdi);

        switch (v.Islem)
        {
            // The bounds must be present with 1 ≤ start ≤ end ≤ 9999, and end − start + 1 must not
            // exceed AzamiToplu.
            case "TopluEkle":
                // Aralıkla toplu masa ekleme (en fazla 200 masa); tanımlı numaralar atlanır,
                // alan adı verildiyse bulunur ya da oluşturulur.
                if (v.Baslangic is not { } bas || v.Bitis is not { } bit || bas < 1 || bit < bas || bit > 9999
                    || bit - bas >= MasaTanimIslemleri.AzamiToplu)
                    throw new WebKomutReddi("Geçerli bir aralık girin (ör. 1 – 10, en fazla 200 masa).");
                // Numbers of the stored tables are collected here without the !Sanal condition
                // used by MasaKaydet below.
                var mevcut = (await db.Masalar.AsNoTracking().Select(m => m.No).ToListAsync(ct)).ToHashSet();
                // Example: range 5–8 with table 6 already present gives [5, 7, 8].
                var eklenecek = Enumerable.Range(bas, bit - bas + 1).Where(no => !mevcut.Contains(no)).ToList();
                // When nothing is new, the area is neither looked up nor created.
                if (eklenecek.Count == 0)
                {
                    sonuc = sonuc with { Mesaj = "Bu aralıktaki masalar zaten tanımlı." };
                    return (sonuc, $"Masa {bas}–{bit}: zaten tanımlı");
                }
                // The area is resolved once, before the loop, and shared by every new table.
                var (alan, alanKat) = await AlanBulVeyaOlusturAsync(servis, v.Alan, personelId, onay, ct);
                // Each table is saved by its own service call, as active and without a custom
                // name.
                foreach (var no in eklenecek)
                    await servis.MasaKaydetAsync(new MasaKaydetIstegi
                        { No = no, Bolum = v.Bolum, AlanId = alan?.AlanId, Aktif = true,
                            PersonelId = personelId, OnaylayanPersonelId = onay }, ct);
                var alanMetni = alan is null ? "alansız" : alan.Ad + (alanKat ? " (yeni kat / alan)" : "");
                var ozetToplu = $"{eklenecek.Count} masa eklendi: {alanMetni}.";
                return (sonuc with { Mesaj = ozetToplu }, $"Masa {bas}–{bit} toplu ekleme · {ozetToplu}");

            case "MasaKaydet":
                // Both a missing number and one outside 1–9999 are rejected.
                if (v.MasaNo is not { } no2 || no2 is < 1 or > 9999)
                    throw new WebKomutReddi("Masa numarası 1–9999 arasında olmalıdır.");
                // A matching non-virtual table is updated; otherwise MasaId stays null and a new
                // table is created.
                var kayitliMasa = await db.Masalar.AsNoTracking().FirstOrDefaultAsync(m => m.No == no2 && !m.Sanal, ct);
                var (alan2, alanKat2) = await AlanBulVeyaOlusturAsync(servis, v.Alan, personelId, onay, ct);
                var kaydedilen = await servis.MasaKaydetAsync(new MasaKaydetIstegi
                {
                    MasaId = kayitliMasa?.Id, No = no2, Ad = v.Ad, Bolum = v.Bolum, AlanId = alan2?.AlanId,
                    Aktif = true, PersonelId = personelId, OnaylayanPersonelId = onay
                }, ct);
                // The summary says whether the table was added or updated, and names the area if
                // it was newly created.
                var ozet = kaydedilen.Ad + " " + (kayitliMasa is null ? "eklendi" : "güncellendi")
                    + (alan2 is null ? " (alansız)." : " · " + alan2.Ad + (alanKat2 ? " (yeni kat / alan)" : "") + ".");
                return (sonuc with { Mesaj = ozet }, ozet);

            case "MasaSil":
                if (v.MasaNo is not { } no3) throw new WebKomutReddi("Masa numarası yok.");
                // Only non-virtual tables can be deleted by number.
                var silinenMasa = await db.Masalar.AsNoTracking().FirstOrDefaultAsync(m => m.No == no3 && !m.Sanal, ct)
                    ?? throw new WebKomutReddi($"Masa {no3} kasada bulunamadı.");
                await servis.MasaSilAsync(silinenMasa.Id, personelId, onay, ct);
                // A table without a name is named "Masa" plus its number.
                var ad3 = string.IsNullOrWhiteSpace(silinenMasa.Ad) ? "Masa " + no3 : silinenMasa.Ad;
                return (sonuc with { Mesaj = ad3 + " silindi." }, ad3 + " silindi");

            case "AlanKaydet":
                // Empty names and the no-area name are rejected, so the area returned at 575 is
                // never null.
                if (string.IsNullOrWhiteSpace(v.Alan) || MasaTanimIslemleri.AlansizMi(v.Alan))
                    throw new WebKomutReddi("Kat / alan adını yazın (ör. Üst Kat, Bahçe).");
                var alanlar = await servis.AlanlariGetirAsync(true, ct);
                // Giving an old name renames the area matched by that name; the area is also saved
                // as active.
                if (!string.IsNullOrWhiteSpace(v.EskiAlan))
                {
                    // Yeniden adlandırma: eski ada göre eşleşen alan.
                    var hedef = alanlar.FirstOrDefault(a => MasaTanimIslemleri.AdEsit(a.Ad, v.EskiAlan))
                        ?? throw new WebKomutReddi($"'{v.EskiAlan.Trim()}' kat / alanı kasada bulunamadı.");
                    var rename = await servis.AlanKaydetAsync(new MasaAlaniKaydetIstegi
                        { AlanId = hedef.AlanId, Ad = v.Alan, Aktif = true,
                            PersonelId = personelId, OnaylayanPersonelId = onay }, ct);
                    return (sonuc with { Mesaj = $"Kat / alan yeniden adlandırıldı: {hedef.Ad} → {rename.Ad}." },
                        $"Kat / alan: {hedef.Ad} → {rename.Ad}");
                }
                // Without an old name, the area is found or created. An existing area, even a
                // reactivated inactive one, gets the "already exists" message.
                var (alan4, alanKat4) = await AlanBulVeyaOlusturAsync(servis, v.Alan, personelId, onay, ct);
                var alanMesaji = alanKat4 ? $"Kat / alan eklendi: {alan4!.Ad}." : $"'{alan4!.Ad}' kat / alanı zaten var.";
                return (sonuc with { Mesaj = alanMesaji }, alanMesaji);

            case "AlanSil":
                // Silinen alanın masaları alansız kalır.
                var alanlar2 = await servis.AlanlariGetirAsync(true, ct);
                // The area is matched by name among those returned by the service. A null name
                // only shows up in the rejection message.
                var silinecek = alanlar2.FirstOrDefault(a => MasaTanimIslemleri.AdEsit(a.Ad, v.Alan))
                    ?? throw new WebKomutReddi($"'{v.Alan?.Trim()}' kat / alanı kasada bulunamadı.");
                await servis.AlanSilAsync(silinecek.AlanId, personelId, onay, ct);
                // The table count comes from the area summary read before the deletion.
                var mesaj = $"{silinecek.Ad} silindi; {silinecek.MasaSayisi} masa alansız kaldı.";
                return (sonuc with { Mesaj = mesaj }, "Kat / alan silindi: " + silinecek.Ad);

            default:
                // Any other Islem value is rejected, and the rejection is audited like the others.
                throw new WebKomutReddi("Bu kasa sürümü bu masa işlemini tanımıyor; kasa programını güncelleyin.");
        }
    }

    /// <summary>Ad boş ya da "alansız" değilse ada göre alanı bulur, yoksa oluşturur;
    /// alanın yeni oluşturulup oluşturulmadığını da döndürür.</summary>
    private static async Task<(MasaAlaniOzeti? Alan, bool Olusturuldu)> AlanBulVeyaOlusturAsync(
        MasaSatisServisi servis, string? ad, Guid personelId, Guid? onay, CancellationToken ct)
    {
        // The no-area name means no area at all, and nothing is created.
        if (MasaTanimIslemleri.AlansizMi(ad)) return (null, false);
        var alanlar = await servis.AlanlariGetirAsync(true, ct);
        // Matching uses MasaTanimIslemleri.AdEsit, not plain string equality.
        var mevcut = alanlar.FirstOrDefault(a => MasaTanimIslemleri.AdEsit(a.Ad, ad));
        // Pasif alan yeniden etkinleştirilir; yeni oluşturulmuş sayılmaz.
        if (mevcut is { Aktif: true }) return (mevcut, false);
        // An inactive match is saved again as active under its stored name and counts as not
        // created. With no match, a new area is created from the trimmed name and counts as
        // created.
        var alan = await servis.AlanKaydetAsync(new MasaAlaniKaydetIstegi
        {
            AlanId = mevcut?.AlanId, Ad = mevcut?.Ad ?? ad!.Trim(), Aktif = true,
            PersonelId = personelId, OnaylayanPersonelId = onay
        }, ct);
        return (alan, mevcut is null);
    }

    /// <summary>Taşıma / birleştirme için hedef masa.</summary>
    private static async Task<MasaOzeti> HedefAsync(MasaSatisServisi servis, WebMasaKomutuDto v, CancellationToken ct) =>
        v.HedefMasaNo is { } h ? await servis.MasaBulAsync(h, ct) ?? throw new WebKomutReddi($"Masa {h} kasada bulunamadı.")
            : throw new WebKomutReddi("Hedef masa seçilmedi.");

    /// <summary>Masa ödeme türü eşlemesi: nakit / kart / yemek kartı / havale.</summary>
    private static OdemeTuru MasaOdemeTuru(string tur) => tur switch
    {
        "Nakit" => OdemeTuru.Nakit,
        "Kart" => OdemeTuru.Kart,
        "YemekKarti" => OdemeTuru.YemekKarti,
        "Havale" => OdemeTuru.Havale,

        _ => throw new WebKomutReddi("Masada nakit, kart, yemek kartı ya da havale ile ödeme alınır."),
    };

    /// <summary>
    /// Builds an order notification. The note "Marşı bekleyen kalemler var" appears only when more
    /// lines were requested than are listed, and each listed line carries its option names and
    /// normalised preparation section.
    /// </summary>
    private static GarsonBildirimi Bildirim(MasaOzeti masa, WebKomutuDto k, int adet,
        IReadOnlyList<AdisyonKalemiDetayi> kalemler, IReadOnlyDictionary<Guid, string> bolumler, DateTime simdi) =>
        new(GarsonBildirimTuru.Siparis, k.Kullanici, masa.No, masa.Ad, masa.Bolum,
            adet > kalemler.Count ? "Marşı bekleyen kalemler var" : null,
            kalemler.Select(x => new GarsonBildirimKalemi(x.UrunId, x.UrunAdi, x.Miktar, x.OndalikliMi,
                x.Ozellikler.Select(o => o.Ad).ToList(), x.Not,
                SiparisBolumleri.Normallestir(bolumler.GetValueOrDefault(x.UrunId)))).ToList(), simdi);

    /// <summary>
    /// Local or UTC times are converted to UTC. An Unspecified time is treated as already UTC and
    /// relabelled without shifting, so 10:00 stays 10:00.
    /// </summary>
    private static DateTime Utc(DateTime t) =>
        t.Kind != DateTimeKind.Unspecified ? t.ToUniversalTime() : DateTime.SpecifyKind(t, DateTimeKind.Utc);

    /// <summary>
    /// Amounts are whole kuruş held in a long, and are formatted as lira for summaries.
    /// </summary>
    private static string Tl(long kurus) => ParaBicimi.Tl(kurus);

    /// <summary>
    /// Cuts by UTF-16 length, so a cut can split a surrogate pair. Null stays null.
    /// </summary>
    private static string? Kirp(string? s, int azami) =>
        s is null ? null : s.Length > azami ? s[..azami] : s;

    /// <summary>
    /// The audited form of a result, replayed for repeated commands. It holds no receipt.
    /// </summary>
    private sealed record KayitliSonuc(bool Basarili, string? Mesaj, Guid? SatisId, string? FisNo,
        long? Toplam, long? ParaUstu, bool AdisyonKapandi);

    /// <summary>
    /// Carries a user-facing message; UygulaAsync catches it and turns it into an unsuccessful,
    /// audited result.
    /// </summary>
    private sealed class WebKomutReddi(string mesaj) : Exception(mesaj);
}
