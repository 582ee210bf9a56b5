/*
 * Reads Excel or CSV product sheets into import entries, previews them against existing products,
 * and then applies that preview to the database. OnizleAsync matches the entries to stored
 * products by barcode or SKU, and gathers unit names and active VAT rates. It then leaves the
 * per-row decision to UrunAktarimKurallari.Onizle. UygulaAsync sends rows marked Yeni in one batch
 * to UrunAktarimServisi and updates rows marked Guncellenecek one at a time through the price and
 * stock services plus a direct category and critical-stock edit. It ends by saving one summary
 * audit record.
 */
using System.IO;
using ClosedXML.Excel;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Data.Ortak;
using VelnoZo.Ortak.Aktarim;
using VelnoZo.Servisler.Stok;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Excel / CSV akıllı ürün içe aktarımı.
/// Önden yalnız parse + önizleme yapılır; veriye dokunmak için ayrıca uygulama gerekir.
/// </summary>
public sealed class AkilliUrunAktarimi
{
    /// <summary>
    /// Shared with every service this class creates, so clearing its change tracker also resets
    /// what those services see.
    /// </summary>
    private readonly PosDbContext _db;
    private readonly TimeProvider? _zaman;

    public AkilliUrunAktarimi(PosDbContext db, TimeProvider? zaman = null)
    {
        _db = db;
        _zaman = zaman;
    }

    private static readonly System.Globalization.CultureInfo Tr =
        System.Globalization.CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>Desteklenen başlıklar. Excel şablonu da bu listeyi kullanır.</summary>
    public static string[] Basliklar => UrunAktarimKurallari.Basliklar;

    /// <summary>Excel veya CSV akışını ürün sütun adlarıyla birlikte okur.</summary>
    public static (IReadOnlyList<AktarimGirdisi> Girdiler, IReadOnlyList<string> Hatalar) Oku(
        Stream akis,
        bool csv) =>
        UrunAktarimKurallari.Tablodan(csv ? UrunAktarimKurallari.CsvTablo(akis) : ExcelTablo(akis));

    /// <summary>
    /// Excel'i hücrelerin biçimlenmiş metni olarak okur: satır hücrede ne
    /// görünüyorsa o gelir.
    /// </summary>
    public static List<IReadOnlyList<string>> ExcelTablo(Stream akis)
    {
        using var wb = new XLWorkbook(akis);
        // Only the first worksheet is read, and any other sheets are ignored.
        var sayfa = wb.Worksheets.First();
        // Every row is padded to the last used column, so short rows keep their column positions.
        // If the last used column is E, a row with only A filled gives five strings, four of them
        // empty. An empty sheet gives 0 and so empty rows.
        var son = sayfa.LastColumnUsed()?.ColumnNumber() ?? 0;
        return sayfa.RowsUsed(XLCellsUsedOptions.AllContents)
            .Select(r => (IReadOnlyList<string>)Enumerable.Range(1, son)
                .Select(c => r.Cell(c).GetFormattedString()).ToList())
            .ToList();
    }

    /// <summary>
    /// Builds a template with bold headers in row 1 and a sample row in row 2, and returns it as
    /// xlsx bytes.
    /// </summary>
    public static byte[] ExcelSablonu()
    {
        using var wb = new XLWorkbook();
        var ws = wb.Worksheets.Add("Ürünler");
        for (var i = 0; i < Basliklar.Length; i++)
        {
            ws.Cell(1, i + 1).Value = Basliklar[i];
        }
        ws.Row(1).Style.Font.Bold = true;
        var ornek = UrunAktarimKurallari.OrnekSatir;
        for (var i = 0; i < ornek.Length; i++)
        {
            // FromObject chooses the cell type from each sample value's runtime type.
            ws.Cell(2, i + 1).Value = XLCellValue.FromObject(ornek[i]);
        }
        // The "@" text format keeps values typed into column 1 as text instead of letting Excel
        // turn them into numbers.
        ws.Column(1).Style.NumberFormat.Format = "@";
        ws.Columns().AdjustToContents();
        using var ms = new MemoryStream();
        wb.SaveAs(ms);
        return ms.ToArray();
    }

