/*
 * Reads a UBL invoice XML into a draft, stores it with its lines, and later posts a fully matched
 * invoice to stock as a goods receipt through UrunServisi.MalKabulAsync. IceAktarAsync calls the
 * static parser XmlCozumle. It rejects a missing ETTN, an invoice with no lines or an ETTN that is
 * already stored, then asks EslestirAsync for a product match on each line and saves everything at
 * once. EslemeAyarlaAsync can change a line's product only while the invoice is still in the
 * IceAktarildi state. StogaIsleAsync requires every line to be matched, finds or creates the
 * supplier, posts the receipt, and then marks the invoice with the receipt id and time.
 */
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Gelen e-fatura (UBL <c>Invoice</c> XML’i) içe aktarımı ve stoğa işlenmesi.
///
/// <para>İki aşamalı akış:</para>
/// <list type="number">
///   <item><description>
///     <b>İçe aktarma.</b> XML ayrıştırılır, fatura ve kalemleri kaydedilir, kalemler kataloğa
///     eşlenir. Bu aşamada stok hareketi YOKTUR; yalnız izlenebilirlik belgesi oluşur.
///   </description></item>
///   <item><description>
///     <b>Stoğa işleme.</b> Eşlenmiş kalemlerden bir mal kabul üretilir
///     (<see cref="UrunServisi.MalKabulAsync"/>); hareketler ve maliyet ortalaması orada işler.
///     Eşlenmemiş kalem varsa işlem reddedilir.
///   </description></item>
/// </list>
///
/// <para>Tedarikçi, faturadaki VKN ile kayıtlı tedarikçiler arasında aranır; bulunamazsa
/// faturadaki unvan ve VKN ile yeni bir tedarikçi açılır.</para>
/// </summary>
public sealed class EFaturaServisi
{
    /// <summary>
    /// Every method here uses this context, and StogaIsleAsync passes it to UrunServisi, so the
    /// receipt is written through the same context.
    /// </summary>
    private readonly PosDbContext db;
    /// <summary>
    /// Optional clock. When null, the processing time falls back to TimeProvider.System, and the
    /// same value is handed to UrunServisi.
    /// </summary>
    private readonly TimeProvider? zaman;

    public EFaturaServisi(PosDbContext db, TimeProvider? zaman = null)
    {
        this.db = db;
        this.zaman = zaman;
    }

    /// <summary>
    /// Elements are looked up under these two UBL namespaces, so a child in any other namespace is
    /// not found and its value takes the parser's default.
    /// </summary>
    private static readonly XNamespace Cbc = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2";
    private static readonly XNamespace Cac = "urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2";
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    // UBL’de tutarlar ondalık noktayla gelir. Stokta kuruşa çeviririz.
    private static long Kurus(string? s)
        => decimal.TryParse(s, NumberStyles.Number, Inv, out var d)
            ? (long)Math.Round(d * 100m, MidpointRounding.AwayFromZero)
            : 0;

    /// <summary>
    /// Turns a quantity into thousandths, for example "2.5" becomes 2500 and "1.0005" rounds away
    /// from zero to 1001. Null or unparsable text gives 0. Under the invariant culture a comma is a
    /// group separator, so "2,5" parses as 25 and becomes 25000.
    /// </summary>
    private static long Binde(string? s)
        => decimal.TryParse(s, NumberStyles.Number, Inv, out var d)
            ? (long)Math.Round(d * 1000m, MidpointRounding.AwayFromZero)
            : 0;

    // ------------------- XML çözümleme (saf — testlenebilir) -------------------

