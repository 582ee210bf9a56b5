/*
 * Turns product recipes into stock deductions and unit costs, and reads, replaces and reports them
 * through PosDbContext. The static rules at the top work on quantities held in thousandths:
 * MalzemeMiktari and ReceteMaliyeti divide by 1000 and round half away from zero, and the async
 * methods feed database rows into them. RecetelerAsync builds the recipe map that
 * BirimMaliyetleriAsync prices. GetirAsync combines per-line costs with that total. KaydetAsync
 * validates a request, replaces the recipe rows inside a transaction, writes an audit record and
 * returns what GetirAsync reads back. MaliyetRaporuAsync repeats the costing for all active
 * products in memory.
 */
using VelnoZo.Data;
using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data.Varliklar;
using System.Globalization;

namespace VelnoZo.Servisler.Stok;

/// <summary>Reçete okuma/yazma ve ürün maliyet hesabı.</summary>
public sealed class ReceteServisi
{
    /// <summary>
    /// Upper bound on ingredient lines; KaydetAsync rejects a request with more than this many
    /// before touching the database.
    /// </summary>
    public const int AzamiKalem = 50;

    private readonly PosDbContext _db;
    /// <summary>
    /// A null context fails here at construction rather than on the first query.
    /// </summary>
    public ReceteServisi(PosDbContext db) { _db = db ?? throw new ArgumentNullException(nameof(db)); }

    // ---- saf kurallar ----

    /// <summary>Bir reçete kaleminden havuza düşecek miktar:
    /// satılan miktar × reçete miktarı / 1000, yarı yukarı yuvarlanır.</summary>
    public static long MalzemeMiktari(long satilanMiktar, long receteMiktari)
        => (long)Math.Round(
            satilanMiktar * (decimal)receteMiktari / 1000m,
            MidpointRounding.AwayFromZero);

    /// <summary>Satış satırlarından stok düşümü listesini üretir.
    /// Reçetesiz ürün kendisinden düşer; reçeteli üründe kalemler reçeteden düşer, otomatik modda
    /// ürünün kendisinden de düşülür. Sıfıra yuvarlanan malzeme düşümü atlanır.</summary>
    public static IReadOnlyList<StokDusumu> StokDusumleriniHesapla(
        IEnumerable<(Guid UrunId, long Miktar)> satirlar,
        IReadOnlyDictionary<Guid, UrunRecetesiTanimi> receteler)
    {
        // Entries are appended in input order and never merged, so the same product sold on two
        // lines yields two separate deductions.
        var dusumler = new List<StokDusumu>();
        foreach (var (urunId, miktar) in satirlar)
        {
            // A product missing from the map and a product whose recipe reports Var as false are
            // handled alike.
            if (!receteler.TryGetValue(urunId, out var recete) || !recete.Var)
            {
                // Serbest ürün: kendisinden düşer.
                dusumler.Add(new StokDusumu(urunId, miktar, null));
                continue;
            }
            // In this mode the product's own stock is reduced as well as its ingredients'; in any
            // other mode a recipe product deducts only its ingredients.
            if (recete.Mod == ReceteStokModu.UrunVeMalzemeler)
                dusumler.Add(new StokDusumu(urunId, miktar, null));
            foreach (var kalem in recete.Kalemler)
            {
                // Example: selling 3 with a recipe amount of 250 gives 3 × 250 / 1000 = 0.75,
                // which rounds to 1; selling 1 with 400 gives 0.4, which rounds to 0 and is
                // skipped below.
                var malzemeMiktari = MalzemeMiktari(miktar, kalem.Miktar);
                if (malzemeMiktari == 0) continue;
                // The third argument records which sold product caused the deduction; it is null
                // for direct deductions.
                dusumler.Add(new StokDusumu(kalem.MalzemeUrunId, malzemeMiktari, urunId));
            }
        }
        return dusumler;
    }

    /// <summary>Reçete tutarı = Σ(miktar/1000 × malzeme birim maliyeti). Kuruş, yarı yukarı.</summary>
    public static long ReceteMaliyeti(IEnumerable<(long Miktar, long BirimMaliyet)> kalemler)
        => (long)Math.Round(
            kalemler.Sum(k => (decimal)k.Miktar * k.BirimMaliyet) / 1000m,
            MidpointRounding.AwayFromZero);

