/*
 * Builds a complete user-guide PDF for one audience and returns it as a byte array. Uret sets up
 * styles, then adds a cover section, a table-of-contents section and one body section. The body
 * section holds every part and chapter from KilavuzIcerigi.Kisimlar. The shared naming scheme in
 * Yer ties things together: part and chapter headings carry bookmarks with these names, and both
 * the table of contents and the "İlgili bölümler" lines link to the same names. Images are PNG
 * files looked up by name in an optional folder and sized from their own header. Missing or
 * unreadable files become a visible placeholder instead.
 */
using VelnoZo.Ortak.Belgeler;
using VelnoZo.Servisler.KatalogVeCari;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using Doc = MigraDocCore.DocumentObjectModel.Document;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;

namespace VelnoZo.Sunum.Belgeler;

/// <summary>
/// VelnoZo kullanım kılavuzunu MigraDoc ile PDF'e döker: kapak, içindekiler
/// (iç bağlantılı), büyük resimli anlatım, numaralı işaret açıklamaları, madde
/// listeleri ve ipuçları. Görseller PNG dosyalarından PDF'in içine gömülür.
/// </summary>
public static class KilavuzUretici
{
    public const string IsletmeDosyaAdi = "VelnoZo_Isletme_Kullanim_Kilavuzu.pdf";
    public const string KurucuDosyaAdi = "VelnoZo_Kurucu_Yonetim_Kilavuzu.pdf";

    /// Tek gövde genişliği (~16.6 cm). Sayfa yüksekliğine de sığması için
    /// dik görseller buna göre küçültülür.
    private const double IcerikGenisligiCm = 16.6;
    /// <summary>
    /// The A4 body height is 29.7 − 1.8 − 2.0 = 25.9 cm, so this cap leaves about 5.4 cm on the
    /// page for the caption and legend.
    /// </summary>
    private const double AzamiGorselYuksekligiCm = 20.5;

    private static readonly Color Vurgu = new(29, 78, 216);
    private static readonly Color Soluk = new(71, 85, 105);
    private static readonly Color Isaret = new(228, 87, 46);
    private static readonly Color Cizgi = new(203, 213, 225);
    private static readonly Color ZeminAcik = new(241, 245, 249);

    /// <summary>
    /// Every audience other than Isletme gets the founder title; the same string feeds the PDF
    /// metadata, the cover and the footer.
    /// </summary>
    public static string Baslik(KilavuzKitlesi kitle)
        => kitle == KilavuzKitlesi.Isletme ? "İşletme Kullanım Kılavuzu" : "Kurucu Yönetim Kılavuzu";

    public static byte[] Uret(KilavuzKitlesi kitle, string? gorselKlasoru, string surum, DateTime tarih)
    {
        // Called before any document object is created, so it runs ahead of rendering.
        PdfYaziTipleri.Kaydet();
        var kisimlar = KilavuzIcerigi.Kisimlar(kitle);

        var belge = new Doc();
        belge.Info.Title = "VelnoZo " + Baslik(kitle);
        belge.Info.Author = "VelnoZo";
        belge.Info.Subject = kitle == KilavuzKitlesi.Isletme
            ? "Kasa, yönetim paneli, web paneli, QR menü ve garson ekranı"
            : "Kurucu paneli";
        // Styles must be set before sections are added, because paragraphs created with
        // "Heading1"/"Heading2" take their look from these definitions.
        Stiller(belge);

        Kapak(belge, kitle, surum, tarih);
        Icindekiler(belge, kitle, kisimlar);

        // All parts share this single body section; Heading1's PageBreakBefore is what starts each
        // part on a fresh page.
        var s = belge.AddSection();
        Kenarlar(s);
        AltBilgi(s, kitle);
        // Built once from the full part list so that any chapter can link forward to a chapter
        // written later.
        var hedefler = BolumHedefleri(kisimlar);

        for (var i = 0; i < kisimlar.Count; i++)
        {
            var kisim = kisimlar[i];
            // Kısım başlığı — PDF yer imi ve içindekilerden hedef.
            s.AddParagraph($"{i + 1}. {kisim.Baslik}", "Heading1")
                .AddBookmark(Yer(i, -1));

            for (var b = 0; b < kisim.Bolumler.Count; b++)
                BolumYaz(s, kisim.Bolumler[b], $"{i + 1}.{b + 1}", Yer(i, b), gorselKlasoru, hedefler);
        }

        // Rendering lays out the pages, which resolves the page-number and page-count fields in
        // the table of contents and footers.
        var pdf = new PdfDocumentRenderer { Document = belge };
        pdf.RenderDocument();
        using var cikti = new MemoryStream();
        // The false argument leaves the MemoryStream open so ToArray can still read it on the next
        // line.
        pdf.PdfDocument.Save(cikti, false);
        return cikti.ToArray();
    }

