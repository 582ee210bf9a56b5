using VelnoZo.Servisler.KatalogVeCari;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.Rendering;

namespace VelnoZo.Servisler.Raporlar;

/// <summary>
/// Metin raporu → A4 PDF: Courier New ile sütun hizası korunur;
/// hizalı metin düzenleri için.
/// </summary>
public static class MetinRaporPdfUretici
{
    /// <summary>Başlık + monospace satırlar; A4 dikey.</summary>
    public static byte[] Olustur(string baslik, IReadOnlyList<string> satirlar)
    {
        ArgumentNullException.ThrowIfNull(satirlar);
        PdfYaziTipleri.Kaydet();
        var doc = new Document();
        doc.Info.Title = baslik;
        var normal = doc.Styles["Normal"];
        // A fixed-width font makes characters line up in columns exactly as they do in the text
        // layout.
        normal.Font.Name = "Courier New";        // monospace = hizalı raporlar için
        normal.Font.Size = 9;

        var bolum = doc.AddSection();
        bolum.PageSetup.PageFormat = PageFormat.A4;
        bolum.PageSetup.LeftMargin = bolum.PageSetup.RightMargin = Unit.FromMillimeter(20);
        bolum.PageSetup.TopMargin = bolum.PageSetup.BottomMargin = Unit.FromMillimeter(15);

        var p = bolum.AddParagraph(baslik);
        p.Format.Font.Name = "Arial";            // başlık orantılı fontla
        p.Format.Font.Size = 13;
        p.Format.Font.Bold = true;
        p.Format.SpaceAfter = Unit.FromPoint(8);

        foreach (var satir in satirlar)
        {
            // Boşluklar sütun hizası korunsun diye bölünmez boşluğa çevrilir.
            var metin = string.IsNullOrEmpty(satir) ? " " : satir.Replace(' ', '\u00A0');
            var s = bolum.AddParagraph(metin);
            // There is no extra space between lines, so vertical spacing matches the source text
            // one line per row.
            s.Format.SpaceAfter = 0;
        }

        var renderer = new PdfDocumentRenderer(true) { Document = doc };
        renderer.RenderDocument();
        using var ms = new MemoryStream();
        renderer.PdfDocument.Save(ms, false);
        return ms.ToArray();
    }
}
