/*
 * Takes in delivery-platform orders, either pulled from an adapter or forwarded from a cloud, and
 * stores each one once per platform and external order number, with its items kept as JSON. Every
 * intake also writes a last-contact timestamp, which silence monitoring reads. Accepting an order
 * matches its items to the active catalogue and opens a Paket adisyon through MasaSatisServisi.
 * Rejecting it or changing its stage updates the row, adds an audit record and saves, then
 * notifies the adapter; if that notification fails, the stage stays pending for a later resend.
 * Reconciliation and channel reports add up kuruş amounts per platform and per sales channel. All
 * methods share one PosDbContext, and several of them clear its change tracker partway through.
 */
using System.Globalization;
using System.Text.Json;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Servisler.Satislar;
using Microsoft.EntityFrameworkCore;
using VelnoZo.Ortak.Platform;

namespace VelnoZo.Servisler.Platform;

/// <summary>Platform siparişleri: online adaptörlerden (pull) gelen siparişleri kasaya
/// düşürür, ürünleri kasa kataloğuyla eşler, kabul/red eder, hazırlık/kurye/teslim
/// aşamalarını yönetir ve platforma bildirir.</summary>
public sealed partial class PlatformSiparisServisi
{
    /// <summary>
    /// This same context is handed to MasaSatisServisi, PaketServisi and AyarServisi, so their
    /// tracked entities and saves share one unit of work with this service.
    /// </summary>
    private readonly PosDbContext _db;
    private readonly TimeProvider _zaman;

    /// <summary>
    /// Web defaults are used both to write and to read KalemlerJson and the option-mapping JSON, so
    /// the stored text round-trips through these same options.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);
    /// <summary>
    /// Turkish culture is used for upper-casing and name comparisons. Any key built elsewhere must
    /// use the same culture to match the keys built here.
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    public PlatformSiparisServisi(PosDbContext db, TimeProvider? zaman = null)
    {
        _db = db ?? throw new ArgumentNullException(nameof(db));
        // With no provider given, the system clock is used. Injecting a TimeProvider lets a caller
        // fix the value of "now".
        _zaman = zaman ?? TimeProvider.System;
    }

    /// <summary>
    /// Each read calls the provider again, so two reads in one method can differ slightly.
    /// </summary>
    private DateTime Simdi => _zaman.GetUtcNow().UtcDateTime;

    /// <summary>Bir platformun son sipariş alışverişi ayarının anahtarı (sessizlik
    /// izlemesi için).</summary>
    public static string SonBildirimAnahtari(string platform) => "Platform.SonBildirim." + platform;

    /// <summary>Bir ürünü eşlemek için kanonik anahtar: platform ürün kodu; kod
    /// boş/"?" ise ad (Türkçe büyük harf normalize).</summary>
    public static string EslemeAnahtari(string? disUrunId, string ad) =>
        string.IsNullOrWhiteSpace(disUrunId) || disUrunId == "?"
            ? "AD:" + ad.Trim().ToUpper(Tr)
            : disUrunId.Trim();

    /// <summary>Seçenek eşleme anahtarı: platform seçenek grubu + adı — eşleme sözlüğünde
    /// JSON anahtarı olarak yaşar.</summary>
    public static string SecenekAnahtari(PlatformSecenekDto s) =>
        (s.Grup.Trim() + "|" + s.Ad.Trim()).ToUpper(Tr);

    /// <summary>Yeni siparişleri çek ve kuyruğa düşür; yeni eklenenlerin sayısını döndürür.</summary>
    public async Task<int> YoklaAsync(IPlatformSiparisKaynagi kaynak, CancellationToken ct = default) =>
        (await YoklaVeGetirAsync(kaynak, ct)).Count;

    /// <summary>Yeni siparişleri çekip kuyruğa düşürür ve <b>gerçekten yeni
    /// eklenen</b> (lokal Id) siparişleri döndürür. Daha önce kuyruğa düşmüş sipariş
    /// tekrar çekilirse listeye girmez.</summary>
    public async Task<IReadOnlyList<Guid>> YoklaVeGetirAsync(IPlatformSiparisKaynagi kaynak, CancellationToken ct = default)
    {
        // The adapter returns candidate orders. Some of them may already be in the queue.
        var girdiler = await kaynak.YeniSiparislerAsync(ct);
        var yeniler = new List<Guid>();
        // Duplicates within one batch are dropped by external order number, and the first
        // occurrence is kept.
        foreach (var g in girdiler.DistinctBy(s => s.DisSiparisNo))
        {
            // GirdiYazAsync only adds rows to the context. Nothing in the batch is stored until
            // the single save below.
            var (id, yeni) = await GirdiYazAsync(kaynak.Platform, g, "Yoklama", null, ct);
            if (yeni) yeniler.Add(id);
        }
        // Sipariş gelmese de damga yazılır: sessizlik izlemesi bu damgaya bakar.
        await SonBildirimYazAsync(kaynak.Platform, ct);
        // One save persists all new rows together with the last-contact setting. The connection
        // timestamp was already written directly inside SonBildirimYazAsync.
        await _db.SaveChangesAsync(ct);
        return yeniler;
    }

    /// <summary>Buluttan iletilen siparişi yerelde kaydeder ve <b>lokal Id</b>yi döndürür.
    /// <c>true</c> = kaydı bu çağrı oluşturdu, <c>false</c> = sipariş yerelde zaten vardı.
    /// Aynı sipariş tekrar gelirse mevcut kayıt döner — ikinci sipariş oluşmaz.</summary>
    public async Task<(Guid Id, bool Yeni)> BuluttanEkleAsync(PlatformSiparisDto s, Guid bulutId, CancellationToken ct = default)
    {
        // Validation runs before the duplicate lookup, so an invalid DTO throws even if the order
        // already exists locally.
        var hata = PlatformSiparisKurallari.Dogrula(s);
        if (hata != null) throw new PlatformIslemException("Platform siparişi geçersiz: " + hata);
        var mevcut = await _db.PlatformSiparisleri.FirstOrDefaultAsync(p => p.Platform == s.Platform && p.DisSiparisNo == s.DisSiparisNo, ct);
        if (mevcut != null)
        {
            // Yoklamayla çekilmiş, bulut Id'si olmayan kayda bulut Id'si damgalanır.
            if (mevcut.BulutId == null) { mevcut.BulutId = bulutId; await _db.SaveChangesAsync(ct); }
            return (mevcut.Id, false);
        }
        // The DTO is converted to the same intake shape that polling uses, and its source is
        // recorded as "Webhook".
        var sonuc = await GirdiYazAsync(s.Platform, PlatformSiparisGirdisi.Kanonikten(s), "Webhook", bulutId, ct);
        // Buluttan gelen sipariş de platformla bir temas sayılır.
        await SonBildirimYazAsync(s.Platform, ct);
        await _db.SaveChangesAsync(ct);
        return sonuc;
    }