    private static string Yer(int kisim, int bolum)
        => bolum < 0 ? $"k{kisim}" : $"k{kisim}b{bolum}";

    /// Bölüm başlığı ("İlgili bölümler" metniyle aynı) → numara ve hedef yer
    /// imi. Aynı başlık birden çok kez geçerse ilki kalır.
    internal static IReadOnlyDictionary<string, (string Numara, string Yer)> BolumHedefleri(
        IReadOnlyList<KilavuzKismi> kisimlar)
    {
        // Ordinal comparison means the related-chapter texts must match chapter titles exactly,
        // including case and Turkish letters.
        var sonuc = new Dictionary<string, (string, string)>(StringComparer.Ordinal);
        for (var k = 0; k < kisimlar.Count; k++)
            for (var b = 0; b < kisimlar[k].Bolumler.Count; b++)
                sonuc.TryAdd(kisimlar[k].Bolumler[b].Baslik, ($"{k + 1}.{b + 1}", Yer(k, b)));
        return sonuc;
    }

    private static void Stiller(Doc belge)
    {
        var normal = belge.Styles["Normal"];
        normal.Font.Name = "Arial";
        normal.Font.Size = 10;
        normal.ParagraphFormat.SpaceAfter = Unit.FromPoint(4);
        normal.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
        normal.ParagraphFormat.LineSpacing = 1.12;

        var baslik = belge.Styles["Heading1"];
        baslik.Font.Size = 22;
        baslik.Font.Bold = true;
        baslik.Font.Color = Vurgu;
        baslik.ParagraphFormat.SpaceAfter = Unit.FromPoint(12);
        // Every Heading1 paragraph forces a new page, and its outline level gives the PDF reader's
        // bookmark tree its top tier.
        baslik.ParagraphFormat.PageBreakBefore = true;
        baslik.ParagraphFormat.OutlineLevel = OutlineLevel.Level1;
        baslik.ParagraphFormat.Borders.Bottom.Width = 1.2;
        baslik.ParagraphFormat.Borders.Bottom.Color = Vurgu;
        baslik.ParagraphFormat.Borders.DistanceFromBottom = Unit.FromPoint(4);

        var alt = belge.Styles["Heading2"];
        alt.Font.Size = 14.5;
        alt.Font.Bold = true;
        alt.Font.Color = new Color(15, 23, 42);
        alt.ParagraphFormat.SpaceBefore = Unit.FromPoint(16);
        alt.ParagraphFormat.SpaceAfter = Unit.FromPoint(4);
        // Keeps a chapter title on the same page as the text that follows it; page breaks are
        // turned off here because only parts start new pages.
        alt.ParagraphFormat.KeepWithNext = true;
        alt.ParagraphFormat.OutlineLevel = OutlineLevel.Level2;
        alt.ParagraphFormat.PageBreakBefore = false;
        alt.ParagraphFormat.Borders.Bottom.Width = 0.5;
        alt.ParagraphFormat.Borders.Bottom.Color = Cizgi;
    }