    // ---- maliyet hesabı ----

    /// <summary>Verilen ürünlerin reçeteleri (kalemler sıra numarasına göre); reçetesi olmayan ürün
    /// sözlükte yer almaz.</summary>
    public async Task<IReadOnlyDictionary<Guid, UrunRecetesiTanimi>> RecetelerAsync(
        IReadOnlyCollection<Guid> urunIdleri, CancellationToken ct = default)
    {
        // An empty id list returns at once without running a query.
        if (urunIdleri.Count == 0) return new Dictionary<Guid, UrunRecetesiTanimi>();

        // Ordering by SiraNo before grouping keeps each recipe's lines in saved order, because
        // GroupBy preserves element order within a group.
        var satirlar = await _db.UrunReceteleri.AsNoTracking()
            .Where(r => urunIdleri.Contains(r.UrunId))
            .OrderBy(r => r.SiraNo)
            .Select(r => new { r.UrunId, r.MalzemeUrunId, r.Miktar, Mod = r.Urun.ReceteStokModu })
            .ToListAsync(ct);

        // The mode is read from the first row only; every row of a group joins the same product,
        // so they all carry the same mode.
        return satirlar.GroupBy(r => r.UrunId)
            .ToDictionary(g => g.Key, g => new UrunRecetesiTanimi(g.First().Mod,
                g.Select(x => new ReceteKalemi(x.MalzemeUrunId, x.Miktar)).ToList()));
    }

    /// <summary>Verilen ürünlerin birim maliyeti: reçeteli olanlar için reçete tutarı (otomatik modda
    /// ürünün kendi maliyeti eklenir), değilse ürünün kendi ortalama maliyeti. <paramref name="receteler"/>
    /// verilirse reçeteler DB'den okunmaz. Maliyeti olmayan/tanımsız malzeme 0 sayılır.</summary>
    public async Task<IReadOnlyDictionary<Guid, long>> BirimMaliyetleriAsync(
        IReadOnlyCollection<Guid> urunIdleri,
        IReadOnlyDictionary<Guid, UrunRecetesiTanimi>? receteler = null,
        CancellationToken ct = default)
    {
        // A caller that already holds the recipe map can pass it in and skip the recipe query.
        if (receteler is null)
            receteler = await RecetelerAsync(urunIdleri, ct);

        // Own costs are fetched for the requested products and for every ingredient in the map in
        // a single query, with duplicates removed.
        var tumIdler = urunIdleri
            .Concat(receteler.Values.SelectMany(r => r.Kalemler.Select(k => k.MalzemeUrunId)))
            .Distinct().ToList();
        // IgnoreQueryFilters lets products that the context's query filters would hide still
        // supply a cost.
        var kendi = await _db.Urunler.IgnoreQueryFilters().AsNoTracking()
            .Where(u => tumIdler.Contains(u.Id))
            .Select(u => new { u.Id, u.OrtalamaMaliyet, u.AlisFiyati })
            .ToDictionaryAsync(u => u.Id, u => Maliyet.BirimMaliyet(u.OrtalamaMaliyet, u.AlisFiyati), ct);

        var sonuc = new Dictionary<Guid, long>();
        foreach (var urunId in urunIdleri)
        {
            // A product absent from the query result costs 0.
            var kendiMaliyeti = kendi.GetValueOrDefault(urunId);
            if (receteler.TryGetValue(urunId, out var recete) && recete.Var)
            {
                // Ingredient costs come from each ingredient's own cost only; an ingredient that
                // has its own recipe is not expanded further.
                var receteMaliyeti = ReceteMaliyeti(recete.Kalemler
                    .Select(k => (k.Miktar, kendi.GetValueOrDefault(k.MalzemeUrunId))));
                // Example: ingredients totalling 1200 plus an own cost of 300 give 1500 in
                // UrunVeMalzemeler mode, and 1200 in any other mode.
                sonuc[urunId] = recete.Mod == ReceteStokModu.UrunVeMalzemeler
                    ? receteMaliyeti + kendiMaliyeti
                    : receteMaliyeti;
            }
            else sonuc[urunId] = kendiMaliyeti;
        }
        return sonuc;
    }

    // ---- okuma / yazma ----