    /// <summary>Çekilmiş siparişi kuyruğa yazar — zaten varsa DOKUNMAZ (aynı
    /// sipariş iki yoklamada bulunursa ilkini ezmesin). <c>Yeni</c> = kaydı BU
    /// çağrı oluşturdu.</summary>
    private async Task<(Guid Id, bool Yeni)> GirdiYazAsync(string platform, PlatformSiparisGirdisi g, string kaynak, Guid? bulutId, CancellationToken ct)
    {
        // The Local set is checked first, because the database query cannot see rows that were
        // added earlier in the same unsaved batch. Without this check, one batch could insert the
        // same order twice.
        var p = _db.PlatformSiparisleri.Local.FirstOrDefault(p => p.Platform == platform && p.DisSiparisNo == g.DisSiparisNo)
             ?? await _db.PlatformSiparisleri.FirstOrDefaultAsync(p => p.Platform == platform && p.DisSiparisNo == g.DisSiparisNo, ct);
        // When the order already exists, none of its fields are updated from the new input.
        if (p != null) return (p.Id, false);

        // Kisalt cuts each text field to its stored length. A null external order number becomes
        // an empty string.
        p = new PlatformSiparisi
        {
            Platform = platform,
            DisSiparisNo = Kisalt(g.DisSiparisNo, 80) ?? string.Empty,
            KisaKod = Kisalt(g.KisaKod, 40),
            MusteriAdi = Kisalt(g.MusteriAdi, 120),
            Telefon = Kisalt(g.Telefon, 40),
            Adres = Kisalt(g.Adres, 500),
            AdresTarifi = Kisalt(g.AdresTarifi, 300),
            Not = Kisalt(g.Not, 500),
            OdemeTuru = g.OdemeTuru,
            Teslimat = g.Teslimat,
            Toplam = g.Toplam, Indirim = g.Indirim, TeslimatUcreti = g.TeslimatUcreti, Komisyon = g.Komisyon,
            KalemlerJson = JsonSerializer.Serialize(g.Kalemler, Json),
            GelisZamani = g.GelisZamani == default ? Simdi : g.GelisZamani,
            Kaynak = kaynak,
            BulutId = bulutId,
            HazirlikDakika = g.HazirlikDakika
        };
        // The returned Id is whatever the new entity holds before any save happens.
        _db.PlatformSiparisleri.Add(p);
        return (p.Id, true);
    }

    /// <summary>Platformun son temas damgasını ayara ve platform bağlantısına yazar.
    /// Her yoklama "bu anda bağlanıldı" demektir (sipariş gelmese bile).</summary>
    private async Task SonBildirimYazAsync(string platform, CancellationToken ct)
    {
        var anahtar = SonBildirimAnahtari(platform);
        // Looking in Local first means a second stamp in the same unit of work reuses the pending
        // Ayar instead of adding a second row with the same key.
        var kayit = _db.Ayarlar.Local.FirstOrDefault(a => a.Anahtar == anahtar)
                    ?? await _db.Ayarlar.FirstOrDefaultAsync(a => a.Anahtar == anahtar, ct);
        if (kayit == null) _db.Ayarlar.Add(kayit = new Ayar { Anahtar = anahtar });
        // The round-trip "O" format in invariant culture is what SessizPlatformlarAsync parses
        // back.
        kayit.Deger = Simdi.ToString("O", CultureInfo.InvariantCulture);
        // Bağlantı kaydına da damgalanır.
        var simdi = Simdi;
        // ExecuteUpdateAsync runs as its own database statement right away. It does not depend on
        // the caller's later SaveChangesAsync.
        await _db.PlatformBaglantilari.Where(k => k.Platform == platform)
            .ExecuteUpdateAsync(u => u.SetProperty(k => k.SonTemasZamani, simdi), ct);
    }

    /// <summary>Liste: son 24 saatte gelenler + hâlâ süren siparişler (yeni, kabul,
    /// hazırlık, yolda).</summary>
    public async Task<IReadOnlyList<PlatformSiparisOzeti>> ListeleAsync(CancellationToken ct = default)
    {
        // The cutoff is exactly 24 hours before now, in UTC.
        var esik = Simdi.AddDays(-1);
        // A row is listed if it arrived after the cutoff, or if it is still in an active state,
        // however old it is.
        var liste = await _db.PlatformSiparisleri.AsNoTracking()
            .Where(p => p.GelisZamani >= esik || p.Durum == PlatformSiparisDurumu.Yeni || p.Durum == PlatformSiparisDurumu.Kabul
                || p.Durum == PlatformSiparisDurumu.Hazirlaniyor || p.Durum == PlatformSiparisDurumu.Hazir || p.Durum == PlatformSiparisDurumu.Kuryede)
            .ToListAsync(ct);
        var esleyici = await EsleyiciAsync(ct);
        // Ordering on a bool puts false first, so Yeni orders come on top; within each group the
        // newest arrival comes first.
        return liste.OrderBy(p => p.Durum != PlatformSiparisDurumu.Yeni).ThenByDescending(p => p.GelisZamani)
            .Select(p => Ozet(p, esleyici)).ToList();
    }

    public async Task<PlatformSiparisOzeti?> GetirAsync(Guid id, CancellationToken ct = default)
    {
        var p = await _db.PlatformSiparisleri.AsNoTracking().FirstOrDefaultAsync(p => p.Id == id, ct);
        // Returns null when no row has this Id. The catalogue matcher is loaded for every call.
        return p == null ? null : Ozet(p, await EsleyiciAsync(ct));
    }

    /// <summary>Son temastan bu yana eşik dakikayı aşmış platformlar; hiç damgası
    /// olmayan platform en uzun sessizlik sayılır.</summary>
    public async Task<IReadOnlyList<(string Platform, int Dakika)>> SessizPlatformlarAsync(IEnumerable<string> platformlar, int esikDakika, CancellationToken ct = default)
    {
        var sonuc = new List<(string Platform, int Dakika)>();
        foreach (var p in platformlar)
        {
            var anahtar = SonBildirimAnahtari(p);
            // This runs one query per platform, reading the stored timestamp text.
            var deger = await _db.Ayarlar.AsNoTracking().Where(a => a.Anahtar == anahtar).Select(a => a.Deger).FirstOrDefaultAsync(ct);
            // The stored text is parsed and treated as UTC. A missing or unparseable value gives
            // null.
            DateTime? son = DateTime.TryParse(deger, CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var t) ? t : null;
            // Whole minutes are truncated, so 14.9 minutes counts as 14. When there is no
            // timestamp the value is int.MaxValue, which meets any threshold.
            var dakika = son is { } s ? (int)(Simdi - s).TotalMinutes : int.MaxValue;
            // The check is inclusive. A platform silent for 17 minutes is reported against a
            // threshold of 15 or of 17, but not against 20.
            if (dakika >= esikDakika) sonuc.Add((p, dakika));
        }
        return sonuc;
    }