    private static void Kapak(Doc belge, KilavuzKitlesi kitle, string surum, DateTime tarih)
    {
        var s = belge.AddSection();
        // The cover gets margins but no footer, because AltBilgi is only called for the
        // table-of-contents and body sections.
        Kenarlar(s);

        // Üstte vurgu çizgisi.
        var serit = s.AddParagraph();
        // A shaded paragraph holding one 6 pt space draws a thin full-width bar; the zero indents
        // stretch it across the whole text column.
        serit.Format.Shading.Color = Vurgu;
        serit.Format.SpaceBefore = Unit.FromCentimeter(3);
        serit.Format.LeftIndent = serit.Format.RightIndent = Unit.FromCentimeter(0);
        serit.AddFormattedText(" ", new Font { Size = 6 });

        var p = s.AddParagraph();
        p.Format.SpaceBefore = Unit.FromCentimeter(2.2);
        var logo = p.AddImage(MigraGorsel.Kaynak(MarkaGorseli.MigraDocKaynagi));
        logo.Width = Unit.FromCentimeter(9);
        // Only the width is set, so the locked aspect ratio derives the logo height.
        logo.LockAspectRatio = true;

        var baslik = s.AddParagraph(Baslik(kitle));
        baslik.Format.Font.Size = 26;
        baslik.Format.SpaceBefore = Unit.FromPoint(6);

        var alt = s.AddParagraph(kitle == KilavuzKitlesi.Isletme
            ? "Kurulum ve aktivasyondan hızlı satışa, masa ve kafe ekranlarından yönetim paneline, web panelinden QR menü ve garson ekranına: her ekranın resimli, numaralı anlatımı; adım adım senaryolar ve sorun giderme."
            : "Kurucu paneli: müşteriler, lisans ve modüller, veri sıfırlama ve geri yükleme, Ticket Merkezi, duyurular, sürüm yayınlama, faturalar, güvenlik ve yayına hazırlık.");
        alt.Format.Font.Size = 12.5;
        alt.Format.Font.Color = Soluk;
        alt.Format.SpaceBefore = Unit.FromPoint(16);

        var nasil = s.AddParagraph(
            "Nasıl okunur? Her ekran görüntüsünün üzerindeki turuncu numaralı daireler, görselin hemen altındaki listede aynı numarayla açıklanır. İçindekiler ve \"İlgili bölümler\" bağlantıları tıklanabilir; PDF okuyucunun yer imleri paneli de bölümleri gösterir.");
        nasil.Format.Font.Size = 10.5;
        nasil.Format.SpaceBefore = Unit.FromCentimeter(2.5);
        nasil.Format.Shading.Color = ZeminAcik;
        nasil.Format.Borders.Left.Width = 3;
        nasil.Format.Borders.Left.Color = Isaret;
        nasil.Format.Borders.DistanceFromLeft = Unit.FromPoint(8);
        nasil.Format.LeftIndent = Unit.FromPoint(8);

        // The date is always formatted day.month.year, whatever the machine's culture.
        var surumSatiri = s.AddParagraph($"Sürüm {surum} · {tarih:dd.MM.yyyy}");
        surumSatiri.Format.Font.Color = Soluk;
        surumSatiri.Format.SpaceBefore = Unit.FromCentimeter(5.5);

        var not_ = s.AddParagraph("Görsellerdeki işletme, kişi, ürün ve tutarlar kurgudur (örnek \"Demo Kafe\" verisi).");
        not_.Format.Font.Color = Soluk;
        not_.Format.Font.Size = 8.5;
    }

