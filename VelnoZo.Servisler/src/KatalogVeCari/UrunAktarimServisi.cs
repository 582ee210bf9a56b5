/*
 * Moves product data between the database, Excel workbooks and a PDF list, and applies bulk
 * changes to a set of products. Amounts travel as integers: prices in hundredths, the VAT rate as
 * percent times 100, and stock in thousandths. Export divides these for display and import
 * multiplies them back, so an exported sheet can be read in again. Import runs in two steps:
 * ExcelOku parses and validates rows with no database access, then IceAktarAsync creates each row
 * as a product through UrunServisi and UrunKartiServisi. All bulk updates except pricing share
 * TopluGuncelleAsync, which saves the changes together with one audit record.
 */
using System.Globalization;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using ClosedXML.Excel;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Ürün aktarımı — Excel ile dışarı aktarma, Excel'den içeri alma, PDF liste
/// çıktısı ve toplu işlem (fiyat, KDV, kategori, marka, pasife alma, silme).
/// Excel okuma / yazma ClosedXML, PDF rapor MigraDoc ile yapılır.
/// </summary>
public sealed class UrunAktarimServisi
{
    /// <summary>
    /// Header order of the exported sheet; import finds columns by header text, so a file with
    /// reordered columns still reads.
    /// </summary>
    public static readonly string[] Basliklar =
    [
        "Ürün Adı", "Barkod", "SKU", "Kategori", "Marka", "Birim", "KDV %",
        "Satış Fiyatı", "Alış Fiyatı", "Stok", "Kritik Stok", "Aktif",
    ];

    /// <summary>
    /// Turkish culture for name ordering, case folding of headers and names, and number and date
    /// formatting.
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    private readonly PosDbContext _db;
    /// <summary>
    /// Optional clock, passed on to every UrunServisi this class creates.
    /// </summary>
    private readonly TimeProvider? _zaman;

    public UrunAktarimServisi(PosDbContext db, TimeProvider? zaman = null)
    {
        _db = db;
        _zaman = zaman;
    }

    /// <summary>Aktarım için ürün satırları; <paramref name="yalnizca"/> verilirse o kayıtlar.</summary>
    public async Task<IReadOnlyList<UrunAktarimSatiri>> SatirlariGetirAsync(
        IReadOnlyCollection<Guid>? yalnizca = null, CancellationToken ct = default)
    {
        // Read without tracking and with all navigations loaded, because the rows are copied into
        // plain records.
        IQueryable<Urun> sorgu = _db.Urunler.AsNoTracking().Include(u => u.Kategori)
            .Include(u => u.Marka).Include(u => u.Birim).Include(u => u.KdvOrani)
            .Include(u => u.Barkodlar);
        // A null or empty id list means every product.
        if (yalnizca is { Count: > 0 })
            sorgu = sorgu.Where(u => yalnizca.Contains(u.Id));

        List<Urun> urunler = await sorgu.ToListAsync(ct);
        // Sorting runs in memory with a Turkish, case-insensitive comparer, after the query has
        // run.
        return urunler.OrderBy(u => u.Ad, StringComparer.Create(Tr, true))
            .Select(u => new UrunAktarimSatiri(
                u.Id, u.Ad,
                u.Barkodlar.OrderBy(b => b.Carpan).Select(b => b.Barkod).FirstOrDefault(),
                u.Sku, u.Kategori?.Ad, u.Marka?.Ad, u.Birim.Ad, u.KdvOrani.Oran,
                u.SatisFiyati, u.AlisFiyati, u.MevcutStok, u.KritikStok, u.Aktif))
            .ToList();
    }

    // --- Excel çıktı -------------------------------------------------------