    private PlatformSiparisOzeti Ozet(PlatformSiparisi p, UrunEsleyici e)
    {
        var kalemler = Kalemler(p);
        // Unmatched item names are computed only for Yeni orders. Any other state gets an empty
        // list.
        return new PlatformSiparisOzeti(p.Id, p.Platform, p.DisSiparisNo, p.Durum, p.MusteriAdi, p.Adres, p.Toplam, kalemler, p.GelisZamani, p.RedSebebi)
        {
            KisaKod = p.KisaKod, Telefon = p.Telefon, AdresTarifi = p.AdresTarifi, Not = p.Not,
            OdemeTuru = p.OdemeTuru, Teslimat = p.Teslimat,
            Indirim = p.Indirim, TeslimatUcreti = p.TeslimatUcreti, Komisyon = p.Komisyon,
            AdisyonId = p.AdisyonId, BulutId = p.BulutId, BaskaKasada = p.BaskaKasada, KabulEdenKasa = p.KabulEdenKasa, BildirimHatasi = p.BildirimHatasi,
            DurumZamani = p.DurumZamani, HazirlikDakika = p.HazirlikDakika,
            EslesmeyenKalemler = p.Durum == PlatformSiparisDurumu.Yeni
                ? kalemler.Where(k => e.Urun(p.Platform, k) == null).Select(k => k.Ad).Distinct().ToList() : new()
        };
    }

    private static List<PlatformSiparisKalemi> Kalemler(PlatformSiparisi p)
    {
        // JSON that fails to parse, or the literal null, yields an empty list. KabulEtAsync then
        // rejects the order as having no items.
        try { return JsonSerializer.Deserialize<List<PlatformSiparisKalemi>>(p.KalemlerJson, Json) ?? new(); }
        catch (JsonException) { return new(); }
    }

    /// <summary>Bir kalemin kasa kataloğundaki karşılığı: kalemdeki ürün kimliği →
    /// platform ürün kodu eşlemesi → ad/kısa ad eşleşmesi.</summary>
    private sealed class UrunEsleyici(List<EslemeUrunu> urunler, List<PlatformUrunEslemesi> eslemeler)
    {
        public EslemeUrunu? Urun(string platform, PlatformSiparisKalemi k)
        {
            // An explicit product Id on the item takes precedence. If no active product has that
            // Id, the result is null and no other fallback is tried.
            if (k.UrunId is { } uid)
                return urunler.FirstOrDefault(u => u.Id == uid);
            var anahtar = k.EslemeAnahtari;
            // The first stored mapping for this platform and item key is used.
            var es = eslemeler.FirstOrDefault(x => x.Platform == platform && x.DisUrunKodu == anahtar);
            // A mapping that points to a product that is inactive or closed to sale gives null.
            // The search does not fall back to matching by name.
            if (es != null) return urunler.FirstOrDefault(u => u.Id == es.UrunId);
            var ad = k.Ad.Trim();
            // The name is compared against the full name or the short name, ignoring case under
            // Turkish rules. The first product that matches wins.
            return urunler.FirstOrDefault(u => string.Compare(u.Ad, ad, Tr, CompareOptions.IgnoreCase) == 0
                || string.Compare(u.KisaAd, ad, Tr, CompareOptions.IgnoreCase) == 0);
        }

        /// <summary>Kalemin seçenek eşlemeleri: platform seçenek anahtarı → kasa
        /// ürün özelliği kimliği.</summary>
        public Dictionary<string, Guid> Secenekler(string platform, PlatformSiparisKalemi k)
        {
            var es = eslemeler.FirstOrDefault(x => x.Platform == platform && x.DisUrunKodu == k.EslemeAnahtari);
            // With no mapping, or empty option JSON, the item has no option mappings. Malformed
            // JSON is treated the same way.
            if (es == null || string.IsNullOrWhiteSpace(es.SecenekEslemeleriJson)) return new();
            try { return JsonSerializer.Deserialize<Dictionary<string, Guid>>(es.SecenekEslemeleriJson, Json) ?? new(); }
            catch (JsonException) { return new(); }
        }
    }

    /// <summary>Eşleyicinin ihtiyacı olan kasa kataloğu alanları.</summary>
    private sealed record EslemeUrunu(Guid Id, string Ad, string KisaAd, bool OndalikliMi, long SatisFiyati, string? Bolum);

    /// <summary>
    /// All active, sellable products and every platform's mappings are loaded fresh on each call,
    /// so mapping edits take effect on the next call.
    /// </summary>
    private async Task<UrunEsleyici> EsleyiciAsync(CancellationToken ct) => new(
        await _db.Urunler.AsNoTracking().Include(u => u.Birim)
            .Where(u => u.Aktif && !u.SatisaKapali)
            .Select(u => new EslemeUrunu(u.Id, u.Ad, u.KisaAd, u.Birim!.OndalikliMi, u.SatisFiyati, u.HazirlanmaBolumu)).ToListAsync(ct),
        await _db.PlatformUrunEslemeleri.AsNoTracking().ToListAsync(ct));

    // ----- Eylemler ------------------------------------------------------