    private static void Icindekiler(Doc belge, KilavuzKitlesi kitle,
        IReadOnlyList<KilavuzKismi> kisimlar)
    {
        var s = belge.AddSection();
        Kenarlar(s);
        AltBilgi(s, kitle);
        var baslik = s.AddParagraph("İçindekiler");
        baslik.Format.Font.Size = 22;
        baslik.Format.Font.Bold = true;
        baslik.Format.Font.Color = Vurgu;
        baslik.Format.SpaceAfter = Unit.FromPoint(14);

        // The right-aligned dotted tab stop at the full column width pushes each page number to
        // the right edge with a dot leader.
        var sag = Unit.FromCentimeter(IcerikGenisligiCm);
        for (var i = 0; i < kisimlar.Count; i++)
        {
            var ust = s.AddParagraph();
            ust.Format.TabStops.AddTabStop(sag, TabAlignment.Right, TabLeader.Dots);
            ust.Format.Font.Bold = true;
            ust.Format.SpaceBefore = Unit.FromPoint(8);
            // Keeps a part line on the same page as its first chapter entry.
            ust.Format.KeepWithNext = true;
            // The whole line, text and page number alike, is an internal link to the part's
            // bookmark; the page-reference field shows that bookmark's page after rendering.
            var baglanti = ust.AddHyperlink(Yer(i, -1));
            baglanti.AddText($"{i + 1}. {kisimlar[i].Baslik}\t");
            baglanti.AddPageRefField(Yer(i, -1));

            for (var b = 0; b < kisimlar[i].Bolumler.Count; b++)
            {
                var alt = s.AddParagraph();
                alt.Format.TabStops.AddTabStop(sag, TabAlignment.Right, TabLeader.Dots);
                alt.Format.LeftIndent = Unit.FromCentimeter(0.6);
                alt.Format.SpaceAfter = Unit.FromPoint(1);
                alt.Format.Font.Color = Soluk;
                var bag = alt.AddHyperlink(Yer(i, b));
                // Chapter entries are indented 0.6 cm and numbered "part.chapter", e.g. "3.4
                // Title", matching the numbers in the body headings.
                bag.AddText($"{i + 1}.{b + 1}  {kisimlar[i].Bolumler[b].Baslik}\t");
                bag.AddPageRefField(Yer(i, b));
            }
        }
    }

    private static void BolumYaz(Section s, KilavuzBolumu bolum, string no, string yer,
        string? klasor, IReadOnlyDictionary<string, (string Numara, string Yer)> hedefler)
    {
        // The heading bookmark is the target that the table of contents and other chapters'
        // related links jump to.
        s.AddParagraph(no + "  " + bolum.Baslik, "Heading2").AddBookmark(yer);

        var giris = s.AddParagraph(bolum.Giris);
        giris.Format.SpaceAfter = Unit.FromPoint(8);
        // With images present, the intro is kept on the same page as the first image.
        giris.Format.KeepWithNext = bolum.Gorseller.Count > 0;

        foreach (var g in bolum.Gorseller)
            GorselYaz(s, g, klasor);

        if (bolum.Adimlar.Count > 0)
        {
            // Görseli olmayan bölümde ayrı bir "Adım adım" satırı yazılmaz.
            var ab = s.AddParagraph(bolum.Gorseller.Count > 0 ? "Adım adım" : string.Empty);
            if (bolum.Gorseller.Count > 0)
            {
                ab.Format.Font.Bold = true;
                ab.Format.SpaceBefore = Unit.FromPoint(6);
                ab.Format.KeepWithNext = true;
            }
            var no_ = 1;
            foreach (var a in bolum.Adimlar)
            {
                // Asılı girinti: devam satırı numaranın sağında kalır.
                ab = s.AddParagraph();
                ab.Format.LeftIndent = Unit.FromCentimeter(0.7);
                // With LeftIndent 0.7 cm and FirstLineIndent −0.7 cm, the number sits at the
                // margin and wrapped lines start 0.7 cm in, under the step text.
                ab.Format.FirstLineIndent = Unit.FromCentimeter(-0.7);
                var n = ab.AddFormattedText($"{no_++}.  ");
                n.Bold = true;
                n.Color = Vurgu;
                ab.AddText(a);
            }
        }

        // The tip box is written only when Ipucu is not null.
        if (bolum.Ipucu is { } ip)
        {
            var ipucuKutusu = s.AddParagraph();
            ipucuKutusu.AddFormattedText("İpucu: ").Bold = true;
            ipucuKutusu.AddText(ip);
            ipucuKutusu.Format.Shading.Color = new Color(236, 254, 255);
            ipucuKutusu.Format.Borders.Left.Width = 2.5;
            ipucuKutusu.Format.Borders.Left.Color = Vurgu;
            ipucuKutusu.Format.Borders.DistanceFromLeft = Unit.FromPoint(6);
            ipucuKutusu.Format.LeftIndent = Unit.FromPoint(6);
            ipucuKutusu.Format.SpaceBefore = Unit.FromPoint(8);
        }

        // If every related title is missing from hedefler, only the bold "İlgili bölümler: " label
        // remains.
        if (bolum.Ilgili.Count > 0)
        {
            var ilgili = s.AddParagraph();
            ilgili.Format.SpaceBefore = Unit.FromPoint(6);
            ilgili.Format.Font.Size = 9;
            ilgili.Format.Font.Color = Soluk;
            ilgili.AddFormattedText("İlgili bölümler: ").Bold = true;
            var ilk = true;
            foreach (var b in bolum.Ilgili)
            {
                // Hedefi bu kılavuzda bulunmayan bağlantı yazılmaz.
                if (!hedefler.TryGetValue(b, out var hedef)) continue;
                // The ilk flag puts the " · " separator only between links that are actually
                // written, so skipped titles leave no stray separators.
                if (!ilk) ilgili.AddText(" · ");
                ilk = false;
                // The link text shows the target's number followed by the title, e.g. "2.3 Title".
                var t = ilgili.AddHyperlink(hedef.Yer).AddFormattedText(hedef.Numara + " " + b);
                t.Color = Vurgu;
                t.Underline = Underline.Single;
            }
        }
    }