    /// <summary>CSV şablonu.</summary>
    public static byte[] CsvSablonu() => UrunAktarimKurallari.CsvSablonu();

    /// <param name="girdiler">Okunmuş satırlar.</param>
    public async Task<AktarimOnizlemesi> OnizleAsync(
        IReadOnlyList<AktarimGirdisi> girdiler,
        IReadOnlyList<string>? dosyaHatalari = null,
        CancellationToken ct = default)
    {
        // Distinct keys mean each barcode and SKU is sent to the database query only once.
        var barkodlar = girdiler.Where(g => g.Barkod is not null)
            .Select(g => g.Barkod!).Distinct().ToList();
        var skular = girdiler.Where(g => g.Sku is not null)
            .Select(g => g.Sku!).Distinct().ToList();
        var urunBarkodlari = await _db.UrunBarkodlari.AsNoTracking()
            .Where(b => barkodlar.Contains(b.Barkod))
            .ToDictionaryAsync(b => b.Barkod, b => b.UrunId, ct);
        var skuUrunleri = await _db.Urunler.AsNoTracking()
            .Where(u => u.Sku != null && skular.Contains(u.Sku))
            .Select(u => new { u.Sku, u.Id })
            .ToListAsync(ct);
        // Several products may share a SKU, so grouping keeps one id per SKU (the first one
        // returned) and the dictionary build cannot fail on duplicates.
        var esleme = skuUrunleri.GroupBy(x => x.Sku!).ToDictionary(g => g.Key, g => g.First().Id);
        var urunIdleri = urunBarkodlari.Values.Concat(esleme.Values).Distinct().ToList();
        var urunler = await _db.Urunler.AsNoTracking().Include(u => u.Kategori)
            .Where(u => urunIdleri.Contains(u.Id))
            .ToDictionaryAsync(u => u.Id, ct);
        // Inverts barcode→id into id→list of file barcodes that hit it. A product found only by
        // SKU gets an empty list.
        var eslesenBarkodlar = urunBarkodlari.GroupBy(x => x.Value)
            .ToDictionary(g => g.Key, g => g.Select(x => x.Key).ToList());
        var mevcutlar = urunler.Values.Select(u => new AktarimUrunu(
            u.Id, u.Ad, eslesenBarkodlar.GetValueOrDefault(u.Id) ?? new List<string>(),
            u.Sku, u.SatisFiyati, u.AlisFiyati, u.MevcutStok, u.KritikStok,
            u.Kategori?.Ad));
        var birimAlanlari = await _db.Birimler.AsNoTracking().ToListAsync(ct);
        var kdvOranlari = await _db.KdvOranlari.AsNoTracking().Where(k => k.Aktif).Select(k => k.Oran)
            .ToListAsync(ct);
        // Unit names and short names are both accepted, with empty ones dropped, and only active
        // VAT rates are offered.
        var baglam = new AktarimBaglami(
            birimAlanlari.SelectMany(x => new[] { x.Ad, x.KisaAd }).Where(x => !string.IsNullOrEmpty(x)).ToList(),
            kdvOranlari,
            true);
        return UrunAktarimKurallari.Onizle(girdiler, mevcutlar, baglam, dosyaHatalari);
    }