    public async Task<ReceteDetayi?> GetirAsync(Guid urunId, CancellationToken ct = default)
    {
        // Unlike BirimMaliyetleriAsync, this lookup keeps the context's query filters, so a
        // filtered-out product returns null.
        var urun = await _db.Urunler.AsNoTracking()
            .Where(u => u.Id == urunId)
            .Select(u => new { u.Id, u.SatisFiyati, u.ReceteStokModu })
            .FirstOrDefaultAsync(ct);
        if (urun is null) return null;

        var ham = await _db.UrunReceteleri.AsNoTracking()
            .Where(r => r.UrunId == urunId)
            .OrderBy(r => r.SiraNo)
            .Select(r => new { r.MalzemeUrunId, Ad = r.MalzemeUrun.Ad, Birim = r.MalzemeUrun.Birim.KisaAd,
                OndalikliMi = r.MalzemeUrun.Birim.OndalikliMi, r.Miktar,
                r.MalzemeUrun.OrtalamaMaliyet, r.MalzemeUrun.AlisFiyati })
            .ToListAsync(ct);

        // Each line's cost is rounded on its own, while the total from BirimMaliyetleriAsync
        // rounds once over the sum (and may add the product's own cost), so line costs need not
        // add up to the total.
        var kalemler = ham.Select(s =>
        {
            var birim = Maliyet.BirimMaliyet(s.OrtalamaMaliyet, s.AlisFiyati);
            return new ReceteSatirDetayi(s.MalzemeUrunId, s.Ad, s.Birim, s.OndalikliMi,
                s.Miktar, birim, ReceteMaliyeti(new[] { (s.Miktar, birim) }));
        }).ToList();

        var maliyetler = await BirimMaliyetleriAsync(new[] { urunId }, ct: ct);
        return new ReceteDetayi(urunId, urun.ReceteStokModu, kalemler, urun.SatisFiyati,
            maliyetler.GetValueOrDefault(urunId));
    }