    /// PNG'nin özgün boyutu (başlıktaki genişlik ve yükseklik). PNG olmayan
    /// ya da okunamayan dosyada null döner.
    internal static (int G, int Y)? PngBoyutu(string yol)
    {
        // Reads a big-endian 32-bit integer, the byte order the PNG format uses for header fields.
        static int Oku(byte[] x, int i)
            => (x[i] << 24) | (x[i + 1] << 16) | (x[i + 2] << 8) | x[i + 3];

        try
        {
            using var d = File.OpenRead(yol);
            var b = new byte[24];
            // Per the PNG format, bytes 1–3 of the signature are the ASCII letters "PNG", and the
            // IHDR chunk stores width at offset 16 and height at offset 20. Null is returned when
            // fewer than 24 bytes come back or those signature bytes differ.
            return d.Read(b, 0, 24) == 24 && b[1] == 80 && b[2] == 78 && b[3] == 71
                ? (Oku(b, 16), Oku(b, 20))
                : null;
        }
        catch (IOException) { return null; }
    }

    private static void GorselYaz(Section s, KilavuzGorseli g, string? klasor)
    {
        var yol = klasor is null ? null : Path.Combine(klasor, g.Dosya + ".png");
        // Null when there is no folder, the file does not exist, or the header is not a PNG; every
        // such case leads to the placeholder branch below.
        var boyut = yol is not null && File.Exists(yol) ? PngBoyutu(yol) : null;

        // Dikey/uzun görsel: sol sütunda oranlı küçültülür, sağ sütunda
        // altyazı ve açıklamalar yer alır.
        if (boyut is { } dKutu && dKutu.Y > dKutu.G * 1.15)
        {
            var t = s.AddTable();
            t.Borders.Visible = false;
            t.AddColumn(Unit.FromCentimeter(6.6));
            // The two borderless columns are 6.6 cm and 10.0 cm, together filling the 16.6 cm text
            // column.
            t.AddColumn(Unit.FromCentimeter(IcerikGenisligiCm - 6.6));
            var satir = t.AddRow();
            satir.VerticalAlignment = VerticalAlignment.Top;
            var (dg, dy) = boyut.Value;
            var en = 6.2;
            var yuk = en * dy / dg;
            // The width starts at 6.2 cm and the height follows the pixel ratio. For 1080×2400
            // that gives 13.78 cm, which is kept. For 500×2000 the height would be 24.8 cm, so it
            // is capped at 20.5 cm and the width recomputed to 5.125 cm.
            if (yuk > AzamiGorselYuksekligiCm) { yuk = AzamiGorselYuksekligiCm; en = yuk * dg / dy; }
            var dik = satir.Cells[0].AddParagraph();
            dik.Format.LineSpacingRule = LineSpacingRule.Single;
            var dikImg = dik.AddImage(MigraGorsel.Kaynak(yol!));
            dikImg.Width = Unit.FromCentimeter(en);
            dikImg.Height = Unit.FromCentimeter(yuk);
            dikImg.LockAspectRatio = true;
            dikImg.LineFormat.Color = Cizgi;
            dikImg.LineFormat.Width = 0.6;
            var altyazi = satir.Cells[1].AddParagraph(g.Altyazi);
            altyazi.Format.Font.Italic = true;
            altyazi.Format.Font.Color = Soluk;
            altyazi.Format.SpaceAfter = Unit.FromPoint(6);
            altyazi.Format.LeftIndent = Unit.FromPoint(8);
            // The legend is nested inside the right cell. Its width is the 10.0 cm column minus
            // 0.3 cm, so the description column becomes 9.7 − 0.75 = 8.95 cm.
            Lejant(satir.Cells[1].Elements.AddTable(), g.Isaretler, IcerikGenisligiCm - 6.6 - 0.3);
            // Görselden sonra metnin devamı.
            s.AddParagraph().Format.SpaceAfter = Unit.FromPoint(6);
            // Returning here skips the centered full-width layout below, including its separate
            // caption and legend.
            return;
        }

        // Görsel, altyazı ve açıklamalar bir blok olarak bir arada tutulur
        // (KeepWithNext). Bulunamayan görsel için yer tutucu yazılır.
        var p = s.AddParagraph();
        p.Format.KeepWithNext = true;
        p.Format.SpaceBefore = Unit.FromPoint(4);
        p.Format.LineSpacingRule = LineSpacingRule.Single;

        if (boyut is { } ks)
        {
            var gen = IcerikGenisligiCm;
            // Width starts at the full column, and height follows the pixel ratio, e.g. 1920×1080
            // gives 16.6 × 1080 / 1920 = 9.34 cm. Only an image taller than 20.5 cm at full width
            // is capped, with its width shrunk to match.
            var yuk = gen * ks.Y / ks.G;
            if (yuk > AzamiGorselYuksekligiCm) { yuk = AzamiGorselYuksekligiCm; gen = yuk * ks.G / ks.Y; }
            p.Format.Alignment = ParagraphAlignment.Center;
            var img = p.AddImage(MigraGorsel.Kaynak(yol!));
            img.Width = Unit.FromCentimeter(gen);
            img.Height = Unit.FromCentimeter(yuk);
            img.LockAspectRatio = true;
            img.LineFormat.Color = Cizgi;
            img.LineFormat.Width = 0.6;
        }
        else
        {
            // The placeholder names the expected file so the missing screenshot can be identified;
            // the 30 pt spacing above and below gives it the bulk of a small image.
            p.AddText("[Ekran görüntüsü üretilmedi: " + g.Dosya + ".png — araclar/kilavuz/kilavuz-uret.ps1 ile üretin]");
            p.Format.Shading.Color = ZeminAcik;
            p.Format.Font.Color = Soluk;
            p.Format.Alignment = ParagraphAlignment.Center;
            p.Format.SpaceBefore = p.Format.SpaceAfter = Unit.FromPoint(30);
        }

        var alt = s.AddParagraph(g.Altyazi);
        alt.Format.Font.Italic = true;
        alt.Format.Font.Size = 9;
        alt.Format.Font.Color = Soluk;
        alt.Format.Alignment = ParagraphAlignment.Center;
        alt.Format.SpaceAfter = Unit.FromPoint(6);
        // Together with the image paragraph's KeepWithNext, this chains image, caption and legend
        // so they are not split across pages.
        alt.Format.KeepWithNext = true;

        Lejant(s.AddTable(), g.Isaretler, IcerikGenisligiCm);

        s.AddParagraph().Format.SpaceAfter = Unit.FromPoint(4);
    }