    /// <summary>Siparişi kabul eder: kalemleri kasa kataloğuyla eşler, Paket kanalında
    /// yeni adisyon açar, kaydı kabul olarak işaretler ve platforma bildirir.</summary>
    public async Task<PlatformKabulSonucu> KabulEtAsync(Guid id, Guid kasaId, Guid personelId,
        IPlatformSiparisKaynagi kaynak, CancellationToken ct = default, string? kasaAdi = null)
    {
        // The guards run in a fixed order: the row must exist, must not belong to another
        // register, and must still be Yeni.
        var p = await _db.PlatformSiparisleri.FirstOrDefaultAsync(x => x.Id == id, ct) ?? throw new PlatformIslemException("Sipariş bulunamadı.");
        if (p.BaskaKasada) throw new PlatformIslemException($"Bu siparişi başka kasa kabul etti ({p.KabulEdenKasa ?? "?"}).");
        if (p.Durum != PlatformSiparisDurumu.Yeni) throw new PlatformIslemException("Bu sipariş için karar zaten verildi.");

        var kalemler = Kalemler(p);
        if (kalemler.Count == 0) throw new PlatformIslemException("Siparişte ürün yok.");
        var esleyici = await EsleyiciAsync(ct);
        // Each item is paired with its catalogue product so that later steps do not have to repeat
        // the match.
        var eslesen = kalemler.Select(k => (K: k, U: esleyici.Urun(p.Platform, k))).ToList();
        // If any item is unmatched, the method throws before anything is written, and the error
        // lists the distinct item names.
        var eslesmez = eslesen.Where(e => e.U == null).Select(e => e.K.Ad).Distinct().ToList();
        if (eslesmez.Count > 0)
            throw new PlatformIslemException("Kasada eşleşmeyen ürün: " + string.Join(", ", eslesmez)
                + ". Platform Siparişleri → Ürün Eşleme'den kasadaki ürünle eşleyin (ya da ürün adını kasadakiyle aynı yapın).");

        // Seçenekler: eşlemeyle yalnızca aynı ürüne bağlı özellikler; eşlenmeyenler
        // adıyla satır notuna düşer.
        var ozellikIdleri = eslesen.SelectMany(e => esleyici.Secenekler(p.Platform, e.K).Values).Distinct().ToList();
        // One query loads the active features among all the mapped Ids. Mapped Ids that are
        // inactive or missing are simply absent from the dictionary.
        var ozellikler = await _db.UrunOzellikleri.AsNoTracking()
            .Where(o => ozellikIdleri.Contains(o.Id) && o.Aktif).ToDictionaryAsync(o => o.Id, ct);

        var girdiler = new List<(KalemGirdisi G, EslemeUrunu U, PlatformSiparisKalemi K, List<string> Not)>();
        foreach (var (k, u) in eslesen)
        {
            var platformSecenekleri = esleyici.Secenekler(p.Platform, k);
            var eslenenOzellikler = new List<Guid>();
            var eslenmedi = new List<string>();
            foreach (var s in k.Secenekler)
            {
                // An option counts as mapped only if its key is in the item's mapping, the feature
                // is active, and the feature belongs to this same product. Anything else goes into
                // the note. Those names get a "+" unless the extra price is zero or the group
                // contains "Çıkar". For example, an unmapped option priced at 500 in an ordinary
                // group becomes "+Cheese".
                if (platformSecenekleri.TryGetValue(PlatformSiparisServisi.SecenekAnahtari(s), out var ozellikId)
                    && ozellikler.TryGetValue(ozellikId, out var ozellik) && ozellik.UrunId == u!.Id)
                    eslenenOzellikler.Add(ozellikId);
                else
                    eslenmedi.Add(s.EkFiyat == 0 || s.Grup.Contains("Çıkar", StringComparison.OrdinalIgnoreCase) ? s.Ad : "+" + s.Ad);
            }
            // The line note joins the item note and the unmapped option labels with " · ",
            // skipping blank entries, and cuts the result to 200 characters. For example, a note
            // of "no onion" with an unmapped "+Cheese" gives "no onion · +Cheese".
            var satirNotu = PlatformSiparisServisi.Kisalt(string.Join(" · ",
                ((IEnumerable<string>)[k.Not, .. eslenmedi]).Where(x => !string.IsNullOrWhiteSpace(x))), 200);
            // The names of mapped features come first, followed by the unmapped labels. This list
            // travels with the routed item in the result.
            var adlari = eslenenOzellikler.Select(x => ozellikler[x].Ad).Concat(eslenmedi).ToList();
            // Every line gets a fresh UUIDv7 Id, and duplicate feature Ids are removed.
            girdiler.Add((new KalemGirdisi
            {
                KalemId = UuidV7.Yeni(), UrunId = u!.Id, Miktar = k.Miktar,
                Not = string.IsNullOrEmpty(satirNotu) ? null : satirNotu, OzellikIdleri = eslenenOzellikler.Distinct().ToList()
            }, u, k, adlari));
        }
        var baslik = Baslik(p);
        // The customer name is the order title plus " · name" when a name is present, cut to 100
        // characters.
        var musteriAdi = Kisalt(baslik + (string.IsNullOrWhiteSpace(p.MusteriAdi) ? "" : " · " + p.MusteriAdi), 100);
        // The address and the directions are joined with " — ". Either part is left out if it is
        // blank.
        var teslimatAdresi = string.Join(" — ", new[] { p.Adres, p.AdresTarifi }.Where(x => !string.IsNullOrWhiteSpace(x)));

        // The adisyon Id is created here so it is still known if the save result carries no
        // adisyon.
        var adisyonId = UuidV7.Yeni();
        SiparisKaydetSonucu sonuc;
        try
        {
            // The order is saved as a Paket adisyon with an empty table Id. Only
            // MasaIslemException is wrapped with the order title; other exceptions propagate as
            // they are. Up to this point the platform row has not been changed.
            sonuc = await new MasaSatisServisi(_db, _zaman).SiparisKaydetAsync(new SiparisKaydetIstegi
            {
                MasaId = Guid.Empty, AdisyonId = adisyonId, KasaId = kasaId, PersonelId = personelId,
                Kanal = SatisKanali.Paket, MusteriAdi = musteriAdi,
                MusteriTelefon = p.Telefon, TeslimatAdresi = teslimatAdresi,
                Kalemler = girdiler.Select(g => g.G).ToList()
            }, ct);
        }
        catch (MasaIslemException e) { throw new PlatformIslemException(baslik + " kabul edilemedi: " + e.Message); }

        // Clearing the tracker detaches p as well. From here on, changes go to kayit, and p is
        // only read for its order fields.
        _db.ChangeTracker.Clear(); // sipariş kaydından sonra güncel hâli oku
        var kayit = await _db.PlatformSiparisleri.FirstAsync(x => x.Id == id, ct);
        kayit.Durum = PlatformSiparisDurumu.Kabul;
        kayit.KararZamani = kayit.DurumZamani = Simdi;
        // The Id from the save result is preferred. The pre-generated Id is the fallback.
        kayit.AdisyonId = sonuc.Adisyon?.AdisyonId ?? adisyonId;
        kayit.KabulEdenKasa = Kisalt(kasaAdi, 100);
        var adisyon = await _db.Adisyonlar.FirstOrDefaultAsync(a => a.Id == kayit.AdisyonId, ct);
        // The description shows the title, payment type, delivery type and an optional note, cut
        // to 500 characters. It is skipped if the adisyon cannot be found.
        if (adisyon != null)
            adisyon.Aciklama = Kisalt($"{baslik} · {PlatformAsamalari.OdemeAdi(p.OdemeTuru)} · {PlatformAsamalari.TeslimatAdi(p.Teslimat)}"
                + (string.IsNullOrWhiteSpace(p.Not) ? "" : " · Not: " + p.Not), 500);
        // The audit record takes its Durum from kayit, which is already Kabul at this point.
        Denetim(kayit, personelId, kasaId, baslik + " kabul edildi (Paket adisyonu açıldı).");
        // The row, the adisyon description and the audit record are saved before the notification.
        // A failed notification therefore never undoes the acceptance.
        await _db.SaveChangesAsync(ct);
        // A notification failure comes back as text in the result rather than as an exception. The
        // stage stays pending for a resend.
        var bildirimHatasi = await BildirAsync(kayit, kaynak, PlatformSiparisAsamasi.Onaylandi, null, ct);
        // Each routed item carries the product, the quantity, the decimal-unit flag, the option
        // names, the item note and the preparation section.
        return new PlatformKabulSonucu(kayit.AdisyonId!.Value, baslik,
            girdiler.Select(g => new YonlendirilecekKalem(g.U.Id, g.U.Ad, g.K.Miktar, g.U.OndalikliMi, g.Not, g.K.Not) { Bolum = g.U.Bolum }).ToList()) { BildirimHatasi = bildirimHatasi };
    }