    /// <summary>Reçeteyi tamamen değiştirir (kalem kümesi kaydedilir; boşsa reçete kaldırılır).
    /// Döngü kuralı: reçetesinde bu ürün bulunan bir malzeme bu ürünün reçetesine eklenemez.</summary>
    public async Task<ReceteDetayi> KaydetAsync(ReceteKaydetIstegi istek, CancellationToken ct = default)
    {
        // The checks below need no database and run first: line count, positive amounts, no
        // self-reference, no repeated ingredient.
        ArgumentNullException.ThrowIfNull(istek);
        if (istek.Kalemler.Count > AzamiKalem)
            throw new ReceteIslemException($"Bir reçetede en fazla {AzamiKalem} malzeme olabilir.", false);
        if (istek.Kalemler.Any(k => k.Miktar <= 0))
            throw new ReceteIslemException("Malzeme miktarı sıfırdan büyük olmalıdır.", false);
        if (istek.Kalemler.Any(k => k.MalzemeUrunId == istek.UrunId))
            throw new ReceteIslemException("Ürün kendi reçetesinde malzeme olamaz.", false);
        if (istek.Kalemler.GroupBy(k => k.MalzemeUrunId).Any(g => g.Count() > 1))
            throw new ReceteIslemException("Aynı malzeme reçetede iki kez yer alamaz.", false);

        // Değiştirme yetkisi ve denetim kaydı için onaylayan personel ortak doğrulamadan gelir.
        var (_, onaylayanId) = await PersonelYetkileri.DogrulaAsync(_db, istek.PersonelId,
            istek.OnaylayanPersonelId, Yetki.UrunYonetimi, "Reçete değiştirme yetkiniz yok. Yönetici onayı gerekli.",
            (yetki, m) => new ReceteIslemException(m, yetki), ct);

        // The product is loaded with tracking because its mode is changed and saved further down.
        var urun = await _db.Urunler.FirstOrDefaultAsync(u => u.Id == istek.UrunId, ct)
            ?? throw new ReceteIslemException("Ürün bulunamadı.", false);

        var malzemeIdleri = istek.Kalemler.Select(k => k.MalzemeUrunId).ToList();
        // Malzeme adedi ve ondalık kuralı: miktarlar binde birdir; stok birimi ondalıksız olan ürün
        // (adet, porsiyon) reçetede de tam sayı tutulur — "100 = 0,1 adet"i öyle engelleriz.
        var malzemeler = await _db.Urunler.AsNoTracking()
            .Where(u => malzemeIdleri.Contains(u.Id))
            .Select(u => new { u.Id, u.Ad, u.Birim.OndalikliMi })
            .ToDictionaryAsync(u => u.Id, u => new { u.Ad, u.OndalikliMi }, ct);
        // Repeats were rejected earlier, so a shorter dictionary means that some id matched no
        // visible product.
        if (malzemeler.Count != malzemeIdleri.Count)
            throw new ReceteIslemException("Reçetedeki bir malzeme bulunamadı.", false);
        // Example: for an ingredient whose unit has no decimals, 2000 passes and 1500 is rejected.
        foreach (var k in istek.Kalemler)
            if (!malzemeler[k.MalzemeUrunId].OndalikliMi && k.Miktar % 1000 != 0)
                throw new ReceteIslemException(
                    $"'{malzemeler[k.MalzemeUrunId].Ad}' adetle tutulur; miktar tam sayı olmalıdır.", false);
        // Looks one level deep: it rejects any chosen ingredient whose own recipe lists this
        // product.
        var dongu = await _db.UrunReceteleri.AsNoTracking()
            .AnyAsync(r => malzemeIdleri.Contains(r.UrunId) && r.MalzemeUrunId == istek.UrunId, ct);
        if (dongu)
            throw new ReceteIslemException(
                "Bu malzemenin reçetesinde bu ürün var; döngüsel reçete kaydedilemez.", false);

        // Silme, ekleme ve denetim kaydı tek transaction içinde; açık bir transaction varsa ona katılır.
        var tx = _db.Database.CurrentTransaction is null
            ? await _db.Database.BeginTransactionAsync(ct)
            : null;
        // If this method opened the transaction, disposing it without a commit rolls back
        // everything in it when an exception escapes; a joined transaction is left to its owner.
        try
        {
            var eskiKalemler = await _db.UrunReceteleri.Where(r => r.UrunId == istek.UrunId)
                .ToListAsync(ct);
            // The old recipe is formatted with the product's current mode before that mode is
            // overwritten, so the audit record shows the previous state.
            var eski = StokDusumleriniBicimle(eskiKalemler.Select(r => (r.MalzemeUrunId, r.Miktar)), urun.ReceteStokModu);
            _db.UrunReceteleri.RemoveRange(eskiKalemler);
            // The deletes are written before any new rows are added, and all of it stays inside
            // the same transaction.
            await _db.SaveChangesAsync(ct);

            // SiraNo starts at 1 and follows the request order, which RecetelerAsync and
            // GetirAsync later sort by.
            int sira = 0;
            foreach (var k in istek.Kalemler)
                _db.UrunReceteleri.Add(new UrunRecetesi
                {
                    UrunId = istek.UrunId,
                    MalzemeUrunId = k.MalzemeUrunId,
                    Miktar = k.Miktar,
                    SiraNo = ++sira,
                });
            // With an empty list the recipe rows are removed, but the requested mode is still
            // stored on the product.
            urun.ReceteStokModu = istek.Mod;
            _db.Entry(urun).State = EntityState.Modified;

            _db.DenetimKayitlari.Add(new DenetimKaydi
            {
                Islem = DenetimIslemi.ReceteDegisikligi,
                PersonelId = istek.PersonelId,
                OnaylayanPersonelId = onaylayanId,
                VarlikTuru = nameof(Urun),
                VarlikId = urun.Id,
                EskiDeger = eski,
                YeniDeger = StokDusumleriniBicimle(istek.Kalemler.Select(k => (k.MalzemeUrunId, k.Miktar)), istek.Mod),
                Aciklama = istek.Kalemler.Count == 0 ? $"{urun.Ad}: reçete kaldırıldı"
                                      : $"{urun.Ad}: {istek.Kalemler.Count} malzemeli reçete",
            });
            await _db.SaveChangesAsync(ct);
            if (tx is not null) await tx.CommitAsync(ct);
            // The result is read back through GetirAsync; the product was found earlier in this
            // call, hence the null-forgiving operator.
            return (await GetirAsync(istek.UrunId, ct))!;
        }
        finally { if (tx is not null) await tx.DisposeAsync(); }
    }