    /// <summary>Ürünleri Excel dosyasına (<see cref="Basliklar"/>) yazar.</summary>
    public static byte[] ExcelOlustur(IReadOnlyList<UrunAktarimSatiri> satirlar)
    {
        using XLWorkbook wb = new();
        // Row 1 holds the headers and data starts at row 2, which matches ExcelOku skipping the
        // first used row.
        IXLWorksheet ws = wb.Worksheets.Add("Ürünler");
        for (int i = 0; i < Basliklar.Length; i++)
            ws.Cell(1, i + 1).Value = Basliklar[i];
        ws.Row(1).Style.Font.Bold = true;

        int satir = 2;
        foreach (UrunAktarimSatiri s in satirlar)
        {
            ws.Cell(satir, 1).Value = s.Ad;
            // Barkoda baştaki sıfırlar korunsun diye metin olarak yazılır.
            ws.Cell(satir, 2).Value = s.Barkod ?? string.Empty;
            ws.Cell(satir, 2).Style.NumberFormat.Format = "@";
            ws.Cell(satir, 3).Value = s.Sku ?? string.Empty;
            ws.Cell(satir, 4).Value = s.Kategori ?? string.Empty;
            ws.Cell(satir, 5).Value = s.Marka ?? string.Empty;
            ws.Cell(satir, 6).Value = s.Birim;
            // Stored integers become display values: a KdvYuzdeYuz of 2000 is written as 20 and a
            // price of 12550 as 125.50.
            ws.Cell(satir, 7).Value = s.KdvYuzdeYuz / 100m;
            ws.Cell(satir, 8).Value = s.SatisFiyati / 100m;
            ws.Cell(satir, 9).Value = s.AlisFiyati / 100m;
            // Stock values are thousandths, so 1500 is written as 1.5.
            ws.Cell(satir, 10).Value = s.Stok / 1000m;
            ws.Cell(satir, 11).Value = s.KritikStok / 1000m;
            ws.Cell(satir, 12).Value = s.Aktif ? "Evet" : "Hayır";
            satir++;
        }
        // Only the two price columns get a thousands and two-decimal format.
        ws.Columns(8, 9).Style.NumberFormat.Format = "#,##0.00";
        ws.Columns().AdjustToContents();
        // Keeps the header row in view while scrolling.
        ws.SheetView.FreezeRows(1);

        using MemoryStream akis = new();
        wb.SaveAs(akis);
        return akis.ToArray();
    }

    // --- Excel giriş -------------------------------------------------------