    /// <summary>
    /// UBL e-fatura XML’ini çözümler. <b>Stok eylemi yapmaz</b>; yalnız bir taslak üretir.
    /// </summary>
    public static EFaturaTaslagi XmlCozumle(Stream xml)
    {
        XDocument doc;
        // Only XmlException is mapped to a catalogue error; any other failure while reading the
        // stream propagates unchanged.
        try { doc = XDocument.Load(xml); }
        catch (XmlException ex) { throw new KatalogIslemException(KatalogHataKodu.GecersizIstek, $"XML okunamadı: {ex.Message}"); }

        var root = doc.Root;
        // Only the local name is compared, so an Invoice root in any namespace is accepted.
        if (root is null || root.Name.LocalName != "Invoice")
            throw new KatalogIslemException(KatalogHataKodu.GecersizIstek, "Dosya bir UBL e-fatura (Invoice) değil.");

        var taraf = root.Element(Cac + "AccountingSupplierParty")?.Element(Cac + "Party");
        // Takes the first PartyIdentification whose ID has a schemeID of VKN or TCKN. If there is
        // none, the tax number is an empty string.
        var vkn = taraf?.Elements(Cac + "PartyIdentification")
                       .Select(p => p.Element(Cbc + "ID"))
                       .FirstOrDefault(i => (string?)i?.Attribute("schemeID") is "VKN" or "TCKN")
                       ?.Value.Trim() ?? string.Empty;
        // Falls back to the person's first and family names joined by a space, skipping the
        // missing ones. If only FamilyName is present, that alone is used, and if both are missing
        // the result is an empty string.
        var unvan = Yol(taraf, Cac + "PartyName", Cbc + "Name")
                    ?? string.Join(' ', new[] { Yol(taraf, Cac + "Person", Cbc + "FirstName"), Yol(taraf, Cac + "Person", Cbc + "FamilyName") }.Where(x => x is not null));

        // The Select index makes SiraNo 1-based in document order, and a line with no item name
        // becomes "Kalem n".
        var kalemler = root.Elements(Cac + "InvoiceLine").Select((s, i) =>
        {
            var item = s.Element(Cac + "Item");
            // Uses the first Percent element found anywhere under the line's TaxTotal.
            var kdvOran = s.Element(Cac + "TaxTotal")?.Descendants(Cbc + "Percent").FirstOrDefault()?.Value;
            // The VAT rate is stored times 100, so "18" becomes 1800. Math.Round here uses its
            // default banker's rounding, not AwayFromZero.
            return new EFaturaKalemTaslagi(
                SiraNo: i + 1,
                UrunAdi: Yol(item, Cbc + "Name") ?? $"Kalem {i + 1}",
                SaticiKodu: Yol(item, Cac + "SellersItemIdentification", Cbc + "ID"),
                Barkod: Yol(item, Cac + "StandardItemIdentification", Cbc + "ID"),
                Miktar: Binde(Yol(s, Cbc + "InvoicedQuantity")),
                BirimFiyat: Kurus(Yol(s, Cac + "Price", Cbc + "PriceAmount")),
                KdvOrani: decimal.TryParse(kdvOran, NumberStyles.Number, Inv, out var o) ? (int)Math.Round(o * 100m) : 0,
                Tutar: Kurus(Yol(s, Cbc + "LineExtensionAmount")));
        }).ToList();

        // A missing or unparsable IssueDate is replaced by the local current date.
        var tarih = DateTime.TryParse(Yol(root, Cbc + "IssueDate"), Inv, DateTimeStyles.AssumeLocal, out var t) ? t : DateTime.Today;

        // A missing UUID or ID becomes an empty string, and IceAktarAsync rejects an empty ETTN.
        // KdvToplam comes only from the first document-level TaxTotal.
        return new EFaturaTaslagi(
            Ettn: Yol(root, Cbc + "UUID") ?? string.Empty,
            FaturaNo: Yol(root, Cbc + "ID") ?? string.Empty,
            FaturaTarihi: tarih,
            GondericiVkn: vkn,
            GondericiUnvan: (unvan ?? string.Empty).Trim(),
            OdenecekTutar: Kurus(Yol(root, Cac + "LegalMonetaryTotal", Cbc + "PayableAmount")),
            KdvToplam: Kurus(root.Elements(Cac + "TaxTotal").FirstOrDefault()?.Element(Cbc + "TaxAmount")?.Value),
            Kalemler: kalemler);
    }

    /// <summary>Yol üzerindeki elemanın kırpılmış değerini döner; bulamazsa <c>null</c>.</summary>
    internal static string? Yol(XElement? e, params XName[] yol)
    {
        // Walks down one child per name. If any step is missing, the walk returns null instead of
        // throwing.
        XElement? c = e;
        foreach (var ad in yol) c = c?.Element(ad);
        return c?.Value.Trim();
    }