    internal static string StokDusumleriniBicimle(IEnumerable<(Guid MalzemeUrunId, long Miktar)> k, ReceteStokModu mod)
    {
        // An empty list returns a dash alone, with no mode prefix.
        var liste = k.ToList();
        // Otherwise the result looks like "UrunVeMalzemeler: id=250; id=1000", with each id in
        // 32-digit N format and amounts written in invariant culture.
        if (liste.Count == 0) return "—";
        // Mod da denetim izine yazılır.
        return $"{mod}: " + string.Join("; ", liste.Select(x => $"{x.MalzemeUrunId:N}={x.Miktar.ToString(CultureInfo.InvariantCulture)}"));
    }

    // ---- raporlar ----

    /// <summary>Aktif ürünlerin maliyet ve marj tablosu — reçeteli ürünün maliyeti malzemelerden,
    /// diğerlerininki ortalama maliyetten ya da alış fiyatından gelir.
    /// <paramref name="yalnizReceteliler"/> yalnız reçetesi olanları döndürür.</summary>
    public async Task<IReadOnlyList<MaliyetRaporSatiri>> MaliyetRaporuAsync(
        bool yalnizReceteliler = false, CancellationToken ct = default)
    {
        // Only active products are reported, but recipe rows are loaded for all products and
        // matched in memory.
        var urunler = await _db.Urunler.AsNoTracking().Where(u => u.Aktif)
            .Select(u => new { u.Id, u.Ad, Kategori = u.Kategori != null ? u.Kategori.Ad : null,
                u.SatisFiyati, u.OrtalamaMaliyet, u.AlisFiyati, u.ReceteStokModu })
            .ToListAsync(ct);

        var recRows = await _db.UrunReceteleri.AsNoTracking()
            .Select(r => new { r.UrunId, r.MalzemeUrunId, r.Miktar,
                Ad = r.MalzemeUrun.Ad, KOrt = r.MalzemeUrun.OrtalamaMaliyet, KAlis = r.MalzemeUrun.AlisFiyati })
            .ToListAsync(ct);

        var receteMap = recRows.GroupBy(r => r.UrunId)
            .ToDictionary(g => g.Key, g => g.ToList());

        var satirlar = new List<MaliyetRaporSatiri>();
        foreach (var u in urunler)
        {
            var kendi = Maliyet.BirimMaliyet(u.OrtalamaMaliyet, u.AlisFiyati);
            // A product counts as recipe-based whenever it has rows, without checking Var.
            if (receteMap.TryGetValue(u.Id, out var recete))
            {
                var maliyet = ReceteMaliyeti(recete.Select(r =>
                    (r.Miktar, Maliyet.BirimMaliyet(r.KOrt, r.KAlis))));
                // Names the ingredients whose unit cost works out to 0, so the row shows which
                // inputs leave the cost understated.
                var eksik = recete.Where(r => Maliyet.BirimMaliyet(r.KOrt, r.KAlis) == 0)
                    .Select(r => r.Ad).ToList();
                satirlar.Add(new MaliyetRaporSatiri(u.Id, u.Ad, u.Kategori, u.SatisFiyati,
                    u.ReceteStokModu == ReceteStokModu.UrunVeMalzemeler ? maliyet + kendi : maliyet,
                    MaliyetKaynagi.Recete, recete.Count, eksik));
            }
            else if (!yalnizReceteliler)
            {
                // Ordering decides the source: a positive average cost wins over a positive
                // purchase price, and if neither is positive the source is Yok.
                var kaynak = u.OrtalamaMaliyet > 0 ? MaliyetKaynagi.Elle
                    : u.AlisFiyati > 0 ? MaliyetKaynagi.Fatura
                    : MaliyetKaynagi.Yok;
                satirlar.Add(new MaliyetRaporSatiri(u.Id, u.Ad, u.Kategori, u.SatisFiyati, kendi,
                    kaynak, 0, Array.Empty<string>()));
            }
        }

        // Recipe-based rows come first because true sorts above false when ordering descending;
        // then the lowest MarjYuzde comes first; ties are broken by name, compared
        // case-insensitively under Turkish culture.
        return satirlar
            .OrderByDescending(s => s.Kaynak == MaliyetKaynagi.Recete)
            .ThenBy(s => s.MarjYuzde)
            .ThenBy(s => s.UrunAdi, StringComparer.Create(CultureInfo.GetCultureInfo("tr-TR"), true))
            .ToList();
    }
}