    /// <summary>
    /// Excel dosyasını okur. İlk çalışma sayfasının ilk satırı başlık satırıdır;
    /// Ürün Adı, Birim, KDV % ve Satış Fiyatı sütunları zorunlu, geri kalanı
    /// opsiyoneldir. Zorunlu sütun eksikse hiçbir satır okunmaz.
    /// </summary>
    public static (IReadOnlyList<UrunAktarimSatiri> StSatirlar, IReadOnlyList<string> Sorunlar) ExcelOku(Stream akis)
    {
        using XLWorkbook wb = new(akis);
        // Only the first worksheet is read.
        IXLWorksheet ws = wb.Worksheets.First();
        // Header keys are trimmed and lowercased in Turkish. Two headers that are equal after this
        // make ToDictionary throw.
        Dictionary<string, int> basliklar = ws.Row(1).CellsUsed()
            .ToDictionary(c => c.GetString().Trim().ToLower(Tr), c => c.Address.ColumnNumber);

        // Looks up a column number by header text using the same folding as the keys, so "ürün
        // adı" matches "Ürün Adı".
        int? Sutun(string id) => basliklar.TryGetValue(id.ToLower(Tr), out int s) ? s : null;

        List<string> sorunlar = [];
        string[] zorunlu = ["Ürün Adı", "Birim", "KDV %", "Satış Fiyatı"];
        foreach (string ad in zorunlu)
            if (Sutun(ad) is null)
                sorunlar.Add($"Zorunlu sütun yok: '{ad}'.");
        // A missing required column stops the read before any data row is parsed.
        if (sorunlar.Count > 0)
            return ([], sorunlar);

        List<UrunAktarimSatiri> satirlar = [];
        // RowsUsed skips blank rows; Skip(1) drops the header row.
        foreach (IXLRow row in ws.RowsUsed().Skip(1))
        {
            string Metin(string id) => Sutun(id) is int s ? row.Cell(s).GetString().Trim() : string.Empty;
            // Returns null for a missing column or an empty cell. It first takes the cell's typed
            // numeric value, then parses the text in Turkish format with spaces removed, so "1
            // 234,50" becomes 1234.50.
            decimal? Sayi(string id)
            {
                if (Sutun(id) is not int s || row.Cell(s).IsEmpty()) return null;
                return row.Cell(s).TryGetValue<decimal>(out decimal d) ? d
                    : decimal.TryParse(row.Cell(s).GetString().Replace(" ", ""),
                        NumberStyles.Number, Tr, out d) ? d : null;
            }

            string ad = Metin("Ürün Adı");
            // Rows without a name are skipped and not reported.
            if (ad.Length == 0) continue;
            decimal? fiyat = Sayi("Satış Fiyatı");
            decimal? kdv = Sayi("KDV %");
            // An unreadable or negative price or VAT rejects the row, and the message uses the
            // sheet's own row number.
            if (fiyat is null || fiyat < 0 || kdv is null || kdv < 0)
            {
                sorunlar.Add($"Satır {row.RowNumber()}: '{ad}' — satış fiyatı ya da KDV geçersiz.");
                continue;
            }
            // Any other text, including an empty cell, counts as active; only "hayır", "hayir",
            // "0" and "false" make the row inactive.
            string aktifMetni = Metin("Aktif").ToLower(Tr);
            // A null id marks a row read from a file. Values are scaled back to integers with
            // Math.Round's default to-even rounding, so a price of 12.345 gives 1234.5 and rounds
            // to 1234.
            satirlar.Add(new UrunAktarimSatiri(
                null, ad,
                Bos(Metin("Barkod")), Bos(Metin("SKU")), Bos(Metin("Kategori")), Bos(Metin("Marka")),
                Metin("Birim"),
                (int)Math.Round(kdv.Value * 100m),
                (long)Math.Round(fiyat.Value * 100m),
                (long)Math.Round((Sayi("Alış Fiyatı") ?? 0m) * 100m),
                (long)Math.Round((Sayi("Stok") ?? 0m) * 1000m),
                (long)Math.Round((Sayi("Kritik Stok") ?? 0m) * 1000m),
                aktifMetni is not ("hayır" or "hayir" or "0" or "false")));
        }
        return (satirlar, sorunlar);
    }