    /// Görseldeki numaralı işaretlerin açıklama tablosu: solda dolu zeminli
    /// numara, sağda işaretin adı ve açıklaması.
    private static void Lejant(Table t, IReadOnlyList<KilavuzIsareti> isaretler, double genislikCm)
    {
        t.Borders.Visible = false;
        t.LeftPadding = Unit.FromPoint(3);
        t.RightPadding = Unit.FromPoint(3);
        t.TopPadding = t.BottomPadding = Unit.FromPoint(2.5);
        t.AddColumn(Unit.FromCentimeter(0.75));
        // The number column is a fixed 0.75 cm, and the description column takes the remaining
        // width passed in by the caller.
        t.AddColumn(Unit.FromCentimeter(genislikCm - 0.75));

        for (var i = 0; i < isaretler.Count; i++)
        {
            var s = t.AddRow();
            // Numbers are the one-based row position, so the order of isaretler must match the
            // numbered circles drawn on the screenshot.
            s.KeepWith = 0;
            s.VerticalAlignment = VerticalAlignment.Top;
            // Rows with odd indices, meaning the 2nd, 4th and so on, get a light background in the
            // description cell only; the number cell always has the marker color.
            if (i % 2 == 1) s.Cells[1].Shading.Color = ZeminAcik;

            var hucre = s.Cells[0].AddParagraph((i + 1).ToString(System.Globalization.CultureInfo.InvariantCulture));
            hucre.Format.Alignment = ParagraphAlignment.Center;
            hucre.Format.Font.Bold = true;
            hucre.Format.Font.Color = Colors.White;
            hucre.Format.Font.Size = 10;
            s.Cells[0].Shading.Color = Isaret;
            s.Cells[0].VerticalAlignment = VerticalAlignment.Center;

            var aciklama = s.Cells[1].AddParagraph();
            aciklama.Format.SpaceAfter = Unit.FromPoint(0);
            aciklama.AddFormattedText(isaretler[i].Ad + ": ").Bold = true;
            aciklama.AddText(isaretler[i].Aciklama);
        }
    }

    private static void Kenarlar(Section s)
    {
        // Each section gets its own clone of the default page setup, so changing one section's
        // margins leaves the document default and the other sections untouched.
        s.PageSetup = s.Document.DefaultPageSetup.Clone();
        s.PageSetup.PageFormat = PageFormat.A4;
        s.PageSetup.LeftMargin = s.PageSetup.RightMargin = Unit.FromCentimeter(2.2);
        s.PageSetup.TopMargin = Unit.FromCentimeter(1.8);
        s.PageSetup.BottomMargin = Unit.FromCentimeter(2.0);
        s.PageSetup.FooterDistance = Unit.FromCentimeter(0.9);
    }

    private static void AltBilgi(Section s, KilavuzKitlesi kitle)
    {
        // The footer reads "… · Sayfa N / M", where N and M come from the current-page and
        // page-count fields filled in at render time.
        var p = s.Footers.Primary.AddParagraph();
        p.Format.Font.Size = 8.5;
        p.Format.Font.Color = Soluk;
        p.AddText("VelnoZo " + Baslik(kitle) + " · Sayfa ");
        p.AddPageField();
        p.AddText(" / ");
        p.AddNumPagesField();
        p.Format.Alignment = ParagraphAlignment.Center;
    }
}