    /// <summary>Siparişi reddeder (platformda reddeder).</summary>
    public async Task RedAsync(Guid id, string? sebep, IPlatformSiparisKaynagi kaynak, CancellationToken ct = default, Guid? personelId = null)
    {
        var p = await _db.PlatformSiparisleri.FirstOrDefaultAsync(x => x.Id == id, ct) ?? throw new PlatformIslemException("Sipariş bulunamadı.");
        if (p.BaskaKasada) throw new PlatformIslemException($"Bu sipariş başka kasada işlendi ({p.KabulEdenKasa ?? "?"}).");
        if (p.Durum != PlatformSiparisDurumu.Yeni) throw new PlatformIslemException("Bu sipariş için karar zaten verildi.");
        p.Durum = PlatformSiparisDurumu.Red;
        p.KararZamani = p.DurumZamani = Simdi;
        // A blank reason is stored as null. Any other reason is trimmed and cut to 200 characters.
        p.RedSebebi = string.IsNullOrWhiteSpace(sebep) ? null : Kisalt(sebep.Trim(), 200);
        Denetim(p, personelId, null, Baslik(p) + (p.RedSebebi == null ? " reddedildi." : " reddedildi: " + p.RedSebebi));
        // The rejection is saved before the platform is told. The notification result is ignored
        // here, and a failure stays in BildirilecekDurum.
        await _db.SaveChangesAsync(ct);
        await BildirAsync(p, kaynak, PlatformSiparisAsamasi.Reddedildi, p.RedSebebi, ct);
    }

    /// <summary>Aşama ayarlar: hazırlık, yolda (kuryede), teslim, iptal. Teslimde hesap
    /// ayara göre kapatılır; iptalde açık adisyon iptal edilir.</summary>
    public async Task<PlatformAsamaSonucu> AsamaAyarlaAsync(Guid id, PlatformSiparisDurumu yeni,
        Guid kasaId, Guid personelId, IPlatformSiparisKaynagi kaynak,
        string? sebep = null, Guid? kuryeId = null, Guid? onaylayanId = null, CancellationToken ct = default)
    {
        var p = await _db.PlatformSiparisleri.FirstOrDefaultAsync(x => x.Id == id, ct) ?? throw new PlatformIslemException("Sipariş bulunamadı.");
        if (p.BaskaKasada) throw new PlatformIslemException($"Bu sipariş başka kasada işleniyor ({p.KabulEdenKasa ?? "?"}).");
        // simdi holds the order's current state before this change, not a time.
        var simdi = p.Durum;
        // From Yeni the only allowed move is Iptal, which cancels before acceptance. Every other
        // stage needs an accepted order.
        if (simdi == PlatformSiparisDurumu.Yeni && yeni != PlatformSiparisDurumu.Iptal) throw new PlatformIslemException("Önce siparişi kabul edin.");
        // The state enum is cast to the stage enum by its underlying number before the transition
        // rules are checked.
        if (!PlatformAsamalari.GecisIzinli((PlatformSiparisAsamasi)simdi, (PlatformSiparisAsamasi)yeni)) throw new PlatformIslemException($"{PlatformAsamalari.Ad((PlatformSiparisAsamasi)simdi)} → {PlatformAsamalari.Ad((PlatformSiparisAsamasi)yeni)} geçişi yapılamaz.");
        if (yeni == PlatformSiparisDurumu.Iptal && string.IsNullOrWhiteSpace(sebep)) throw new PlatformIslemException("İptal için sebep girin.");

        // Asıl iş önce (adisyon/paket durumu), işaretleme ancak başarıda.
        string? fisNo = null;
        string? kapanisUyarisi = null;
        // Adisyon-side work happens only when the order was accepted locally. Otherwise only the
        // row is marked.
        if (p.AdisyonId is { } aid)
        {
            var ms = new MasaSatisServisi(_db, _zaman);
            switch (yeni)
            {
                // Both Hazirlaniyor and Hazir set the package state to Hazirlaniyor.
                case PlatformSiparisDurumu.Hazirlaniyor:
                case PlatformSiparisDurumu.Hazir:
                    await PaketDurumuAsync(aid, PaketDurumu.Hazirlaniyor, null, ct);
                    break;
                case PlatformSiparisDurumu.Kuryede:
                    // A courier is assigned through PaketServisi only for restaurant-courier
                    // delivery when a courier Id is given. Otherwise the state and the hand-over
                    // time (now) are set directly.
                    if (p.Teslimat == PlatformTeslimatTuru.RestoranKuryesi && kuryeId is { } k)
                        await new PaketServisi(_db, _zaman).DurumAyarlaAsync(aid, PaketDurumu.Kuryede, k, ct);
                    else
                        await PaketDurumuAsync(aid, PaketDurumu.Kuryede, Simdi, ct);
                    break;
                case PlatformSiparisDurumu.TeslimEdildi:
                    (fisNo, kapanisUyarisi) = await TeslimdeKapatAsync(p, aid, kasaId, personelId, ct);
                    break;
                case PlatformSiparisDurumu.Iptal:
                    // A missing, closed or cancelled adisyon is skipped, and the row is still
                    // marked as cancelled.
                    var adisyon = await _db.Adisyonlar.AsNoTracking().FirstOrDefaultAsync(a => a.Id == aid, ct);
                    if (adisyon == null || adisyon.Durum != AdisyonDurumu.Acik) break;
                    // Any payment already taken stops the cancel before anything is changed.
                    if (adisyon.OdenenToplam > 0)
                        throw new PlatformIslemException("Ödemesi alınmış paket iptal edilemez; önce ödemeyi iade edin.");
                    try
                    {
                        await ms.AdisyonIptalAsync(new AdisyonIptalIstegi
                        {
                            AdisyonId = aid, Sebep = p.Platform + " iptali: " + sebep,
                            KasaId = kasaId, PersonelId = personelId, OnaylayanPersonelId = onaylayanId
                        }, ct);
                    }
                    catch (MasaIslemException e) when (e.Kod == MasaHataKodu.YetkiYok)
                    {
                        // Yetki onayı gerekiyor: arayüz onaylayanla yeniden deneyebilsin.
                        throw new PlatformIslemException(e.Message, true);
                    }
                    break;
            }
            // The row is reloaded so that the state change is written on top of whatever the
            // adisyon calls have saved.
            _db.ChangeTracker.Clear(); // adisyon çağrıları taze okudu; burada eski sürümle yazma
            p = await _db.PlatformSiparisleri.FirstAsync(x => x.Id == id, ct);
        }
        p.Durum = yeni;
        p.DurumZamani = Simdi;
        // For a cancel, the reason is stored in RedSebebi, trimmed and cut to 200 characters.
        if (yeni == PlatformSiparisDurumu.Iptal) p.RedSebebi = Kisalt(sebep!.Trim(), 200);

        // The audit text reads "Title: Old → New", with the reason in parentheses for a cancel.
        Denetim(p, personelId, kasaId,
            $"{Baslik(p)}: {PlatformAsamalari.Ad((PlatformSiparisAsamasi)simdi)} → {PlatformAsamalari.Ad((PlatformSiparisAsamasi)yeni)}"
            + (yeni == PlatformSiparisDurumu.Iptal ? " (" + sebep + ")" : ""));
        await _db.SaveChangesAsync(ct);
        // A reason is sent to the platform only for a cancel.
        var bildirimHatasi = await BildirAsync(p, kaynak, (PlatformSiparisAsamasi)yeni, yeni == PlatformSiparisDurumu.Iptal ? sebep : null, ct);
        return new PlatformAsamaSonucu(yeni, fisNo, bildirimHatasi, kapanisUyarisi);
    }