    /// <summary>
    /// E-fatura XML’ini içe alır. <b>Stok eylemi yapmaz</b>; yalnız belge ve kalemlerini kaydeder
    /// ve kalemleri katalogla eşleştirir. Stok için <see cref="StogaIsleAsync"/> gerekir.
    ///
    /// <para>Aynı ETTN iki kez içe aktarılmaz. Fatura daha önce içe aktarıldıysa
    /// <see cref="KatalogHataKodu.BelgeZatenKayitli"/> koduyla hata fırlatılır.</para>
    /// </summary>
    public async Task<Guid> IceAktarAsync(Stream xml, string kaynak = "XML", CancellationToken ct = default)
    {
        // Parsing errors are raised here, before any database query runs.
        var t = XmlCozumle(xml);
        if (string.IsNullOrWhiteSpace(t.Ettn))
            throw new KatalogIslemException(KatalogHataKodu.GecersizIstek, "Faturada ETTN (UUID) yok.");
        if (t.Kalemler.Count == 0)
            throw new KatalogIslemException(KatalogHataKodu.GecersizIstek, "Faturada kalem yok.");

        // The same ETTN is never imported twice; a repeat import fails with BelgeZatenKayitli.
        if (await db.EFaturalar.AnyAsync(f => f.Ettn == t.Ettn, ct))
            throw new KatalogIslemException(KatalogHataKodu.BelgeZatenKayitli,
                $"{t.FaturaNo} faturası (ETTN {t.Ettn}) zaten içe aktarılmış.");

        // For the invoice date, only the date part is kept and its kind is set to Utc with no
        // time-zone conversion.
        var belge = new EFatura
        {
            Ettn = t.Ettn,
            FaturaNo = t.FaturaNo,
            FaturaTarihi = DateTime.SpecifyKind(t.FaturaTarihi.Date, DateTimeKind.Utc),
            GondericiVkn = t.GondericiVkn,
            GondericiUnvan = t.GondericiUnvan,
            OdenecekTutar = t.OdenecekTutar,
            KdvToplam = t.KdvToplam,
            Kaynak = kaynak,
        };
        // Each line is matched in turn inside the loop, and each match may run up to three product
        // queries.
        foreach (var k in t.Kalemler)
            belge.Kalemler.Add(new EFaturaKalemi
            {
                SiraNo = k.SiraNo,
                UrunAdi = k.UrunAdi,
                SaticiKodu = k.SaticiKodu,
                Barkod = k.Barkod,
                Miktar = k.Miktar,
                BirimFiyat = k.BirimFiyat,
                KdvOrani = k.KdvOrani,
                Tutar = k.Tutar,
                UrunId = await EslestirAsync(k, ct),
            });

        db.EFaturalar.Add(belge);
        // One save stores the invoice together with all of its lines.
        await db.SaveChangesAsync(ct);
        return belge.Id;
    }

    /// <summary>
    /// Bir fatura kaleminin katalog ürünüyle eşleşmesi (barkod, satıcı kodu ya da ad).
    /// <c>null</c> → eşleşme yok; operatör sonradan <see cref="EslemeAyarlaAsync"/> ile bağlar.
    /// </summary>
    private async Task<Guid?> EslestirAsync(EFaturaKalemTaslagi k, CancellationToken ct)
    {
        // Matching tries the barcode first, then the seller code against Sku, then the product
        // name. The first hit at any stage is returned.
        if (!string.IsNullOrWhiteSpace(k.Barkod))
        {
            var kayitli = await db.UrunBarkodlari
                .Where(x => x.Barkod == k.Barkod)
                .Select(x => (Guid?)x.UrunId)
                .FirstOrDefaultAsync(ct);
            if (kayitli is not null) return kayitli;
        }
        if (!string.IsNullOrWhiteSpace(k.SaticiKodu))
        {
            var bySku = await db.Urunler.Where(x => x.Sku == k.SaticiKodu).Select(x => (Guid?)x.Id).FirstOrDefaultAsync(ct);
            if (bySku is not null) return bySku;
        }
        // The name match trims and lowercases both sides, so a line named "  Süt " matches a
        // product named "süt".
        var ad = k.UrunAdi.Trim().ToLowerInvariant();
        // Every product's id and name is loaded and compared in memory. When names repeat, the
        // first one in list order wins.
        var liste = await db.Urunler.Select(x => new { x.Id, x.Ad }).ToListAsync(ct);
        return liste.FirstOrDefault(x => x.Ad.Trim().ToLowerInvariant() == ad)?.Id;
    }

