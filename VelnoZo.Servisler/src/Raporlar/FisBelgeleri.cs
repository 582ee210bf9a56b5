/*
 * Builds printable output for one sale in four forms: fixed-width text lines for a thermal roll
 * (sale or return), a price-free exchange slip, a sharing data object and an A4 PDF rendered with
 * MigraDoc. Each reads the sale detail (summary, items, payments) and the header record, and each
 * drops blank header and footer lines. Money values go through Para and quantities through Miktar.
 * The roll builders lay out every line to width g with Orta and IkiUc. A4Pdf registers fonts
 * first, then builds and renders the document to bytes.
 */
using System.Globalization;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak;
using VelnoZo.Ortak.Fisler;
using VelnoZo.Servisler.KatalogVeCari;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.Rendering;
using Paragraph = MigraDocCore.DocumentObjectModel.Paragraph;

namespace VelnoZo.Servisler.Raporlar;

/// <summary>
/// Fiş belgesi üretimi: 80 mm termal rulo (monospace satırlar), A4 (MigraDoc) ve
/// değişim fişi. KDV dağılımı gösterilmez; tutarlar KDV dahildir.
/// </summary>
public sealed record FisBasligi(string IsletmeAdi, IReadOnlyList<string> UstBilgi,
    IReadOnlyList<string> AltBilgi);

public static class FisBelgeleri
{
    /// <summary>Standart termal rulo genişliği (karakter). 80 mm ≈ 42 karakter; 57 mm için override.</summary>
    public const int RuloGenisligi = 42;

    private static string Para(long kurus) => ParaBicimi.Sayi(kurus);

    /// <summary>Binde miktarı ondalık metne çevirir (1500 → "1,5"; ondalıklı değilse tam sayı).</summary>
    internal static string Miktar(long binde, bool ondalikli)
    {
        // Dividing in decimal keeps the value exact: 1500 becomes 1.5 and prints as "1,5" because
        // tr-TR uses a comma separator. With the "0" format, any fraction is rounded to a whole
        // number.
        var deger = binde / 1000m;
        return deger.ToString(ondalikli ? "0.###" : "0", Tr);
    }

    /// <summary>
    /// Used for number and date formatting and for ToUpper, so the business name is uppercased by
    /// Turkish rules (for example, i becomes İ).
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>
    /// Enum values not listed fall back to the payment's own name, or "Diğer" when that is null.
    /// </summary>
    public static string OdemeAdi(SatisFisiOdemesi o) => o.Tur switch
    {
        OdemeTuru.Nakit => "Nakit",
        OdemeTuru.Kart => "Kart",
        OdemeTuru.Veresiye => "Veresiye",
        OdemeTuru.YemekKarti => "Yemek kartı",
        OdemeTuru.Havale => "Havale / EFT",
        _ => o.OzelAd ?? "Diğer",
    };

    /// <summary>
    /// Pads only on the left with half the spare width and cuts longer text to g. For example,
    /// "ABC" at g=42 gets (42-3)/2 = 19 leading spaces.
    /// </summary>
    private static string Orta(string s, int g) =>
        s.Length >= g ? s[..g] : new string(' ', (g - s.Length) / 2) + s;

    private static string IkiUc(string sol, string sag, int g)
    {
        // Keeps at least one space between the two parts by cutting sol. For example, g=42 and
        // sag="125,50" gives aralik 35, so sol is padded to 36 and the line is exactly 42
        // characters.
        var aralik = g - sag.Length - 1;
        if (sol.Length > aralik) sol = sol[..Math.Max(0, aralik)];
        return sol.PadRight(g - sag.Length) + sag;
    }