    /// <summary>Paket adisyonunun paket durumunu ayarlar; adisyon yoksa, paket değilse
    /// ya da kapanmış/iptal ise dokunmaz.</summary>
    private async Task PaketDurumuAsync(Guid adisyonId, PaketDurumu durum, DateTime? kuryeyeVerilme, CancellationToken ct)
    {
        var adisyon = await _db.Adisyonlar.FirstOrDefaultAsync(x => x.Id == adisyonId, ct);
        // The call does nothing when the adisyon is missing, is not Paket, or is closed or
        // cancelled.
        if (adisyon == null || adisyon.Kanal != SatisKanali.Paket
            || adisyon.Durum is AdisyonDurumu.Kapandi or AdisyonDurumu.Iptal) return;
        adisyon.PaketDurumu = durum;
        if (kuryeyeVerilme is { } zaman) adisyon.KuryeyeVerilmeZamani = zaman;
        // This saves at once, so a later failure in the caller does not roll the package state
        // back.
        await _db.SaveChangesAsync(ct);
    }

    /// <summary>Teslimde paket durumunu ve teslim zamanını yazar; "Platform.TeslimdeKapat"
    /// ayarı açıksa kalan tutarı sipariş ödeme türüyle alıp hesabı kapatır. Dönüş:
    /// fiş numarası ya da kapatılamadıysa uyarı.</summary>
    private async Task<(string? FisNo, string? Uyari)> TeslimdeKapatAsync(PlatformSiparisi p, Guid adisyonId, Guid kasaId, Guid personelId, CancellationToken ct)
    {
        // Settings are read first. "Platform.TeslimdeKapat" decides whether the bill is closed
        // automatically.
        var ayarlar = await new AyarServisi(_db, null).GetirAsync(ct);
        await PaketDurumuAsync(adisyonId, PaketDurumu.TeslimEdildi, null, ct);
        // Unlike PaketDurumuAsync, this requires the adisyon to exist; FirstAsync throws
        // otherwise.
        var adisyon = await _db.Adisyonlar.FirstAsync(x => x.Id == adisyonId, ct);
        // The delivery time is saved even when automatic closing is off or later fails.
        adisyon.TeslimZamani = Simdi;
        await _db.SaveChangesAsync(ct);
        // If the setting is off or the adisyon is no longer open, the method returns without a
        // receipt and without a warning.
        if (!ayarlar.Mantik("Platform.TeslimdeKapat") || adisyon.Durum != AdisyonDurumu.Acik) return (null, null);

        var ms = new MasaSatisServisi(_db, _zaman);
        try
        {
            // Amounts are in kuruş. For example, a total of 25000 with 10000 already paid takes
            // 15000. If nothing remains, no payment is taken and the method goes straight to
            // closing. Cash on delivery maps to Nakit, card on delivery to Kart, and any other
            // type, including online, to Diger.
            var kalan = adisyon.Toplam - adisyon.OdenenToplam;
            if (kalan > 0)
                await ms.OdemeAlAsync(new AdisyonOdemeIstegi
                {
                    IstekId = UuidV7.Yeni(), AdisyonId = adisyonId, KasaId = kasaId, PersonelId = personelId, Tutar = kalan,
                    Tur = p.OdemeTuru switch
                    {
                        PlatformOdemeTuru.KapidaNakit => OdemeTuru.Nakit,
                        PlatformOdemeTuru.KapidaKart => OdemeTuru.Kart,
                        _ => OdemeTuru.Diger
                    },
                    Aciklama = Kisalt(Baslik(p) + " · " + PlatformAsamalari.OdemeAdi(p.OdemeTuru), 200)
                }, ct);
            // Closing the bill produces the receipt number that is returned.
            var kapanis = await ms.HesapKapatAsync(new HesapKapatIstegi { AdisyonId = adisyonId, KasaId = kasaId, PersonelId = personelId }, ct);
            return (kapanis.FisNo, null);
        }
        catch (Exception e) when (e is MasaIslemException or SatisIslemException)
        {
            // Errors from either service become a warning instead of an exception, so the caller
            // still marks the order as delivered.
            return (null, "Hesap otomatik kapatılamadı: " + e.Message + " Paket ekranından kapatın.");
        }
    }

