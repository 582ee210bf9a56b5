/*
 * Builds a receipt PDF from a sale detail on an 80 mm wide page and returns the rendered bytes.
 * Olustur sets up a MigraDocCore document and estimates the page height from the number of lines
 * it expects. It then writes centered header paragraphs, an item table, and a totals table that
 * also lists payments. Footer lines and a fixed notice come last. Both local helpers append to the
 * same section, and q writes only into the totals table.
 */
using System.Globalization;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;

namespace VelnoZo.Servisler.Raporlar;

/// <summary>Fiş detayından 80 mm genişlikte, içeriğe göre uzunlukta PDF üretir.</summary>
public static class FisPdfUretici
{
    /// <summary>
    /// Dates are formatted with this fixed culture, so the receipt looks the same whatever the
    /// server's culture is.
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");
    private static string Para(long kurus) => VelnoZo.Ortak.ParaBicimi.Sayi(kurus);
    private static string Miktar(long binde, bool ondalikli) => FisBelgeleri.Miktar(binde, ondalikli);
    private static string OdemeAdi(SatisFisiOdemesi o) => FisBelgeleri.OdemeAdi(o);

    public static byte[] Olustur(SatisFisiDetayi d, string isletmeAdi,
        IReadOnlyList<string>? ustBilgi = null, IReadOnlyList<string>? altBilgi = null,
        Func<DateTime, DateTime>? yerelZaman = null)
    {
        ArgumentNullException.ThrowIfNull(d);
        PdfYaziTipleri.Kaydet();
        // By default the stored time is treated as UTC whatever its Kind says, then converted to
        // the server's local zone.
        yerelZaman ??= u => DateTime.SpecifyKind(u, DateTimeKind.Utc).ToLocalTime();
        var doc = new Document { Info = { Title = "Fiş " + d.Ozet.FisNo } };
        var normal = doc.Styles["Normal"]!;
        normal.Font.Name = "Arial";
        normal.Font.Size = 8;
        var bolum = doc.AddSection();
        bolum.PageSetup.PageWidth = Unit.FromMillimeter(80);
        // Termal rulo için boy, fiş içeriğine göre belirlenir (makul üst sınırla).
        var satirSayisi = d.Kalemler.Count + d.Kalemler.Sum(k => k.Ozellikler.Count > 0 ? 1 : 0)
                        + d.Odemeler.Count + (ustBilgi?.Count ?? 0) + (altBilgi?.Count ?? 0);
        // Example: 3 items (one with options) and 2 payments give 6 lines, so 110 + 36 = 146 mm.
        // With no lines the 110 mm result is raised to 140 mm. Very long receipts stop at 1000 mm.
        bolum.PageSetup.PageHeight = Unit.FromMillimeter(Math.Clamp(110 + satirSayisi * 6, 140, 1000));
        bolum.PageSetup.LeftMargin = bolum.PageSetup.RightMargin = Unit.FromMillimeter(4);
        bolum.PageSetup.TopMargin = bolum.PageSetup.BottomMargin = Unit.FromMillimeter(5);
        // Declared before q so that q can capture it. The compiler requires it to be assigned
        // before any call to q, which is why every q call follows its assignment at the totals
        // table.
        Table toplam;

        Paragraph p(string metin, bool kalin = false, double boyut = 8)
        {
            var par = bolum.AddParagraph(metin);
            par.Format.Alignment = ParagraphAlignment.Center;
            par.Format.Font.Bold = kalin;
            par.Format.Font.Size = Unit.FromPoint(boyut);
            return par;
        }
        void q(string ad, string deger, bool kalin = false, bool ustCizgi = false)
        {
            var r = toplam.AddRow();
            if (ustCizgi) r.Borders.Top.Width = Unit.FromPoint(0.5);
            r.Format.Font.Bold = kalin;
            r.Cells[0].AddParagraph(ad);
            r.Cells[1].AddParagraph(deger).Format.Alignment = ParagraphAlignment.Right;
        }

        // A blank business name falls back to a fixed title.
        p(string.IsNullOrWhiteSpace(isletmeAdi) ? "BRARITOR" : isletmeAdi, true, 11);
        // A null header list adds nothing, and blank entries are skipped.
        foreach (var bilgi in ustBilgi ?? [])
            if (!string.IsNullOrWhiteSpace(bilgi)) p(bilgi);
        p(d.Ozet.Tur == SatisTuru.Iade ? "İADE FİŞİ" : "SATIŞ FİŞİ", true, 9).Format.SpaceBefore = Unit.FromPoint(4);
        p("Fiş no: " + d.Ozet.FisNo + "   Kasa: " + d.Ozet.KasaKodu);
        p(yerelZaman(d.Ozet.Tarih).ToString("dd.MM.yyyy HH:mm:ss", Tr));
        p("Kasiyer: " + d.Ozet.PersonelAdi + (d.Ozet.GarsonAdi != null ? "   Garson: " + d.Ozet.GarsonAdi : string.Empty)).Format.SpaceAfter = Unit.FromPoint(4);

        var tablo = bolum.AddTable();
        tablo.Borders.Visible = false;
        // The widths 38 + 14 + 20 add up to 72 mm, the 80 mm page minus the two 4 mm margins.
        tablo.AddColumn(Unit.FromMillimeter(38));
        tablo.AddColumn(Unit.FromMillimeter(14));
        tablo.AddColumn(Unit.FromMillimeter(20));
        var baslik = tablo.AddRow();
        baslik.Format.Font.Bold = true;
        baslik.Borders.Bottom.Width = Unit.FromPoint(0.5);
        baslik.Cells[0].AddParagraph("Ürün");
        baslik.Cells[1].AddParagraph("Miktar").Format.Alignment = ParagraphAlignment.Right;
        baslik.Cells[2].AddParagraph("Tutar").Format.Alignment = ParagraphAlignment.Right;
        foreach (var k in d.Kalemler)
        {
            var r = tablo.AddRow();
            var hucre = r.Cells[0].AddParagraph(k.UrunAdi);
            if (k.Ozellikler.Count > 0)
            {
                hucre.AddLineBreak();
                hucre.AddFormattedText("+ " + string.Join(", ", k.Ozellikler), TextFormat.NotItalic);
            }
            if (k.Indirim > 0)
            {
                hucre.AddLineBreak();
                hucre.AddText("İndirim -" + Para(k.Indirim));
            }
            // The quantity cell holds two lines: the quantity with its unit, then the unit price.
            r.Cells[1].AddParagraph(Miktar(k.Miktar, k.OndalikliMi) + " " + k.BirimKisaAd + "\n× " + Para(k.BirimFiyat)).Format.Alignment = ParagraphAlignment.Right;
            r.Cells[2].AddParagraph(Para(k.Tutar)).Format.Alignment = ParagraphAlignment.Right;
        }
        toplam = bolum.AddTable();
        toplam.Borders.Visible = false;
        // These 48 + 24 mm also fill the 72 mm printable width.
        toplam.AddColumn(Unit.FromMillimeter(48));
        toplam.AddColumn(Unit.FromMillimeter(24));
        q("Ara toplam", Para(d.Ozet.AraToplam), ustCizgi: true);
        if (d.Ozet.IndirimToplam > 0) q("İndirim", "-" + Para(d.Ozet.IndirimToplam));
        // Only the grand total carries the currency sign.
        q("TOPLAM", Para(d.Ozet.GenelToplam) + " ₺", true);
        foreach (var o in d.Odemeler)
        {
            q(OdemeAdi(o), Para(o.Tutar));
            // The cash received row appears whenever a value is set, while change is shown only
            // when it is positive.
            if (o.AlinanNakit is { } n) q("  Alınan", Para(n));
            if (o.ParaUstu is { } pu && pu > 0) q("  Para üstü", Para(pu));
        }
        var dipBilgi = altBilgi?.Where(s => !string.IsNullOrWhiteSpace(s)).ToList() ?? [];
        // An empty paragraph separates footer lines from the totals, and it is added only when
        // such lines exist.
        if (dipBilgi.Count > 0) p(string.Empty);
        foreach (var satir in dipBilgi) p(satir);
        p("Bilgi amaçlı fiş görüntüsüdür; mali değeri yoktur.", false, 6).Format.SpaceBefore = Unit.FromPoint(6);

        // The true argument selects Unicode encoding, so Turkish letters and ₺ render.
        var renderer = new PdfDocumentRenderer(true) { Document = doc };
        renderer.RenderDocument();
        using var ms = new MemoryStream();
        // The false argument leaves the stream open, and ToArray then copies the bytes before the
        // using disposes the stream.
        renderer.PdfDocument.Save(ms, false);
        return ms.ToArray();
    }
}
