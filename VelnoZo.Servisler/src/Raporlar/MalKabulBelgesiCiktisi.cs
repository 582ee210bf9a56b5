/*
 * Renders one goods-receipt record two ways: Metin returns 42-character plain-text lines, and Pdf
 * builds an A4 MigraDoc document and returns the rendered PDF bytes. Both use the same helpers.
 * Amounts held in kuruş go through ParaBicimi.Sayi, quantities held in thousandths are divided by
 * 1000, and VAT rates held in hundredths of a percent are divided by 100. Dates pass through a
 * caller-supplied UTC-to-local function. Subtotal, VAT breakdown and grand total are printed as
 * the record carries them and are not recomputed here.
 */
using System.Globalization;
using VelnoZo.Ortak;
using VelnoZo.Servisler.KatalogVeCari;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;

namespace VelnoZo.Servisler.Raporlar;

/// <summary>
/// Mal kabul belgesi çıktısı: metin önizleme ve A4 PDF.
/// Belgede KDV dökümü oranlara göre ayrı gösterilir.
/// </summary>
public static class MalKabulBelgesiCiktisi
{
    /// <summary>
    /// Turkish culture makes every number and date here use a comma as the decimal separator.
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>
    /// Amounts stay whole kuruş as a long until this final formatting step.
    /// </summary>
    private static string Para(long kurus) => ParaBicimi.Sayi(kurus);

    /// <summary>Miktar: binde birimden; ondalıklı ürünlerde en çok üç hane
    /// ("2500" → "2,5"), diğerlerinde tam sayı.</summary>
    public static string Miktar(long binde, bool ondalikli) =>
        ((decimal)binde / 1000m).ToString(ondalikli ? "0.###" : "0", Tr);

    /// <summary>
    /// The rate is stored in hundredths of a percent: 2000 → 20 → "%20", and 150 → 1.5 → "%1,5".
    /// </summary>
    public static string Oran(int kdvOrani) =>
        "%" + ((decimal)kdvOrani / 100).ToString("0.##", Tr);

    /// <summary>
    /// Conversion happens before formatting, so the printed day is the local day, which can differ
    /// from the UTC day near midnight.
    /// </summary>
    private static string Tarih(DateTime utc, Func<DateTime, DateTime> yerel) =>
        yerel(utc).ToString("dd.MM.yyyy", Tr);

    /// <summary>Düz metin hali (42 karakter genişlik).
    /// <paramref name="yerelZaman"/> Null ise UTC→yerel.</summary>
    public static IReadOnlyList<string> Metin(MalKabulBelgeDetayi d, Func<DateTime, DateTime>? yerelZaman = null)
    {
        ArgumentNullException.ThrowIfNull(d);
        // Forcing Kind to Utc makes ToLocalTime convert the value even if it arrives marked Local.
        yerelZaman ??= u => DateTime.SpecifyKind(u, DateTimeKind.Utc).ToLocalTime();
        // This width is used for the separator rules and for every IkiUc call, so all lines come
        // out the same length.
        const int g = 42;
        var s = new List<string> { $"Tedarikçi: {d.TedarikciAdi}" };
        // An empty tax-info string adds no line.
        if (d.VergiBilgisi.Length > 0) s.Add(d.VergiBilgisi);
        s.Add($"Belge no : {d.BelgeNo}");
        s.Add($"Tarih    : {Tarih(d.BelgeTarihi, yerelZaman)}");
        if (!string.IsNullOrWhiteSpace(d.PersonelAdi)) s.Add($"Teslim alan: {d.PersonelAdi}");
        s.Add(new string('-', g));
        foreach (var k in d.Satirlar)
        {
            s.Add($"{k.SiraNo}. {k.UrunAdi}");
            // Each item takes two lines: its number and name, then quantity, unit, unit price and
            // rate on the left, with the line total right-aligned.
            s.Add(IkiUc($"   {Miktar(k.Miktar, k.OndalikliMi)} {k.BirimKisaAd} × {Para(k.BirimFiyat)} ({Oran(k.KdvOrani)})",
                        Para(k.SatirToplami), g));
        }
        s.Add(new string('-', g));
        s.Add(IkiUc("Ara toplam (KDV hariç)", Para(d.AraToplam), g));
        // One line per VAT rate, showing that rate's taxable base in parentheses and its VAT on
        // the right.
        foreach (var h in d.KdvDokumu)
            s.Add(IkiUc($"KDV {Oran(h.KdvOrani)} (matrah {Para(h.Matrah)})", Para(h.Kdv), g));
        s.Add(IkiUc("GENEL TOPLAM", Para(d.GenelToplam), g));
        s.Add($"{d.Satirlar.Count} kalem");
        return s;
    }