    /// <summary>Buluttan gelen aşama değişikliğini yerel kayda işler. Başka kasada kabul
    /// edilen sipariş işaretlenir; yerelde adisyonu olan kayda aşama yazılmaz. Yerelde
    /// kayıt yoksa <c>false</c> döner.</summary>
    public async Task<bool> BuluttanAsamaAsync(Guid bulutId, PlatformSiparisAsamasi asama, string? kabulEdenKasa, bool baskaKasa, string? sebep, CancellationToken ct = default)
    {
        var p = await _db.PlatformSiparisleri.FirstOrDefaultAsync(x => x.BulutId == bulutId, ct);
        // Returning false tells the caller that this order has no local row.
        if (p == null) return false; // yerelde kayıt yok
        var simdi = p.Durum;
        // The other-register flag is set only while there is no local adisyon. It is never cleared
        // here.
        if (baskaKasa && p.AdisyonId == null) p.BaskaKasada = true;
        // The first accepting register's name is kept; later names are ignored.
        if (kabulEdenKasa != null && p.KabulEdenKasa == null) p.KabulEdenKasa = Kisalt(kabulEdenKasa, 100);
        // The cloud stage is applied only when there is no local adisyon, the stage actually
        // differs, and the current state is Yeni or not final according to
        // PlatformAsamalari.SonMu. The stage is converted to the state enum by its underlying
        // number.
        if (p.AdisyonId == null && simdi != (PlatformSiparisDurumu)asama && (simdi == PlatformSiparisDurumu.Yeni || !PlatformAsamalari.SonMu((PlatformSiparisAsamasi)simdi)))
        {
            p.Durum = (PlatformSiparisDurumu)asama; p.DurumZamani = Simdi;
            // A reason is stored only for reject or cancel stages, and only when one is supplied.
            if (asama is PlatformSiparisAsamasi.Reddedildi or PlatformSiparisAsamasi.Iptal && sebep != null) p.RedSebebi = Kisalt(sebep, 200);
        }
        // The save runs even when only the flags changed, or when nothing changed.
        await _db.SaveChangesAsync(ct);
        return true;
    }

    /// <summary>Bildirimi bekleyen siparişleri (en eski 50) tekrar gönderir; adaptörü
    /// bulunmayan platform atlanır. Dönüş: bu turda başarıyla bildirilen sipariş sayısı.</summary>
    public async Task<int> BekleyenBildirimleriGonderAsync(Func<string, IPlatformSiparisKaynagi?> kaynakBul, CancellationToken ct = default)
    {
        var acilan = 0;
        // At most 50 pending rows are taken per call, oldest state time first. The rest are picked
        // up on later calls.
        var bekleyenler = await _db.PlatformSiparisleri
            .Where(p => p.BildirilecekDurum != null)
            .OrderBy(p => p.DurumZamani)
            .Take(50)
            .ToListAsync(ct);
        foreach (var p in bekleyenler)
        {
            // A platform with no adapter is skipped, and its row stays pending.
            if (kaynakBul(p.Platform) is not { } kaynak) continue;
            // The stored RedSebebi is passed as the reason whatever the stage is. Each BildirAsync
            // call saves its own result. For example, with three pending rows where one has no
            // adapter and one fails again, the method returns 1.
            var hata = await BildirAsync(p, kaynak, (PlatformSiparisAsamasi)p.BildirilecekDurum!.Value, p.RedSebebi, ct);
            if (hata == null) acilan++;
        }
        return acilan;
    }

    // ----- Mutabakat (gün kapanışı) --------------------------------------

    /// <summary>Tarih aralığındaki (bu kasaya ait) platform siparişlerinin platform bazında
    /// dökümü: gelen/kabul/teslim/red-iptal sayıları, platform ve kasa tutarları, ödeme
    /// türü kırılımı ve komisyon.</summary>
    public async Task<IReadOnlyList<PlatformMutabakatSatiri>> MutabakatAsync(DateTime basUtc, DateTime bitUtc, CancellationToken ct = default)
    {
        // Orders are selected by arrival time in [basUtc, bitUtc). Orders flagged as belonging to
        // another register are left out.
        var siparisler = await _db.PlatformSiparisleri.AsNoTracking()
            .Where(p => p.GelisZamani >= basUtc && p.GelisZamani < bitUtc && !p.BaskaKasada)
            .ToListAsync(ct);
        var adisyonIdleri = siparisler.Where(p => p.AdisyonId.HasValue).Select(p => p.AdisyonId!.Value).ToList();
        // One query loads adisyon totals for every linked adisyon, keyed by Id.
        var adisyonlar = await _db.Adisyonlar.AsNoTracking()
            .Where(a => adisyonIdleri.Contains(a.Id))
            .ToDictionaryAsync(a => a.Id, a => a.Toplam, ct);
        // Rows are grouped per platform and sorted by display name, ignoring case under Turkish
        // rules.
        return siparisler.GroupBy(p => p.Platform)
            .OrderBy(g => PlatformKatalogu.Ad(g.Key), StringComparer.Create(Tr, true))
            .Select(g =>
            {
                // Any state other than Yeni, Red or Iptal counts as accepted, so delivered and
                // in-transit orders are included.
                var kabul = g.Where(p => p.Durum is not (PlatformSiparisDurumu.Yeni or PlatformSiparisDurumu.Red or PlatformSiparisDurumu.Iptal)).ToList();
                // The platform total adds up the order totals, while the register total adds up
                // the linked adisyon totals, using 0 when there is no adisyon. For example,
                // accepted orders of 12000 (online) and 8000 (cash) give a platform total of
                // 20000, Online 12000 and KapidaNakit 8000. A null commission counts as 0.
                return new PlatformMutabakatSatiri(g.Key, g.Count(), kabul.Count,
                    g.Count(p => p.Durum == PlatformSiparisDurumu.TeslimEdildi),
                    g.Count(p => p.Durum is PlatformSiparisDurumu.Red or PlatformSiparisDurumu.Iptal),
                    kabul.Sum(p => p.Toplam),
                    kabul.Sum(p => p.AdisyonId is { } aid ? adisyonlar.GetValueOrDefault(aid) : 0L),
                    kabul.Where(p => p.OdemeTuru == PlatformOdemeTuru.Online).Sum(p => p.Toplam),
                    kabul.Where(p => p.OdemeTuru == PlatformOdemeTuru.KapidaNakit).Sum(p => p.Toplam),
                    kabul.Where(p => p.OdemeTuru == PlatformOdemeTuru.KapidaKart).Sum(p => p.Toplam),
                    kabul.Sum(p => p.Komisyon ?? 0L));
            }).ToList();
    }

    /// <summary>Mutabakat dökümünün yazdırılabilir satırları.</summary>
    public static IReadOnlyList<string> MutabakatSatirlari(
        IReadOnlyList<PlatformMutabakatSatiri> satirlar, DateTime yerelGun)
    {
        // Converts kuruş to lira with Turkish formatting. For example, 123456 becomes "1.234,56".
        static string P(long kurus) => (kurus / 100m).ToString("N2", Tr);

        var sonuc = new List<string> { "PLATFORM MUTABAKATI", $"Tarih: {yerelGun:dd.MM.yyyy}", new string('-', 42) };
        foreach (var s in satirlar)
        {
            sonuc.Add(s.Ad);
            sonuc.Add($"  Gelen {s.Gelen} · Kabul {s.Kabul} · Teslim {s.Teslim} · Red/İptal {s.RedIptal}");
            // The amounts are right-aligned in 12 characters so the columns line up on a
            // 42-character printout.
            sonuc.Add($"  Platform tutarı : {P(s.PlatformToplami),12}");
            sonuc.Add($"  Kasa tutarı     : {P(s.KasaToplami),12}");
            sonuc.Add($"  Online / Nakit / Kart: {P(s.Online)} / {P(s.KapidaNakit)} / {P(s.KapidaKart)}");
            // The commission and net line is printed only when the commission is positive.
            if (s.Komisyon > 0)
                sonuc.Add($"  Komisyon        : {P(s.Komisyon),12}  Net: {P(s.Net)}");
        }
        sonuc.Add(new string('-', 42));
        // The grand total counts only accepted orders and adds up their platform totals across all
        // platforms.
        sonuc.Add($"TOPLAM: {satirlar.Sum(s => s.Kabul)} sipariş · {P(satirlar.Sum(s => s.PlatformToplami))} ₺");
        return sonuc;
    }