    /// <summary>
    /// Sets or clears (when urunId is null) the product link of one invoice line, then saves it.
    /// </summary>
    public async Task EslemeAyarlaAsync(Guid kalemId, Guid? urunId, CancellationToken ct = default)
    {
        var k = await db.EFaturaKalemleri.Include(x => x.EFatura).FirstOrDefaultAsync(x => x.Id == kalemId, ct)
                ?? throw new KatalogIslemException(KatalogHataKodu.GecersizIstek, "Fatura kalemi bulunamadı.");
        // Once the invoice has left the IceAktarildi state, its lines' matches are fixed.
        if (k.EFatura.Durum != EFaturaDurumu.IceAktarildi)
            throw new KatalogIslemException(KatalogHataKodu.GecersizIstek, "Stoğa işlenmiş faturanın eşlemesi değiştirilemez.");
        // A non-null product id must exist. A null id skips this check and removes the match.
        if (urunId is not null && !await db.Urunler.AnyAsync(x => x.Id == urunId, ct))
            throw new KatalogIslemException(KatalogHataKodu.UrunBulunamadi, "Ürün bulunamadı.");

        k.UrunId = urunId;
        await db.SaveChangesAsync(ct);
    }

    /// <summary>
    /// İçe aktarılmış faturayı bir <i>alış belgesi</i> olarak stoğa işler.
    ///
    /// <para>Eşleşmemiş kalem varsa işlem reddedilir: eksik satır stoğa geçerse maliyet ortalaması
    /// sessizce yanlış çıkar ve eksiklik bir daha görünmez.</para>
    ///
    /// <para>Tedarikçi VKN’siyle kayıtlı tedarikçiler arasında aranır; yoksa faturadaki unvan
    /// ve VKN ile yeni bir tedarikçi açılır.</para>
    /// </summary>
    public async Task<MalKabulSonucu> StogaIsleAsync(Guid faturaId, Guid personelId, Guid? onaylayanId = null, CancellationToken ct = default)
    {
        // The lines are loaded with the invoice because the match check and the receipt rows both
        // need them.
        var f = await db.EFaturalar.Include(x => x.Kalemler).FirstOrDefaultAsync(x => x.Id == faturaId, ct)
                ?? throw new KatalogIslemException(KatalogHataKodu.GecersizIstek, "Fatura bulunamadı.");
        // Only the StogaIslendi state blocks a repeat posting.
        if (f.Durum == EFaturaDurumu.StogaIslendi)
            throw new KatalogIslemException(KatalogHataKodu.BelgeZatenKayitli, "Bu fatura zaten stoğa işlendi.");

        // The error message lists the names of all unmatched lines, so the operator can fix them
        // with EslemeAyarlaAsync.
        var eslesmeyen = f.Kalemler.Where(k => k.UrunId is null).Select(k => k.UrunAdi).ToList();
        if (eslesmeyen.Count > 0)
            throw new KatalogIslemException(KatalogHataKodu.UrunBulunamadi,
                "Eşleşmeyen kalemler var: " + string.Join(", ", eslesmeyen));

        // The empty-string test is part of the query, so an invoice without a tax number never
        // matches an existing supplier and always leads to a new one.
        var tedarikci = await db.Tedarikciler.FirstOrDefaultAsync(t => f.GondericiVkn != "" && t.VergiNo == f.GondericiVkn, ct);

        if (tedarikci is null)
        {
            // With no title on the invoice, the supplier is named "VKN " plus the tax number. An
            // empty tax number is stored as null through Bos.
            tedarikci = new Tedarikci
            {
                Ad = string.IsNullOrWhiteSpace(f.GondericiUnvan) ? $"VKN {f.GondericiVkn}" : f.GondericiUnvan,
                VergiNo = Bos(f.GondericiVkn),
            };
            db.Tedarikciler.Add(tedarikci);
            // The new supplier is saved before the receipt request is built from its Id.
            await db.SaveChangesAsync(ct);
        }

        // The invoice id becomes the receipt's request id, and the receipt is built through
        // UrunServisi instead of writing stock rows here.
        var urunServisi = new UrunServisi(db, zaman);
        var sonuc = await urunServisi.MalKabulAsync(new MalKabulIstegi
        {
            IstekId = f.Id,
            TedarikciId = tedarikci.Id,
            BelgeNo = f.FaturaNo,
            BelgeTarihi = f.FaturaTarihi,
            PersonelId = personelId,
            OnaylayanPersonelId = onaylayanId,
            Aciklama = $"E-fatura {f.FaturaNo} (ETTN {f.Ettn})",
            Satirlar = f.Kalemler.OrderBy(k => k.SiraNo).Select(k => new MalKabulSatiri
            {
                UrunId = k.UrunId!.Value,
                Miktar = k.Miktar,
                BirimFiyat = k.BirimFiyat,
                KdvOrani = k.KdvOrani,
            }).ToList(),
        }, ct);

        // Entities tracked before the receipt are discarded, and the invoice is reloaded, so this
        // final save changes only its status fields.
        db.ChangeTracker.Clear();
        var fatura = await db.EFaturalar.FirstAsync(x => x.Id == faturaId, ct);
        fatura.Durum = EFaturaDurumu.StogaIslendi;
        fatura.AlisBelgesiId = sonuc.BelgeId;
        // The processing time is stored in UTC from the injected clock, or the system clock when
        // none was given.
        fatura.IslemeZamani = (zaman ?? TimeProvider.System).GetUtcNow().UtcDateTime;
        await db.SaveChangesAsync(ct);

        return sonuc;
    }