    /// <summary>Sol metin sola, sağ metin sağa; sol sığmazsa kısaltılır,
    /// sağdaki tutar her zaman görünür kalır.</summary>
    private static string IkiUc(string sol, string sag, int genislik)
    {
        // Room left for the left text, keeping at least one space before the amount. Example:
        // width 42 and "1.250,00" (8 chars) give 33, so a 40-char label becomes 32 chars plus "…",
        // padded to 34, plus 8 = 42.
        var uygun = genislik - sag.Length - 1;
        if (sol.Length > uygun)
            sol = uygun > 1 ? sol[..(uygun - 1)] + "…" : string.Empty;
        return sol.PadRight(genislik - sag.Length) + sag;
    }

    /// <summary>A4 PDF (MigraDoc). <paramref name="yerelZaman"/>
    /// Null ise UTC→yerel.</summary>
    public static byte[] Pdf(MalKabulBelgeDetayi d, string isletmeAdi,
                             Func<DateTime, DateTime>? yerelZaman = null)
    {
        ArgumentNullException.ThrowIfNull(d);
        yerelZaman ??= u => DateTime.SpecifyKind(u, DateTimeKind.Utc).ToLocalTime();
        // Font setup runs before any document is built or rendered.
        PdfYaziTipleri.Kaydet();
        var doc = new Document();
        doc.Info.Title = "Mal Kabul " + d.BelgeNo;
        var normal = doc.Styles["Normal"];
        normal.Font.Name = "Arial";
        normal.Font.Size = 9;

        var bolum = doc.AddSection();
        bolum.PageSetup.PageFormat = PageFormat.A4;
        // Margins of 18 mm on each side leave 174 mm of A4's 210 mm. Every table below sums its
        // columns to exactly 174 mm: 100+74, 8+62+22+24+14+26+18, and 104+44+26.
        bolum.PageSetup.LeftMargin = bolum.PageSetup.RightMargin = Unit.FromMillimeter(18);
        bolum.PageSetup.TopMargin = bolum.PageSetup.BottomMargin = Unit.FromMillimeter(15);

        var baslik = bolum.AddTable();
        baslik.AddColumn(Unit.FromMillimeter(100));
        baslik.AddColumn(Unit.FromMillimeter(74));
        var br = baslik.AddRow();
        // A blank business name falls back to a fixed label.
        var isim = br.Cells[0].AddParagraph(string.IsNullOrWhiteSpace(isletmeAdi) ? "BRARITOR" : isletmeAdi);
        isim.Format.Font.Size = 13;
        isim.Format.Font.Bold = true;
        var tur = br.Cells[1].AddParagraph("MAL KABUL BELGESİ");
        tur.Format.Alignment = ParagraphAlignment.Right;
        tur.Format.Font.Size = 13;
        tur.Format.Font.Bold = true;
        var alt = br.Cells[1].AddParagraph("(alış faturası / irsaliye kaydı)");
        alt.Format.Alignment = ParagraphAlignment.Right;
        alt.Format.Font.Size = 8;
        // An empty paragraph used only as vertical spacing between tables.
        bolum.AddParagraph().Format.SpaceAfter = Unit.FromPoint(6);

        var kutu = bolum.AddTable();
        kutu.Borders.Width = 0.5;
        kutu.AddColumn(Unit.FromMillimeter(100));   // tedarikçi
        kutu.AddColumn(Unit.FromMillimeter(74));    // belge künyesi
        var satir = kutu.AddRow();
        satir.TopPadding = satir.BottomPadding = Unit.FromPoint(3);
        var sol = satir.Cells[0];
        var solEtiket = sol.AddParagraph("TEDARİKÇİ");
        solEtiket.Format.Font.Size = 7;
        solEtiket.Format.Font.Bold = true;
        var tedarikci = sol.AddParagraph(d.TedarikciAdi);
        tedarikci.Format.Font.Bold = true;
        tedarikci.Format.Font.Size = 10;
        if (d.VergiBilgisi.Length > 0) sol.AddParagraph(d.VergiBilgisi);
        if (!string.IsNullOrWhiteSpace(d.TedarikciAdres)) sol.AddParagraph(d.TedarikciAdres);
        if (!string.IsNullOrWhiteSpace(d.TedarikciTelefon)) sol.AddParagraph("Tel: " + d.TedarikciTelefon);

        var sag = satir.Cells[1];
        // Adds a "label: value" paragraph with a bold label to the right-hand cell it captures.
        void Kiye(string ad, string deger)
        {
            var p = sag.AddParagraph();
            p.AddFormattedText(ad + ": ", TextFormat.Bold);
            p.AddText(deger);
        }
        Kiye("Belge no", d.BelgeNo);
        Kiye("Belge tarihi", Tarih(d.BelgeTarihi, yerelZaman));
        // The registration time appears only when OnayZamani has a value, and it includes hours
        // and minutes.
        if (d.OnayZamani is { } oz) Kiye("Kayıt", yerelZaman(oz).ToString("dd.MM.yyyy HH:mm", Tr));
        if (!string.IsNullOrWhiteSpace(d.PersonelAdi)) Kiye("Teslim alan", d.PersonelAdi);

        bolum.AddParagraph().Format.SpaceAfter = Unit.FromPoint(6);

        var tablo = bolum.AddTable();
        tablo.Borders.Width = 0.5;
        // Widths and headers must stay the same length. The header loop counts baslikA, while the
        // row alignment loop counts mm.
        double[] mm = [8, 62, 22, 24, 14, 26, 18];
        string[] baslikA = ["#", "Ürün", "Miktar", "Birim fiyat", "KDV", "Tutar (KDV hariç)", "KDV tutarı"];
        foreach (var g in mm) tablo.AddColumn(Unit.FromMillimeter(g));
        var hr = tablo.AddRow();
        // Marks the header row to repeat at the top of each page when the item table breaks across
        // pages.
        hr.HeadingFormat = true;
        hr.Format.Font.Bold = true;
        hr.Shading.Color = Colors.LightGray;
        for (var i = 0; i < baslikA.Length; i++)
        {
            hr.Cells[i].AddParagraph(baslikA[i]);
            // Columns from index 2 onward hold numbers, so they are right-aligned in both the
            // header and the item rows.
            if (i >= 2) hr.Cells[i].Format.Alignment = ParagraphAlignment.Right;
        }
        foreach (var k in d.Satirlar)
        {
            var r = tablo.AddRow();
            r.Cells[0].AddParagraph(k.SiraNo.ToString(Tr));
            r.Cells[1].AddParagraph(k.UrunAdi);
            // The barcode goes in the product cell as a second, smaller paragraph under the name.
            if (!string.IsNullOrWhiteSpace(k.Barkod))
                r.Cells[1].AddParagraph(k.Barkod).Format.Font.Size = 7;
            r.Cells[2].AddParagraph(Miktar(k.Miktar, k.OndalikliMi) + " " + k.BirimKisaAd);
            r.Cells[3].AddParagraph(Para(k.BirimFiyat));
            r.Cells[4].AddParagraph(Oran(k.KdvOrani));
            r.Cells[5].AddParagraph(Para(k.SatirToplami));
            r.Cells[6].AddParagraph(Para(k.KdvTutari));
            for (var i = 2; i < mm.Length; i++)
                r.Cells[i].Format.Alignment = ParagraphAlignment.Right;
        }

        bolum.AddParagraph().Format.SpaceAfter = Unit.FromPoint(6);
        var top = bolum.AddTable();
        top.AddColumn(Unit.FromMillimeter(104));   // boş
        top.AddColumn(Unit.FromMillimeter(44));    // etiket
        top.AddColumn(Unit.FromMillimeter(26));    // tutar
        // Puts the label in the middle column and the amount with ₺ in the right column, leaving
        // the first column empty to push both to the right edge. Bold rows also get a top border
        // as a rule line.
        void Toplam(string ad, long tutar, bool kalin = false)
        {
            var r = top.AddRow();
            var et = r.Cells[1].AddParagraph(ad);
            et.Format.Alignment = ParagraphAlignment.Right;
            et.Format.Font.Bold = kalin;
            var kr = r.Cells[2].AddParagraph(Para(tutar) + " ₺");
            kr.Format.Alignment = ParagraphAlignment.Right;
            kr.Format.Font.Bold = kalin;
            if (kalin)
            {
                r.Cells[1].Borders.Top.Width = 0.75;
                r.Cells[2].Borders.Top.Width = 0.75;
            }
        }
        Toplam("Ara toplam (KDV hariç)", d.AraToplam);
        // One row per VAT rate; unlike the text version, the taxable base is not shown.
        foreach (var h in d.KdvDokumu)
            Toplam("KDV " + Oran(h.KdvOrani), h.Kdv);
        Toplam("GENEL TOPLAM", d.GenelToplam, kalin: true);

        if (!string.IsNullOrWhiteSpace(d.Aciklama))
        {
            var acik = bolum.AddParagraph("Açıklama: " + d.Aciklama);
            acik.Format.SpaceBefore = Unit.FromPoint(8);
        }
        var dip = bolum.AddParagraph(
            $"{d.Satirlar.Count} kalem · Bu belge VelnoZo'ta kayıtlı mal kabulün dökümüdür; tedarikçi faturasının yerine geçmez.");
        dip.Format.SpaceBefore = Unit.FromPoint(12);
        dip.Format.Font.Size = 7;

        // The true argument selects Unicode text encoding, so Turkish letters and ₺ are kept.
        var renderer = new PdfDocumentRenderer(true) { Document = doc };
        renderer.RenderDocument();
        using var ms = new MemoryStream();
        // Passing false leaves the stream open so ToArray can read it afterwards.
        renderer.PdfDocument.Save(ms, false);
        return ms.ToArray();
    }
}