    public async Task<AktarimUygulamaSonucu> UygulaAsync(
        AktarimOnizlemesi onizleme,
        Guid personelId,
        Guid? onaylayanId = null,
        CancellationToken ct = default)
    {
        // The default VAT is the highest active rate: active rates 1, 10 and 20 give 20. With no
        // active rate, FirstOrDefaultAsync yields 0.
        int varsayilanKdv = await _db.KdvOranlari.AsNoTracking().Where(k => k.Aktif)
            .OrderByDescending(k => k.Oran).Select(k => k.Oran).FirstOrDefaultAsync(ct);
        var hatalar = new List<string>();
        int eklenen = 0, guncellenen = 0;
        // New rows fill gaps with "Adet", the default VAT and 0 for purchase price, stock and
        // critical stock. The sale price must be present, because Value on a null throws
        // InvalidOperationException.
        var eklenecekler = onizleme.Satirlar
            .Where(s => s.Durum == AktarimDurumu.Yeni)
            .Select(s => s.Girdi)
            .Select(g => new UrunAktarimSatiri(null, g.Ad, g.Barkod, g.Sku, g.Kategori, null,
                g.Birim ?? "Adet", g.KdvYuzdeYuz ?? varsayilanKdv, g.SatisFiyati!.Value,
                g.AlisFiyati ?? 0, g.Stok ?? 0, g.KritikStok ?? 0, true))
            .ToList();
        if (eklenecekler.Count > 0)
        {
            // BasariliSayisi becomes the added count, and the batch's problems join the error
            // list.
            var toplu = await new UrunAktarimServisi(_db, _zaman)
                .IceAktarAsync(eklenecekler, personelId, onaylayanId, ct);
            eklenen = toplu.BasariliSayisi;
            hatalar.AddRange(toplu.Sorunlar);
        }

        var guncellenecekler = onizleme.Satirlar
            .Where(s => s.Durum == AktarimDurumu.Guncellenecek)
            .ToList();
        foreach (var s in guncellenecekler)
        {
            var g = s.Girdi;
            Guid id = s.UrunId!.Value;
            try
            {
                // Each row starts from an empty tracker. Its untracked read is only used to skip
                // service calls for values equal to the stored ones.
                _db.ChangeTracker.Clear();
                var urun = await _db.Urunler.AsNoTracking().FirstAsync(x => x.Id == id, ct);
                var urunServisi = new UrunServisi(_db, _zaman);
                // Each service call gets a fresh UuidV7 request id.
                if (g.SatisFiyati is { } satis && satis != urun.SatisFiyati)
                {
                    await urunServisi.FiyatGuncelleAsync(new FiyatGuncelleIstegi
                    {
                        IstekId = UuidV7.Yeni(),
                        UrunId = id,
                        PersonelId = personelId,
                        OnaylayanPersonelId = onaylayanId,
                        YeniFiyat = satis,
                        Aciklama = "Excel / CSV içe aktarım"
                    }, ct);
                }

                // Tur = FiyatTuru.Alis routes this change to the purchase price rather than the
                // sale price.
                if (g.AlisFiyati is { } alis && alis != urun.AlisFiyati)
                {
                    await urunServisi.FiyatGuncelleAsync(new FiyatGuncelleIstegi
                    {
                        IstekId = UuidV7.Yeni(),
                        UrunId = id,
                        PersonelId = personelId,
                        OnaylayanPersonelId = onaylayanId,
                        YeniFiyat = alis,
                        Tur = FiyatTuru.Alis,
                        Aciklama = "Excel / CSV içe aktarım"
                    }, ct);
                }

                // Stock is set as a correction toward a target, not a delta. A file value of 12
                // against a current 8 sends HedefStok 12.
                if (g.Stok is { } stok && stok != urun.MevcutStok)
                {
                    var stokServisi = new StokServisi(_db, _zaman);
                    await stokServisi.StokDuzeltAsync(new StokDuzeltmeIstegi
                    {
                        IstekId = UuidV7.Yeni(),
                        UrunId = id,
                        PersonelId = personelId,
                        OnaylayanPersonelId = onaylayanId,
                        Tur = StokHareketTuru.Duzeltme,
                        HedefStok = stok,
                        Aciklama = "Excel / CSV içe aktarım"
                    }, ct);
                }

                // Clearing again makes the next load reflect what the services just wrote.
                _db.ChangeTracker.Clear();
                if (g.Kategori is not null || g.KritikStok is not null)
                {
                    // Loaded with tracking so the property edits below are written by
                    // SaveChangesAsync.
                    var ustuVerilen = await _db.Urunler.FirstAsync(x => x.Id == id, ct);
                    bool dokunduk = false;
                    if (g.KritikStok is { } kritik && kritik != ustuVerilen.KritikStok)
                    {
                        ustuVerilen.KritikStok = kritik;
                        dokunduk = true;
                    }
                    if (g.Kategori is { } kategoriAdi)
                    {
                        // KategoriAsync may create and save a new category before the product
                        // itself is saved.
                        var kategoriId = await KategoriAsync(kategoriAdi, ct);
                        if (ustuVerilen.KategoriId != kategoriId)
                        {
                            ustuVerilen.KategoriId = kategoriId;
                            dokunduk = true;
                        }
                    }

                    // The product audit entry and the save happen only when a value actually
                    // changed.
                    if (dokunduk)
                    {
                        _db.DenetimKayitlari.Add(new DenetimKaydi
                        {
                            Islem = DenetimIslemi.UrunGuncelleme,
                            PersonelId = personelId,
                            OnaylayanPersonelId = onaylayanId,
                            VarlikTuru = "Urun",
                            VarlikId = id,
                            Aciklama = $"Excel / CSV içe aktarım: {ustuVerilen.Ad} (kategori / kritik stok)"
                        });
                        await _db.SaveChangesAsync(ct);
                    }
                }
                // Counted as updated even when no field differed from the stored product.
                guncellenen++;
            }
            // Satır bazlı istisnalar (katalog/stok/veritabanı) sayaçları bozmadan
            // hata listesine yazılır.
            catch (Exception ex) when (ex is KatalogIslemException or StokIslemException or DbUpdateException)
            {
                // Drops the failed row's pending changes so they are not saved with a later row or
                // the final audit.
                _db.ChangeTracker.Clear();
                hatalar.Add($"Satır {g.SatirNo} ({s.MevcutAd}): {ex.Message}");
            }
        }
        _db.ChangeTracker.Clear();
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.UrunGuncelleme,
            PersonelId = personelId,
            OnaylayanPersonelId = onaylayanId,
            VarlikTuru = "UrunAktarimi",
            YeniDeger = $"{eklenen} yeni · {guncellenen} güncellendi · {hatalar.Count + onizleme.Hatali} hatalı",
            Aciklama = "Excel / CSV ürün içe aktarımı"
        });
        await _db.SaveChangesAsync(ct);
        // The returned list holds only apply-time errors, not the preview's faulty rows.
        return new AktarimUygulamaSonucu(eklenen, guncellenen, hatalar);
    }

    /// <summary>Kategori adına göre kategoriyi bulur; yoksa oluşturur.</summary>
    private async Task<Guid> KategoriAsync(string ad, CancellationToken ct)
    {
        // The name is trimmed and lower-cased with Turkish rules. All categories are loaded and
        // compared in memory, so "  İçecek " matches a stored "İÇECEK". Stored names are not
        // trimmed before the comparison.
        var kucuk = ad.Trim().ToLower(Tr);
        var kategoriler = await _db.Kategoriler.Select(k => new { k.Id, k.Ad }).ToListAsync(ct);
        var bulunan = kategoriler.FirstOrDefault(k => k.Ad.ToLower(Tr) == kucuk);
        if (bulunan is not null)
        {
            return bulunan.Id;
        }

        // A new category goes to the end of the order: with 7 existing categories, SiraNo is 8.
        var kategori = new Kategori
        {
            Ad = ad.Trim(),
            SiraNo = await _db.Kategoriler.CountAsync(ct) + 1
        };
        _db.Kategoriler.Add(kategori);
        // Saved right away so the new category's Id can be returned and assigned to the product.
        await _db.SaveChangesAsync(ct);
        return kategori.Id;
    }
}
