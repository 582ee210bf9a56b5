/*
 * Builds a PDF user manual for one help audience, entirely in memory, from the shared help
 * articles. Uret sets the base and heading styles, keeps only that audience's articles, then adds
 * three sections: a cover, a contents page and the body. Each section gets A4 margins through
 * Kenarlar, and the contents and body also get a page-numbered footer through AltBilgi. The
 * chapter counter n is used by the contents loop, reset, and used again by the body loop, so
 * chapter numbers match across both sections. After the category chapters, Isletme gets a shortcut
 * table and legal text, and any other audience gets a checklist; MigraDoc then renders everything
 * and the bytes are returned.
 */
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Ortak.Belgeler;
using VelnoZo.Ortak.Yardim;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.Rendering;

namespace VelnoZo.Sunum.Belgeler;

/// <summary>
/// Kullanıcı kitapçığı üreticisi — yardım kartlarıyla aynı veriyi (<see cref="YardimMerkezi"/>) kullanan,
/// Türkçe, sade bir PDF.
/// <para>
/// İki kitap: <b>İşletme kasasında</b> çalışan kullanıcı için kitle <c>Isletme</c>; <b>Kurucu panelinde</b>
/// (müşteri, lisans, sürüm yayını, bakım, yasal) çalışan ekip için <c>Kurucu</c>. Yazı tipleri
/// <see cref="PdfYaziTipleri"/> sağlayıcısından gelir.
/// </para>
/// <para>
/// Görsel: ekran görüntüsü yok; kapakta <see cref="MarkaGorseli"/>, içerikte metin. Kasa kitabında klavye
/// kısayolları iki sütunlu bir tabloda.
/// </para>
/// </summary>
public static class KitapcikUretici
{
    /// <summary>
    /// Fixed file names so each audience's manual always saves under the same name; the
    /// Isletme audience maps to the first, every other audience to the second.
    /// </summary>
    public const string IsletmeDosyaAdi = "VelnoZo_Isletme_Kullanim_Kitapcigi.pdf";
    public const string KurucuDosyaAdi = "VelnoZo_Kurucu_Yonetim_Kitapcigi.pdf";

    /// <summary>
    /// Vurgu is the accent colour for headings, step numbers and the tip border; Soluk is the muted
    /// colour for summaries, subtitles and footers.
    /// </summary>
    private static readonly Color Vurgu = new(29, 78, 216), Soluk = new(71, 85, 105);

    // Kart içeriğine sadık klavye kısayolları.
    private static readonly (string Tus, string Aciklama)[] Kisayollar =
    [
        ("F1", "Nakit ile kapat"), ("F2", "Kart ile kapat"), ("F3", "İptal / İade"), ("F4", "Ürün ara"),
        ("F5", "Bilgi fişi"), ("F6", "Miktar / gramaj"), ("F7", "Vardiya aç"), ("F8", "Fişi yeniden yazdır"),
        ("F9", "İndirim"), ("F10", "Yönetim paneli"), ("F11", "Veresiye satış"),
        ("Ctrl+D", "Diğer ödeme (Ticket, Sodexo…)"), ("Ctrl+E", "Özellik düzenle"), ("Ctrl+L", "Çıkış"),
        ("Del", "Seçili satırı sil"), ("+ / −", "Seçili satırın miktarını artır / azalt"),
        ("↑ / ↓", "Satırlar arasında gezin")
    ];