    public async Task<IReadOnlyList<EFaturaOzeti>> ListeleAsync(CancellationToken ct = default)
    {
        // Returns at most the 200 invoices with the latest invoice dates. Their lines are loaded
        // only to count them.
        var liste = await db.EFaturalar.Include(f => f.Kalemler).AsNoTracking()
            .OrderByDescending(f => f.FaturaTarihi)
            .Take(200)
            .ToListAsync(ct);

        // The last two values are the total line count and the number of lines that have a product
        // match.
        return liste.Select(f => new EFaturaOzeti(
            f.Id, f.Ettn, f.FaturaNo, f.FaturaTarihi, f.GondericiUnvan, f.GondericiVkn,
            f.OdenecekTutar, f.Durum, f.Kalemler.Count, f.Kalemler.Count(k => k.UrunId is not null))).ToList();
    }

    public async Task<IReadOnlyList<EFaturaKalemOzeti>> KalemlerAsync(Guid faturaId, CancellationToken ct = default)
    {
        var kalemler = await db.EFaturaKalemleri.AsNoTracking()
            .Where(k => k.EFaturaId == faturaId).OrderBy(k => k.SiraNo).ToListAsync(ct);
        // All matched product names are fetched in one query instead of one query per line.
        var idler = kalemler.Where(k => k.UrunId is not null).Select(k => k.UrunId!.Value).ToList();
        var adlar = await db.Urunler.AsNoTracking()
            .Where(u => idler.Contains(u.Id))
            .ToDictionaryAsync(u => u.Id, u => u.Ad, ct);
        // If a matched product id has no product row, its name comes back as null.
        return kalemler.Select(k => new EFaturaKalemOzeti(
            k.Id, k.SiraNo, k.UrunAdi, k.Barkod, k.Miktar, k.BirimFiyat, k.KdvOrani, k.Tutar,
            k.UrunId, k.UrunId is not null ? adlar.GetValueOrDefault(k.UrunId.Value) : null)).ToList();
    }

    /// <summary>
    /// Returns null for empty or whitespace text and otherwise the trimmed text.
    /// </summary>
    private static string? Bos(string s) => string.IsNullOrWhiteSpace(s) ? null : s.Trim();
}