    /// <summary>
    /// Satırları yeni ürün olarak tanımlar: Birim/KDV satırdaki metinle eşleştirilir,
    /// Kategori/Marka adına göre bulunur ya da yeni açılır, Excel'deki barkod
    /// ana barkod, Stok açılış stoku olur. Sorunlu satırlar atlanıp raporlanır.
    /// </summary>
    public async Task<IceAktarimSonucu> IceAktarAsync(
        IReadOnlyList<UrunAktarimSatiri> satirlar, Guid personelId,
        Guid? onaylayanId = null, CancellationToken ct = default)
    {
        List<string> sorunlar = [];
        // Units and active VAT rates are loaded once and matched in memory for every row.
        List<Birim> birimler = await _db.Birimler.AsNoTracking().ToListAsync(ct);
        List<KdvOrani> kdvOranlari = await _db.KdvOranlari.AsNoTracking().Where(k => k.Aktif).ToListAsync(ct);
        UrunKartiServisi xKart = new(_db);
        int basarili = 0;

        foreach (UrunAktarimSatiri s in satirlar)
        {
            // The unit text may match either the full name or the short name, ignoring case in the
            // current culture.
            Birim? birim = birimler.FirstOrDefault(b =>
                string.Equals(b.Ad, s.Birim, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(b.KisaAd, s.Birim, StringComparison.CurrentCultureIgnoreCase));
            // The VAT rate has to match exactly in percent-times-100 form: 20 in the sheet is 2000
            // and only matches a rate stored as 2000.
            KdvOrani? kdv = kdvOranlari.FirstOrDefault(k => k.Oran == s.KdvYuzdeYuz);
            if (birim is null)
            {
                sorunlar.Add($"'{s.Ad}': birim '{s.Birim}' tanımlı değil.");
                continue;
            }
            if (kdv is null)
            {
                sorunlar.Add($"'{s.Ad}': KDV %{s.KdvYuzdeYuz / 100m:0.##} tanımlı değil.");
                continue;
            }

            // Checks the SKU and barcode for duplicates before anything is written, and reports
            // only the first reason.
            IReadOnlyList<string> nedenler = (await xKart.MukerrerKontrolAsync(
                null, s.Sku, s.Barkod is null ? [] : [s.Barkod], ct: ct)).Item1;
            if (nedenler.Count > 0)
            {
                sorunlar.Add($"'{s.Ad}': {nedenler[0]}");
                continue;
            }

            UrunServisi urunServisi = new(_db, _zaman);
            try
            {
                // KategoriBulAsync saves a new category at once while this request is built, so
                // that category remains even if the product step below throws.
                UrunTanimlaIstegi istek = new()
                {
                    IstekId = UuidV7.Yeni(), Ad = s.Ad, PersonelId = personelId,
                    OnaylayanPersonelId = onaylayanId,
                    KategoriId = s.Kategori is null ? null : await KategoriBulAsync(s.Kategori, ct),
                    BirimId = birim.Id, KdvOraniId = kdv.Id,
                    SatisFiyati = s.SatisFiyati, AlisFiyati = s.AlisFiyati,
                    Barkodlar = s.Barkod is null ? [] : [new BarkodGirdisi { Barkod = s.Barkod }],
                    KritikStok = s.KritikStok, AcilisStogu = Math.Max(0, s.Stok),
                };
                UrunTanimlamaSonucu sonuc = await urunServisi.UrunTanimlaAsync(istek, ct);

                // Brand and SKU are written through the product card after the product exists,
                // because they need its id.
                Guid? markaId = s.Marka is null ? null : await MarkaBulAsync(xKart, s.Marka, ct);
                if (markaId is not null || s.Sku is not null)
                    await xKart.KaydetAsync(sonuc.UrunId, new UrunEkBilgileri(
                        markaId, s.Sku, null, false, false, null, null, 0, 0, 0),
                        personelId, ct);

                // Inactive rows are created first and then deactivated, which also writes a bulk
                // audit record for that single product.
                if (!s.Aktif)
                    await TopluPasifAsync(new[] { sonuc.UrunId }, personelId, ct);
                basarili++;
            }
            catch (KatalogIslemException ex)
            {
                sorunlar.Add($"'{s.Ad}': {ex.Message}");
                // Drops pending tracked changes from the failed row so a later SaveChangesAsync
                // does not persist them.
                _db.ChangeTracker.Clear();
            }
        }
        // Only rows that reach the database count as successful. Rows skipped by ExcelOku for an
        // empty name do not appear in either figure.
        return new IceAktarimSonucu(basarili, sorunlar);
    }

    /// <summary>Adı verilen kategoriyi bulur; yoksa yeni bir kayıt açar.</summary>
    private async Task<Guid> KategoriBulAsync(string ad, CancellationToken ct)
    {
        // The name is matched after trimming and Turkish lowercasing against every category, which
        // is loaded as id and name pairs.
        string kucuk = ad.Trim().ToLower(Tr);
        var mevcut = await _db.Kategoriler
            .Select(k => new { k.Id, k.Ad }).ToListAsync(ct);
        var bulunan = mevcut.FirstOrDefault(k => k.Ad.ToLower(Tr) == kucuk);
        if (bulunan is not null) return bulunan.Id;

        Kategori yeni = new()
        {
            Ad = ad.Trim(),
            SiraNo = await _db.Kategoriler.CountAsync(ct) + 1,
        };
        _db.Kategoriler.Add(yeni);
        await _db.SaveChangesAsync(ct);
        return yeni.Id;
    }

    private static async Task<Guid> MarkaBulAsync(UrunKartiServisi kart, string ad, CancellationToken ct)
    {
        // The name is matched after trimming and ignoring case; if nothing matches, a new brand is
        // saved through the card service.
        MarkaOzeti? mevcut = (await kart.MarkalariListeleAsync(true, ct))
            .FirstOrDefault(m => string.Equals(m.Ad, ad.Trim(), StringComparison.CurrentCultureIgnoreCase));
        return mevcut?.Id ?? await kart.MarkaKaydetAsync(null, ad, true, ct);
    }

    /// <summary>
    /// Turns blank cell text into null and trims anything else.
    /// </summary>
    private static string? Bos(string s) => string.IsNullOrWhiteSpace(s) ? null : s.Trim();

    // --- PDF çıktı ---------------------------------------------------------

    /// <summary>Ürünleri yatay A4 bir rapora döker.</summary>
    public static byte[] PdfOlustur(IReadOnlyList<UrunAktarimSatiri> satirlar, string isletmeAdi, DateTime yerelZaman)
    {
        // Called before the document is built, ahead of any font use.
        PdfYaziTipleri.Kaydet();
        MigraDocCore.DocumentObjectModel.Document doc = new();
        doc.Styles["Normal"].Font.Name = "Arial";
        doc.Styles["Normal"].Font.Size = 9;
        MigraDocCore.DocumentObjectModel.Section bolum = doc.AddSection();
        bolum.PageSetup.Orientation = MigraDocCore.DocumentObjectModel.Orientation.Landscape;
        bolum.PageSetup.LeftMargin = bolum.PageSetup.RightMargin = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(1.2);

        MigraDocCore.DocumentObjectModel.Paragraph baslik = bolum.AddParagraph(isletmeAdi + " — Ürün Listesi");
        baslik.Format.Font.Size = 14;
        baslik.Format.Font.Bold = true;
        bolum.AddParagraph($"{yerelZaman.ToString("dd.MM.yyyy HH:mm", Tr)} · {satirlar.Count} ürün")
            .Format.SpaceAfter = MigraDocCore.DocumentObjectModel.Unit.FromPoint(8);

        MigraDocCore.DocumentObjectModel.Tables.Table tablo = bolum.AddTable();
        tablo.Borders.Width = MigraDocCore.DocumentObjectModel.Unit.FromPoint(0.4);
        // Nine widths for the nine columns below, 25.6 cm in total, inside the 1.2 cm side
        // margins.
        double[] genislikler = [6.5, 3.3, 3.2, 2.6, 1.6, 2.4, 2.4, 2.2, 1.4];
        foreach (double g in genislikler)
            tablo.AddColumn(MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(g));

        MigraDocCore.DocumentObjectModel.Tables.Row baslikSatiri = tablo.AddRow();
        // Marks the header row to repeat at the top of each PDF page.
        baslikSatiri.HeadingFormat = true;
        baslikSatiri.Format.Font.Bold = true;
        baslikSatiri.Shading.Color = MigraDocCore.DocumentObjectModel.Colors.LightGray;
        string[] adlar = ["Ürün", "Barkod", "Kategori", "Marka", "KDV", "Satış", "Alış", "Stok", "Aktif"];
        for (int i = 0; i < adlar.Length; i++)
            baslikSatiri.Cells[i].AddParagraph(adlar[i]);

        foreach (UrunAktarimSatiri s in satirlar)
        {
            MigraDocCore.DocumentObjectModel.Tables.Row satir = tablo.AddRow();
            string[] degerler =
            [
                s.Ad, s.Barkod ?? "", s.Kategori ?? "", s.Marka ?? "",
                $"%{s.KdvYuzdeYuz / 100m:0.##}",
                (s.SatisFiyati / 100m).ToString("N2", Tr),
                (s.AlisFiyati / 100m).ToString("N2", Tr),
                (s.Stok / 1000m).ToString("0.###", Tr),
                s.Aktif ? "Evet" : "Hayır",
            ];
            for (int i = 0; i < degerler.Length; i++)
            {
                satir.Cells[i].AddParagraph(degerler[i]);
                // Columns 5 to 7 (sale price, purchase price, stock) are right-aligned.
                if (i is >= 5 and <= 7)
                    satir.Cells[i].Format.Alignment = MigraDocCore.DocumentObjectModel.ParagraphAlignment.Right;
            }
        }

        // The document is laid out first and then saved to memory.
        MigraDocCore.Rendering.PdfDocumentRenderer olusturucu = new(true) { Document = doc };
        olusturucu.RenderDocument();
        using MemoryStream akis = new();
        // closeStream false keeps the MemoryStream open so ToArray can still read it.
        olusturucu.PdfDocument.Save(akis, closeStream: false);
        return akis.ToArray();
    }

    // --- Toplu işlemler ----------------------------------------------------

    /// <summary>
    /// Toplu fiyat değişimi: her ürün için satış fiyatı yeniden hesaplanır.
    /// <paramref name="deger"/> yüzde yöntemlerinde yüzde, sabit fiyatta TL cinsindendir.
    /// </summary>
    public async Task<int> TopluFiyatAsync(IReadOnlyCollection<Guid> urunler, TopluFiyatYontemi yontem,
        decimal deger, Guid personelId, Guid? onaylayanId = null, CancellationToken ct = default)
    {
        // The same check covers every method: a negative percentage or fixed price is rejected
        // before any read.
        if (deger < 0) throw new KatalogIslemException(KatalogHataKodu.FiyatGecersiz, "Değer negatif olamaz.");
        // Ids that match no product are ignored.
        List<(Guid Id, long SatisFiyati)> liste = (await _db.Urunler.AsNoTracking()
            .Where(u => urunler.Contains(u.Id)).Select(u => new { u.Id, u.SatisFiyati })
            .ToListAsync(ct)).Select(u => (u.Id, u.SatisFiyati)).ToList();

        int sayac = 0;
        foreach ((Guid id, long fiyat) in liste)
        {
            // Percent methods scale the stored price: 1250 raised by 10 percent is 1375, and 999
            // lowered by 15 percent is 849.15, which rounds to 849. Any other method sets a fixed
            // price in lira: 49.90 becomes 4990.
            long yeni = yontem switch
            {
                TopluFiyatYontemi.Artir => (long)Math.Round(fiyat * (1 + deger / 100m), MidpointRounding.AwayFromZero),
                TopluFiyatYontemi.Azalt => (long)Math.Round(fiyat * (1 - deger / 100m), MidpointRounding.AwayFromZero),
                _ => (long)Math.Round(deger * 100m),
            };
            // A result of zero or less (for example a cut of 100 percent or more) or an unchanged
            // price is skipped and not counted.
            if (yeni <= 0 || yeni == fiyat) continue;
            // Each change goes through its own FiyatGuncelleAsync call rather than one batch save.
            await new UrunServisi(_db, _zaman).FiyatGuncelleAsync(new FiyatGuncelleIstegi
            {
                IstekId = UuidV7.Yeni(), UrunId = id, PersonelId = personelId, OnaylayanPersonelId = onaylayanId,
                YeniFiyat = yeni, Aciklama = "Toplu fiyat güncelleme",
            }, ct);
            sayac++;
        }
        // Counts only products whose price was actually updated.
        return sayac;
    }

    /// <summary>Toplu KDV oranı değişimi.</summary>
    public Task<int> TopluKdvAsync(IReadOnlyCollection<Guid> urunler, Guid kdvOraniId, Guid personelId, CancellationToken ct = default) =>
        TopluGuncelleAsync(urunler, personelId, "KDV oranı", u => u.KdvOraniId = kdvOraniId, ct,
            async () => await _db.KdvOranlari.AnyAsync(k => k.Id == kdvOraniId && k.Aktif, ct) ? null : "KDV oranı bulunamadı.");

    /// <summary>Toplu kategori; <c>null</c> ataması kategori bağını kaldırır.</summary>
    public Task<int> TopluKategoriAsync(IReadOnlyCollection<Guid> urunler, Guid? kategoriId, Guid personelId, CancellationToken ct = default) =>
        TopluGuncelleAsync(urunler, personelId, "kategori", u => u.KategoriId = kategoriId, ct,
            async () => kategoriId is null || await _db.Kategoriler.AnyAsync(k => k.Id == kategoriId, ct) ? null : "Kategori bulunamadı.");

    /// <summary>Toplu marka; <c>null</c> ataması marka bağını kaldırır.</summary>
    public Task<int> TopluMarkaAsync(IReadOnlyCollection<Guid> urunler, Guid? markaId, Guid personelId, CancellationToken ct = default) =>
        TopluGuncelleAsync(urunler, personelId, "marka", u => u.MarkaId = markaId, ct,
            async () => markaId is null || await _db.Markalar.AnyAsync(k => k.Id == markaId, ct) ? null : "Marka bulunamadı.");

    /// <summary>Toplu pasife alma — ürün kartları silinmez.</summary>
    public Task<int> TopluPasifAsync(IReadOnlyCollection<Guid> urunler, Guid personelId, CancellationToken ct = default) =>
        TopluGuncelleAsync(urunler, personelId, "pasife alma", u => u.Aktif = false, ct);

    /// <summary>Toplu silme — gerçek silme değil, <c>Silindi</c> işaretidir.</summary>
    public Task<int> TopluSilAsync(IReadOnlyCollection<Guid> urunler, Guid personelId, CancellationToken ct = default) =>
        TopluGuncelleAsync(urunler, personelId, "silme", u => { u.Silindi = true; u.Aktif = false; }, ct);

    /// <summary>
    /// Shared bulk update. The delegates above pass an optional check that returns null when the
    /// request is valid, or a message that becomes a GecersizIstek error before any product is
    /// loaded.
    /// </summary>
    private async Task<int> TopluGuncelleAsync(IReadOnlyCollection<Guid> urunler, Guid personelId, string islem,
        Action<Urun> degistir, CancellationToken ct, Func<Task<string?>>? dogrula = null)
    {
        // An empty id list returns 0 without loading products or writing an audit record.
        if (urunler.Count == 0) return 0;
        if (dogrula is not null && await dogrula() is { } hata)
            throw new KatalogIslemException(KatalogHataKodu.GecersizIstek, hata);

        // Tracked query, so the changes made by the delegate are saved by SaveChangesAsync below.
        List<Urun> liste = await _db.Urunler.Where(u => urunler.Contains(u.Id)).ToListAsync(ct);
        foreach (Urun urun in liste)
        {
            degistir(urun);
            // Each changed product gets its version number raised by one.
            urun.Surum++;
        }
        // One audit record covers the whole batch, with the number of products changed.
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.UrunGuncelleme, PersonelId = personelId,
            VarlikTuru = "Urun", Aciklama = $"Toplu {islem}: {liste.Count} ürün.",
        });
        await _db.SaveChangesAsync(ct);
        // Returns the number of products found, which can be lower than the number of ids given.
        return liste.Count;
    }
}

/// <summary>
/// Result of IceAktarAsync: count of products created and the problem messages for rows that were
/// skipped.
/// </summary>
public sealed record IceAktarimSonucu(int BasariliSayisi, IReadOnlyList<string> Sorunlar);