    /// <summary>
    /// Builds the whole manual in memory and returns the PDF bytes. Any audience other than
    /// Isletme gets the founder layout, closing with the checklist instead of shortcuts and
    /// legal notes.
    /// </summary>
    public static byte[] Uret(YardimKitlesi kitle, string surum, DateTime tarih)
    {
        // Runs on every call and before the styles below name the Arial font, which has to be
        // resolved when the document is rendered.
        PdfYaziTipleri.Kaydet(); // PDF yazı tipi sağlayıcısını kaydeder.
        var belge = new Document();
        // The same Isletme-or-other choice is repeated for the cover title, the subtitle and the
        // footer text, so a new audience falls into the founder wording everywhere.
        belge.Info.Title = kitle == YardimKitlesi.Isletme ? "VelnoZo İşletme Kullanım Kitapçığı" : "VelnoZo Kurucu Yönetim Kitapçığı";
        belge.Info.Author = "VelnoZo";

        // Changing the Normal style sets the base font and spacing for every paragraph that has no
        // style of its own.
        var normal = belge.Styles["Normal"];
        normal.Font.Name = "Arial";
        normal.Font.Size = 10.5;
        normal.ParagraphFormat.SpaceAfter = Unit.FromPoint(4);

        var h1 = belge.Styles["Heading1"];
        h1.Font.Size = 20;
        h1.Font.Bold = true;
        h1.Font.Color = Vurgu;
        h1.ParagraphFormat.SpaceBefore = Unit.FromPoint(6);
        h1.ParagraphFormat.SpaceAfter = Unit.FromPoint(10);
        // This page break is what starts each category chapter on a new page in the body.
        h1.ParagraphFormat.PageBreakBefore = true;
        // Outline levels turn chapter and article headings into PDF bookmark entries.
        h1.ParagraphFormat.OutlineLevel = OutlineLevel.Level1;
        var h2 = belge.Styles["Heading2"];
        h2.Font.Size = 14;
        h2.Font.Bold = true;
        h2.ParagraphFormat.SpaceBefore = Unit.FromPoint(14);
        h2.ParagraphFormat.SpaceAfter = Unit.FromPoint(4);
        // KeepWithNext stops an article title from being stranded at the bottom of a page, away
        // from its summary.
        h2.ParagraphFormat.KeepWithNext = true;
        h2.ParagraphFormat.OutlineLevel = OutlineLevel.Level2;

        // Yalnızca bu kitlenin makaleleri.
        var makaleler = YardimMerkezi.Tumu.Where(m => m.Kitle == kitle).ToList();
        // This one ordered list drives both the contents and the body loops, so their chapter
        // order and numbering stay the same.
        var kategoriler = makaleler.Select(m => m.Kategori).Distinct().ToList();

        // 1) Kapak.
        var kapak = belge.AddSection();
        Kenarlar(kapak);
        var logoSatiri = kapak.AddParagraph();
        // The 6 cm gap pushes the logo well down the cover page.
        logoSatiri.Format.SpaceBefore = Unit.FromCentimeter(6);
        var logo = logoSatiri.AddImage(MigraGorsel.Kaynak(MarkaGorseli.MigraDocKaynagi));
        logo.Width = Unit.FromCentimeter(9);
        // Only the width is set, so locking the ratio scales the height to match.
        logo.LockAspectRatio = true;
        var baslik = kapak.AddParagraph(kitle == YardimKitlesi.Isletme ? "İşletme Kullanım Kitapçığı" : "Kurucu Yönetim Kitapçığı");
        baslik.Format.Font.Size = 22;
        var altBaslik = kapak.AddParagraph(kitle == YardimKitlesi.Isletme
            ? "Kasa programı (hızlı satış, masa, kafe), yönetim paneli, web paneli, QR menü ve garson ekranı için adım adım rehber."
            : "Kurucu paneli: müşteri ve lisans yönetimi, sürüm yayınlama, duyurular, güvenlik, bakım ve yasal ayarlar.");
        altBaslik.Format.Font.Color = Soluk;
        altBaslik.Format.SpaceBefore = Unit.FromPoint(12);
        var surumSatiri = kapak.AddParagraph($"Sürüm {surum} · {tarih:dd.MM.yyyy}");
        surumSatiri.Format.Font.Color = Soluk;
        surumSatiri.Format.SpaceBefore = Unit.FromCentimeter(8);

        // 2) İçindekiler.
        var icindekiler = belge.AddSection();
        // The cover gets margins but no footer; only the contents and body sections carry page
        // numbers.
        Kenarlar(icindekiler);
        AltBilgi(icindekiler, kitle);
        // Formatted by hand rather than with Heading1, so this heading neither forces an extra
        // page break nor adds a bookmark entry.
        var icBaslik = icindekiler.AddParagraph("İçindekiler");
        icBaslik.Format.Font.Size = 20;
        icBaslik.Format.Font.Bold = true;
        icBaslik.Format.Font.Color = Vurgu;
        icBaslik.Format.SpaceAfter = Unit.FromPoint(12);
        // After the loop, n is one more than the number of categories: with 3 categories the lines
        // read 1 to 3, and the extra chapter becomes "4.".
        var n = 1;
        foreach (var kat in kategoriler)
        {
            var kategoriSatiri = icindekiler.AddParagraph($"{n++}. {kat}");
            kategoriSatiri.Format.Font.Bold = true;
            kategoriSatiri.Format.SpaceBefore = Unit.FromPoint(6);
            // Each category scans the filtered list again. When the audience has no articles, the
            // page shows only the heading, plus an Isletme chapter numbered 1.
            foreach (var m in makaleler.Where(m => m.Kategori == kat))
                icindekiler.AddParagraph("    • " + m.Baslik).Format.Font.Color = Soluk;
        }
        if (kitle == YardimKitlesi.Isletme)
        {
            var yasalSatiri = icindekiler.AddParagraph($"{n}. Klavye kısayolları ve yasal bilgiler");
            yasalSatiri.Format.Font.Bold = true;
            yasalSatiri.Format.SpaceBefore = Unit.FromPoint(6);
        }

        // 3) İçerik — her kategori yeni sayfa; her makale: başlık, özet, numaralı adımlar, varsa ipucu.
        var icerik = belge.AddSection();
        Kenarlar(icerik);
        AltBilgi(icerik, kitle);
        // Reset so that body chapter numbers match the ones printed on the contents page.
        n = 1;
        foreach (var kat in kategoriler)
        {
            icerik.AddParagraph($"{n++}. {kat}", "Heading1");
            foreach (var m in makaleler.Where(m => m.Kategori == kat))
            {
                icerik.AddParagraph(m.Baslik, "Heading2");
                var ozet = icerik.AddParagraph(m.Ozet);
                ozet.Format.Font.Italic = true;
                ozet.Format.Font.Color = Soluk;
                ozet.Format.SpaceAfter = Unit.FromPoint(6);
                var adimSayi = 1;
                foreach (var ad in m.Adimlar)
                {
                    var p = icerik.AddParagraph();
                    // A 0.7 cm left indent with a −0.7 cm first line makes a hanging indent: the
                    // number sits at the margin and wrapped lines line up under the step text.
                    p.Format.LeftIndent = Unit.FromCentimeter(0.7);
                    p.Format.FirstLineIndent = Unit.FromCentimeter(-0.7);
                    var no = p.AddFormattedText($"{adimSayi++}.  ");
                    no.Bold = true;
                    no.Color = Vurgu;
                    p.AddText(ad);
                }
                // Articles with no tip get no shaded box.
                if (m.Ipucu is { } ipucu)
                {
                    var kutu = icerik.AddParagraph("İpucu: " + ipucu);
                    kutu.Format.Shading.Color = new Color(236, 254, 255);
                    kutu.Format.Borders.Left.Width = 2;
                    kutu.Format.Borders.Left.Color = Vurgu;
                    kutu.Format.LeftIndent = Unit.FromPoint(6);
                    kutu.Format.SpaceBefore = Unit.FromPoint(6);
                }
            }
        }
        if (kitle == YardimKitlesi.Isletme)
        {
            icerik.AddParagraph($"{n}. Klavye kısayolları ve yasal bilgiler", "Heading1");
            icerik.AddParagraph("Hızlı satış ekranı kısayolları", "Heading2");
            // Klavye kısayolu tablosu.
            var tablo = icerik.AddTable();
            tablo.Borders.Width = 0.4;
            tablo.Borders.Color = new Color(203, 213, 225);
            // The two columns total 16 cm, which fits inside the 16.6 cm text width left on A4 (21
            // cm minus two 2.2 cm margins).
            tablo.AddColumn(Unit.FromCentimeter(3.2));
            tablo.AddColumn(Unit.FromCentimeter(12.8));
            foreach (var (tus, aciklama) in Kisayollar)
            {
                var satir = tablo.AddRow();
                satir.Cells[0].AddParagraph(tus).Format.Font.Bold = true;
                satir.Cells[1].AddParagraph(aciklama);
            }
            icerik.AddParagraph("Yasal bilgiler", "Heading2");
            icerik.AddParagraph("Kullanıcı Sözleşmesi, KVKK Aydınlatma Metni, Çerez Politikası ve Mesafeli Satış Sözleşmesi'nin güncel sürümleri web sitemizin /yasal sayfasındadır. Kasaya girdiğiniz müşteri ve personel verileri bakımından veri sorumlusu işletmenizdir; VelnoZo bu verileri yalnızca hizmeti sunmak için veri işleyen olarak işler.");
        }
        else
        {
            // Uses the same n as the contents page, although the contents only list this chapter
            // for the Isletme audience.
            icerik.AddParagraph($"{n}. Yayın öncesi kontrol listesi", "Heading1");
            foreach (var madde in new[]
            {
                "Web 'Yasal' ayarına şirket unvanı, adres, MERSİS, KEP ve KVKK e-posta adresini girin; metinleri bir hukukçuya kontrol ettirin.",
                "Lisans imza anahtarını (Bulut:LisansOzelAnahtarPem) güvenli bir yerde saklayın ve yedekleyin.",
                "Ödeme sağlayıcısının (iyzico / PayTR) canlı anahtarlarını girin; simülasyon ödemesini kapatın.",
                "Kurucu güvenlik kodunu tanımlayın; kurucu hesabının parolasını değiştirin.",
                "Kurulum paketini canlı bulut ve web adresleriyle oluşturun (araclar/kurulum/kurulum-olustur.ps1).",
                "İlk sürümü yükleyip yayınlayın; bir test kasasında güncellemeyi deneyin."
            })
            {
                // Uses the same hanging indent as the numbered steps, with an empty-box character
                // in place of the number.
                var p = icerik.AddParagraph("☐  " + madde);
                p.Format.LeftIndent = Unit.FromCentimeter(0.7);
                p.Format.FirstLineIndent = Unit.FromCentimeter(-0.7);
            }
        }

        // Rendering happens only after the whole document is built, and this is when the
        // page-number fields in the footers get their values.
        var renderer = new PdfDocumentRenderer { Document = belge };
        renderer.RenderDocument();

        using var ms = new MemoryStream();
        // Passing false leaves the stream open, so the bytes can still be read from it. The using
        // statement disposes it after ToArray.
        renderer.PdfDocument.Save(ms, false);
        return ms.ToArray();
    }

    private static void Kenarlar(Section s)
    {
        // Each section gets a clone of the document's default page setup, so the margins set here
        // apply to that section alone.
        s.PageSetup = s.Document.DefaultPageSetup.Clone();
        s.PageSetup.PageFormat = PageFormat.A4;
        s.PageSetup.LeftMargin = s.PageSetup.RightMargin = Unit.FromCentimeter(2.2);
        s.PageSetup.TopMargin = Unit.FromCentimeter(2.2);
        s.PageSetup.BottomMargin = Unit.FromCentimeter(2.4);
    }

    private static void AltBilgi(Section s, YardimKitlesi kitle)
    {
        // The primary footer shows the page text, then the current page field, a slash and the
        // total page-count field.
        var p = s.Footers.Primary.AddParagraph();
        p.Format.Font.Size = 8.5;
        p.Format.Font.Color = Soluk;
        p.AddText(kitle == YardimKitlesi.Isletme ? "VelnoZo İşletme Kullanım Kitapçığı · Sayfa " : "VelnoZo Kurucu Yönetim Kitapçığı · Sayfa ");
        p.AddPageField();
        p.AddText(" / ");
        p.AddNumPagesField();
        p.Format.Alignment = ParagraphAlignment.Center;
    }
}