    /// <summary>Tamamlanan satışların kanal kırılımı; Paket satışları ayrıca platform
    /// bazında ve platformsuz (telefon / kendi kuryesi) olarak dökülür.</summary>
    public async Task<IReadOnlyList<KanalRaporSatiri>> KanalRaporuAsync(DateTime basUtc, DateTime bitUtc, CancellationToken ct = default)
    {
        // Only completed sales of type Satis dated in [basUtc, bitUtc) are counted.
        var satislar = await _db.Satislar.AsNoTracking()
            .Where(s => s.Durum == SatisDurumu.Tamamlandi && s.Tur == SatisTuru.Satis && s.Tarih >= basUtc && s.Tarih < bitUtc)
            .Select(s => new { s.Id, s.Kanal, s.GenelToplam })
            .ToListAsync(ct);
        // Channel lines are ordered by enum value, and the platform breakdown lines are appended
        // after them.
        var sonuc = satislar.GroupBy(s => s.Kanal).OrderBy(g => g.Key)
            .Select(g => new KanalRaporSatiri(KanalAdi(g.Key), g.Count(), g.Sum(s => s.GenelToplam)))
            .ToList();
        var paketSatislari = satislar.Where(s => s.Kanal == SatisKanali.Paket).ToDictionary(s => s.Id, s => s.GenelToplam);
        if (paketSatislari.Count > 0)
        {
            var eslesmeler = await _db.PlatformSiparisleri.AsNoTracking().Where(p => p.AdisyonId != null)
                .Join(_db.Adisyonlar.AsNoTracking().Where(a => a.SatisId != null),
                    p => p.AdisyonId!.Value, a => a.Id,
                    (p, a) => new { p.Platform, SatisId = a.SatisId!.Value })
                .ToListAsync(ct);
            var platformlu = eslesmeler.Where(e => paketSatislari.ContainsKey(e.SatisId)).ToList();
            foreach (var g in platformlu.GroupBy(e => e.Platform).OrderBy(g => g.Key))
                sonuc.Add(new KanalRaporSatiri("  Paket · " + PlatformKatalogu.Ad(g.Key), g.Count(), g.Sum(e => paketSatislari[e.SatisId])));
            // Paket sales with no linked platform order are grouped together as phone or
            // own-courier sales.
            var platformsuz = paketSatislari.Where(x => platformlu.All(e => e.SatisId != x.Key)).ToList();
            if (platformsuz.Count > 0)
                sonuc.Add(new KanalRaporSatiri("  Paket · Telefon / kendi kuryesi", platformsuz.Count, platformsuz.Sum(x => x.Value)));
        }
        return sonuc;
    }

    /// <summary>
    /// Any channel not listed falls back to its enum name.
    /// </summary>
    public static string KanalAdi(SatisKanali k) => k switch
    {
        SatisKanali.Tezgah => "Tezgâh (hızlı satış)",
        SatisKanali.Masa => "Masa",
        SatisKanali.GelAl => "Gel-Al",
        SatisKanali.Paket => "Paket",
        _ => k.ToString()
    };

    /// <summary>
    /// The title is the platform's display name, then "#", then the short code, or the external
    /// number when there is no short code. For example, with no short code and external number
    /// "A1", the title ends in "#A1".
    /// </summary>
    public static string Baslik(PlatformSiparisi p) =>
        PlatformKatalogu.Ad(p.Platform) + " #" + (p.KisaKod ?? p.DisSiparisNo);

    /// <summary>Aşamayı kaynağa bildirir: kabul ve red karar olarak, diğer aşamalar durum olarak
    /// gider. Başarıda bekleyen bildirim temizlenir; hata olursa aşama <c>BildirilecekDurum</c>'da
    /// yeniden gönderilmek üzere kalır ve hata metni döner. Yerel kayıt geri alınmaz.</summary>
    private async Task<string?> BildirAsync(PlatformSiparisi p, IPlatformSiparisKaynagi kaynak,
        PlatformSiparisAsamasi asama, string? sebep, CancellationToken ct)
    {
        string? hata = null;
        try
        {
            // Accept and reject go through the decision call with a yes/no flag. Every other stage
            // goes through the status call.
            if (asama is PlatformSiparisAsamasi.Onaylandi or PlatformSiparisAsamasi.Reddedildi)
                await kaynak.KararBildirAsync(p.DisSiparisNo, asama == PlatformSiparisAsamasi.Onaylandi, sebep, ct);
            else
                await kaynak.DurumBildirAsync(p.DisSiparisNo, asama, sebep, ct);
        }
        catch (Exception e) when (e is not OperationCanceledException)
        {
            hata = Kisalt(e.Message, 300);
        }
        // On success the pending stage is cleared. On failure the stage is stored under the state
        // enum's matching number, so BekleyenBildirimleriGonderAsync can retry it.
        p.BildirilecekDurum = hata is null ? null : (PlatformSiparisDurumu)asama;
        p.BildirimHatasi = hata;
        // This saves the notification outcome on its own, after the caller's main save has already
        // been committed.
        await _db.SaveChangesAsync(ct);
        return hata;
    }

    /// <summary>
    /// Adds an audit record without saving it; the caller's next save persists it. YeniDeger is the
    /// row's Durum at the time of the call, so the state must be set before this is called.
    /// </summary>
    private void Denetim(PlatformSiparisi p, Guid? personelId, Guid? kasaId, string aciklama)
    {
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.PlatformSiparisi,
            PersonelId = personelId,
            KasaId = kasaId,
            VarlikTuru = "PlatformSiparisi",
            VarlikId = p.Id,
            YeniDeger = p.Durum.ToString(),
            Aciklama = Kisalt(aciklama, 500)
        });
    }

    /// <summary>
    /// A null input stays null, and a longer string is cut to its first n characters. For example,
    /// ("abcdef", 4) gives "abcd".
    /// </summary>
    private static string? Kisalt(string? s, int n) =>
        s == null ? null : s.Length > n ? s.Substring(0, n) : s;
}