    /// <summary>Termal satış/iade fişi (düz metin satırlar).</summary>
    public static IReadOnlyList<string> RuloSatirlari(SatisFisiDetayi d, FisBasligi b,
        Func<DateTime, DateTime> yerel, int g = RuloGenisligi)
    {
        var s = new List<string> { Orta(b.IsletmeAdi.ToUpper(Tr), g) };
        s.AddRange(b.UstBilgi.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => Orta(x, g)));
        s.Add(new string('-', g));
        s.Add(Orta(d.Ozet.Tur == SatisTuru.Iade ? "İADE FİŞİ" : "SATIŞ FİŞİ", g));
        // The stored time is passed through the caller's yerel converter before it is printed.
        s.Add(IkiUc("Fiş: " + d.Ozet.FisNo, yerel(d.Ozet.Tarih).ToString("dd.MM.yyyy HH:mm", Tr), g));
        s.Add("Kasiyer: " + d.Ozet.PersonelAdi +
              (d.Ozet.GarsonAdi is null ? string.Empty : " · Garson: " + d.Ozet.GarsonAdi));
        s.Add(new string('-', g));
        foreach (var k in d.Kalemler)
        {
            // Long product names are cut to the roll width, while feature lines below are added as
            // they are.
            s.Add(k.UrunAdi.Length > g ? k.UrunAdi[..g] : k.UrunAdi);
            foreach (var oz in k.Ozellikler) s.Add("  + " + oz);
            // The left part holds quantity, unit and unit price, and the line total is
            // right-aligned. IkiUc cuts the left part if the two do not fit.
            s.Add(IkiUc($"  {Miktar(k.Miktar, k.OndalikliMi)} {k.BirimKisaAd} × {Para(k.BirimFiyat)}",
                Para(k.Tutar), g));
            if (k.Indirim > 0) s.Add(IkiUc("  İndirim", "-" + Para(k.Indirim), g));
        }
        s.Add(new string('-', g));
        s.Add(IkiUc("Ara toplam", Para(d.Ozet.AraToplam), g));
        if (d.Ozet.IndirimToplam > 0) s.Add(IkiUc("İndirim", "-" + Para(d.Ozet.IndirimToplam), g));
        s.Add(IkiUc("TOPLAM", Para(d.Ozet.GenelToplam) + " TL", g));
        foreach (var o in d.Odemeler)
        {
            s.Add(IkiUc(OdemeAdi(o), Para(o.Tutar), g));
            // The pattern is false for a null ParaUstu, so change lines appear only for a positive
            // amount.
            if (o.ParaUstu is > 0) s.Add(IkiUc("  Para üstü", Para(o.ParaUstu.Value), g));
        }
        var altlar = b.AltBilgi.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
        // The blank separator line is added only when footer lines exist.
        if (altlar.Count > 0) s.Add(string.Empty);
        s.AddRange(altlar.Select(x => Orta(x, g)));
        // This disclaimer line is always the last line of a sale or return slip.
        s.Add(Orta("Bilgi fişidir; mali değeri yoktur.", g));
        return s;
    }

    /// <summary>Değişim fişi — fiyat bilgisi içermez.</summary>
    public static IReadOnlyList<string> DegisimFisiSatirlari(SatisFisiDetayi d, FisBasligi b,
        Func<DateTime, DateTime> yerel, int g = RuloGenisligi)
    {
        var s = new List<string> { Orta(b.IsletmeAdi.ToUpper(Tr), g) };
        s.AddRange(b.UstBilgi.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => Orta(x, g)));
        s.Add(new string('-', g));
        s.Add(Orta("DEĞİŞİM FİŞİ", g));
        // Only the date is shown here, with no time, unlike the sales slip.
        s.Add(IkiUc("Fiş: " + d.Ozet.FisNo, yerel(d.Ozet.Tarih).ToString("dd.MM.yyyy", Tr), g));
        s.Add(new string('-', g));
        foreach (var k in d.Kalemler)
        {
            // The name sits on the left and the quantity on the right, so a long name is cut to
            // keep the quantity on the same line.
            s.Add(IkiUc(k.UrunAdi, Miktar(k.Miktar, k.OndalikliMi) + " " + k.BirimKisaAd, g));
            foreach (var oz in k.Ozellikler) s.Add("  + " + oz);
        }
        s.Add(new string('-', g));
        s.Add(Orta("Bu fişle ürün değişimi yapılabilir.", g));
        s.Add(Orta("Fiyat bilgisi içermez.", g));
        return s;
    }

    /// <summary>Paylaşım DTO'su.</summary>
    public static PaylasilanFisDto Paylasim(SatisFisiDetayi d, FisBasligi b) => new(
        b.IsletmeAdi,
        b.UstBilgi.Where(x => !string.IsNullOrWhiteSpace(x)).ToList(),
        d.Ozet.FisNo, DateTime.SpecifyKind(d.Ozet.Tarih, DateTimeKind.Utc),
        d.Kalemler.Select(k => new PaylasilanFisSatiri(k.UrunAdi,
            Miktar(k.Miktar, k.OndalikliMi) + " " + k.BirimKisaAd,
            k.BirimFiyat, k.Indirim, k.Tutar, k.Ozellikler)).ToList(),
        d.Ozet.AraToplam, d.Ozet.IndirimToplam, d.Ozet.GenelToplam,
        d.Odemeler.Select(o => new PaylasilanFisOdemesi(OdemeAdi(o), o.Tutar)).ToList(),
        b.AltBilgi.Where(x => !string.IsNullOrWhiteSpace(x)).ToList(),
        d.Ozet.Tur == SatisTuru.Iade);

    /// <summary>A4 çıktı (MigraDoc). İadede başlık "İADE".</summary>
    public static byte[] A4Pdf(SatisFisiDetayi d, FisBasligi b, Func<DateTime, DateTime> yerel)
    {
        // Fonts are registered before the document is built and rendered.
        PdfYaziTipleri.Kaydet();
        var doc = new Document();
        doc.Info.Title = "Fiş " + d.Ozet.FisNo;
        doc.Styles[StyleNames.Normal].Font.Name = "Arial";
        doc.Styles[StyleNames.Normal].Font.Size = 10;
        var s = doc.AddSection();
        s.PageSetup.PageFormat = PageFormat.A4;
        s.PageSetup.LeftMargin = s.PageSetup.RightMargin = Unit.FromMillimeter(18);
        s.PageSetup.TopMargin = s.PageSetup.BottomMargin = Unit.FromMillimeter(16);
        var baslik = s.AddParagraph(b.IsletmeAdi);
        baslik.Format.Font.Size = 16;
        baslik.Format.Font.Bold = true;
        foreach (var satir in b.UstBilgi.Where(x => !string.IsNullOrWhiteSpace(x)))
            s.AddParagraph(satir).Format.Font.Size = 9;
        // This date is formatted with the current culture, not Tr.
        var info = s.AddParagraph((d.Ozet.Tur == SatisTuru.Iade ? "İADE" : "SATIŞ") +
            " BELGESİ · No: " + d.Ozet.FisNo + " · " + yerel(d.Ozet.Tarih).ToString("dd.MM.yyyy HH:mm"));
        info.Format.SpaceBefore = Unit.FromPoint(10);
        info.Format.SpaceAfter = Unit.FromPoint(8);
        info.Format.Font.Bold = true;

        var tbl = s.AddTable();
        tbl.Borders.Width = 0.5;
        // The widths total 174 mm, which is A4's 210 mm less the two 18 mm side margins.
        foreach (var g in new[] { 80, 22, 26, 20, 26 }) tbl.AddColumn(Unit.FromMillimeter(g));
        var bas = tbl.AddRow();
        bas.Format.Font.Bold = true;
        bas.Shading.Color = Colors.LightGray;
        // Each header text is paired with the index of the cell it goes into.
        foreach (var (baslik2, hiz) in new (string, int)[]
            { ("Ürün", 0), ("Miktar", 1), ("Birim fiyat", 2), ("İndirim", 3), ("Tutar", 4) })
            bas.Cells[hiz].AddParagraph(baslik2);
        foreach (var k in d.Kalemler)
        {
            var r = tbl.AddRow();
            var urunP = r.Cells[0].AddParagraph(k.UrunAdi);
            // Item features go on a second, italic line inside the product cell.
            if (k.Ozellikler.Count > 0)
            {
                urunP.AddLineBreak();
                urunP.AddFormattedText("+ " + string.Join(", ", k.Ozellikler), TextFormat.Italic);
            }
            r.Cells[1].AddParagraph(Miktar(k.Miktar, k.OndalikliMi) + " " + k.BirimKisaAd)
                .Format.Alignment = ParagraphAlignment.Right;
            r.Cells[2].AddParagraph(Para(k.BirimFiyat)).Format.Alignment = ParagraphAlignment.Right;
            // The discount cell is left empty when the item has no discount.
            r.Cells[3].AddParagraph(k.Indirim > 0 ? Para(k.Indirim) : string.Empty)
                .Format.Alignment = ParagraphAlignment.Right;
            r.Cells[4].AddParagraph(Para(k.Tutar)).Format.Alignment = ParagraphAlignment.Right;
        }
        var ozet = s.AddTable();
        ozet.Format.SpaceBefore = Unit.FromPoint(8);
        // The columns total 148 + 26 = 174 mm, and the 26 mm value column lines up under the item
        // table's Tutar column.
        ozet.AddColumn(Unit.FromMillimeter(148));
        ozet.AddColumn(Unit.FromMillimeter(26));
        // Adds a right-aligned label and value row to the summary table, in bold when kalin is
        // set.
        void ZetSatir(string ad, string deger, bool kalin = false)
        {
            var r = ozet.AddRow();
            r.Format.Font.Bold = kalin;
            r.Cells[0].AddParagraph(ad).Format.Alignment = ParagraphAlignment.Right;
            r.Cells[1].AddParagraph(deger).Format.Alignment = ParagraphAlignment.Right;
        }
        ZetSatir("Ara toplam", Para(d.Ozet.AraToplam));
        if (d.Ozet.IndirimToplam > 0) ZetSatir("İndirim", "-" + Para(d.Ozet.IndirimToplam));
        // The A4 total uses the ₺ sign, while the roll uses " TL".
        ZetSatir("GENEL TOPLAM (KDV dahil)", Para(d.Ozet.GenelToplam) + " ₺", true);
        foreach (var o in d.Odemeler) ZetSatir(OdemeAdi(o), Para(o.Tutar));
        // Non-blank footer lines are centered and placed after the summary table.
        foreach (var a in b.AltBilgi.Where(x => !string.IsNullOrWhiteSpace(x)))
            s.AddParagraph(a).Format.Alignment = ParagraphAlignment.Center;
        var bilgi = s.AddParagraph("Bilgi amaçlı belgedir; e-Fatura / e-Arşiv yerine geçmez.");
        bilgi.Format.Font.Size = 8;
        bilgi.Format.SpaceBefore = Unit.FromPoint(12);
        // The true argument turns on Unicode text encoding, so Turkish letters and ₺ can be
        // written into the PDF.
        var renderer = new PdfDocumentRenderer(true) { Document = doc };
        renderer.RenderDocument();
        using var ms = new MemoryStream();
        // The false argument leaves the stream open. The using block disposes it after the bytes
        // are copied out.
        renderer.PdfDocument.Save(ms, false);
        return ms.ToArray();
    }
}
