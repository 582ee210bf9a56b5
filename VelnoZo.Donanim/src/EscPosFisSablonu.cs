/*
 * Turns receipt, kitchen-ticket, report and QR-label data into ESC/POS byte streams, and also
 * provides the drawer-kick command and the money, quantity, rate and date formatters used on the
 * receipts. Each layout method drives one private Tampon. Tampon appends command bytes and, for
 * each printed line, both the PC857-encoded bytes and the same text into a preview list. So
 * Olustur/MetinOlustur and HazirlikOlustur/HazirlikMetniOlustur get bytes and preview from
 * identical calls. Each layout starts with the initialize and code-page commands and ends with a
 * feed and an optional partial cut.
 */
using System.Globalization;
using System.Text;

namespace VelnoZo.Donanim;

/// <summary>Fiş şablonunu ESC/POS yazıcı veri akışına çeviren üretici.</summary>
public static class EscPosFisSablonu
{
    /// <summary>
    /// Control codes of the ESC/POS standard; each Komut array below is a command prefix whose
    /// parameter bytes Tampon.Komut appends after it.
    /// </summary>
    internal const byte ESC = 27, GS = 29, LF = 10;
    internal static readonly byte[] KomutBaslat = { ESC, 0x40 };
    internal static readonly byte[] KomutKodSayfasi = { ESC, 0x74 };
    internal static readonly byte[] KomutHizala = { ESC, 0x61 };
    internal static readonly byte[] KomutKip = { ESC, 0x21 };
    internal static readonly byte[] KomutBesle = { ESC, 0x64 };
    internal static readonly byte[] KomutKismiKesim = { GS, 0x56, 0x01 };
    internal static readonly byte[] KomutCekmece = { ESC, 0x70 };

    /// <summary>
    /// Mode values are bit flags and are OR-ed together, e.g. KipCiftYukseklik | KipKalin = 24.
    /// </summary>
    internal const byte HizaSol = 0, HizaOrta = 1;
    internal const byte KipNormal = 0, KipKalin = 8, KipCiftYukseklik = 16, KipCiftGenislik = 32;
    /// <summary>
    /// On and off pulse times, sent as the last two bytes of the drawer command.
    /// </summary>
    internal const byte CekmeceAcikSure = 25, CekmeceKapaliSure = 250;

    /// <summary>PC857 Türkçe kod sayfasının Windows kod sayfa numarası.</summary>
    internal const int Pc857KodSayfasi = 857;
    /// <summary>
    /// Encodes all printed text with code page 857, whatever code-page number KodSayfasiNo sends to
    /// the printer.
    /// </summary>
    private static readonly Encoding Kodlayici;

    static EscPosFisSablonu()
    {
        // .NET Core and later do not include code page 857 by default; registering the provider
        // first lets GetEncoding(857) succeed.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        Kodlayici = Encoding.GetEncoding(Pc857KodSayfasi);
    }

    /// <summary>Fişi bir yazıcının anlayacağı baytlara çevirir.</summary>
    public static byte[] Olustur(FisVerisi fis, FisSablonSecenekleri? secenekler = null)
    {
        ArgumentNullException.ThrowIfNull(fis);
        secenekler ??= new FisSablonSecenekleri();
        // A column width below 16 makes Tampon throw ArgumentOutOfRangeException.
        var y = new Tampon(secenekler.EtkinSutunSayisi);
        Govde(fis, secenekler, y);
        return y.Baytlar();
    }

    /// <summary>Aynı şablonu okunabilir düz metin olarak üretir. Önizleme için.</summary>
    public static IReadOnlyList<string> MetinOlustur(FisVerisi fis, FisSablonSecenekleri? secenekler = null)
    {
        ArgumentNullException.ThrowIfNull(fis);
        secenekler ??= new FisSablonSecenekleri();
        var y = new Tampon(secenekler.EtkinSutunSayisi);
        Govde(fis, secenekler, y);
        // Preview lines come from the same Govde calls, so they follow the printed layout line for
        // line; command bytes are not included.
        return y.Metin;
    }

    /// <summary>
    /// Writes the sales receipt in this order: header, refund and order-number blocks, receipt
    /// fields, items, totals, VAT, payments, footer, then a barcode or QR of FisNo, feed and cut.
    /// Null collections count as empty, and sections without data are left out.
    /// </summary>
    private static void Govde(FisVerisi fis, FisSablonSecenekleri secenekler, Tampon y)
    {
        // Initialize resets the printer's modes, then the code page is selected; every layout
        // starts with these two commands.
        y.Komut(KomutBaslat);
        y.Komut(KomutKodSayfasi, secenekler.KodSayfasiNo);

        // ─── Üst başlık ───
        y.Komut(KomutHizala, HizaOrta);
        y.Komut(KomutKip, KipCiftYukseklik | KipKalin);
        y.Sarili(fis.IsletmeAdi);
        y.Komut(KomutKip, KipNormal);
        // Header lines stay centred and in normal mode until the alignment is set back to left.
        foreach (var satir in fis.UstBilgiSatirlari ?? Array.Empty<string>()) y.Sarili(satir);
        if (fis.IadeMi)
        {
            y.Komut(KomutKip, KipKalin);
            y.Satir("İADE FİŞİ");
            y.Komut(KomutKip, KipNormal);
        }

        // ─── Sipariş numarası: varsa büyük ve kalın, ortada basılır.
        y.Komut(KomutHizala, HizaSol);
        // The block switches to centred and back to left by itself, so the alignment after it is
        // the same whether or not it prints.
        if (fis.CagriNo is { } cagri)
        {
            y.Ayirici();
            y.Komut(KomutHizala, HizaOrta);
            y.Satir("SİPARİŞ NO");
            y.Komut(KomutKip, KipCiftYukseklik | KipCiftGenislik | KipKalin);
            // CagriMetni gives e.g. "#07" for 7.
            y.Satir(CagriMetni(cagri));
            y.Komut(KomutKip, KipNormal);
            y.Komut(KomutHizala, HizaSol);
        }

        y.Ayirici();
        y.IkiSutun("FİŞ NO", fis.FisNo);
        // The source receipt appears only on refunds and only when it is not blank.
        if (fis.IadeMi && !string.IsNullOrWhiteSpace(fis.KaynakFisNo)) y.IkiSutun("KAYNAK FİŞ", fis.KaynakFisNo!);
        // The date is shown in the configured time zone, or in the machine's local zone when none
        // is given.
        y.IkiSutun("TARİH", TarihBicimle(fis.Tarih, secenekler.SaatDilimi));
        y.IkiSutun("KASA", fis.KasaKodu);
        if (!string.IsNullOrWhiteSpace(fis.Kasiyer)) y.IkiSutun("KASİYER", fis.Kasiyer!);

        // ─── Satırlar ───
        // Ürün adı tam yazılır. Miktar × fiyat satırı altında.
        y.Ayirici();
        foreach (var s in fis.Satirlar ?? Array.Empty<FisSatiri>())
        {
            y.Sarili(s.UrunAdi);
            // Example: Miktar 1500 with OndalikliMi true, unit "kg" and price 4000 give "  1,500
            // KG x 40,00".
            var miktarSatiri = $"  {MiktarBicimle(s.Miktar, s.OndalikliMi)} {TrBuyukHarf(s.BirimKisaAd)} x {TutarBicimle(s.BirimFiyat)}";
            // Prints Tutar + Indirim, e.g. Tutar 9000 and Indirim 1000 print "100,00", and the
            // discount line then prints "-10,00".
            y.IkiSutun(miktarSatiri, TutarBicimle(s.Tutar + s.Indirim));
            foreach (var oz in s.Ozellikler ?? Array.Empty<FisOzelligi>())
            {
                // An option with a positive extra price shows it in brackets, e.g. 500 gives
                // "(+5,00)"; for zero or negative EkFiyat only the name is printed.
                var etiket = oz.EkFiyat > 0 ? $"+ {oz.Ad} (+{TutarBicimle(oz.EkFiyat)})" : $"+ {oz.Ad}";
                y.Girintili("    ", etiket);
            }

            // Satır tutarı indirimsiz gösterilir; indirim ayrı satırda düşülür.
            if (s.Indirim != 0) y.IkiSutun("  İndirim", TutarBicimle(-s.Indirim));
        }

        // ─── Toplamlar ───
        y.Ayirici();
        y.IkiSutun("ARA TOPLAM", TutarBicimle(fis.AraToplam));
        if (fis.IndirimToplam > 0) y.IkiSutun("İNDİRİM", TutarBicimle(-fis.IndirimToplam));
        // TOPLAM is bold and double height, and the mode is reset right after it.
        y.Komut(KomutKip, KipCiftYukseklik | KipKalin);
        y.IkiSutun("TOPLAM", TutarBicimle(fis.GenelToplam));
        y.Komut(KomutKip, KipNormal);

        // KDV dökümü.
        if (fis.Kdvler is { Count: > 0 })
        {
            y.Ayirici();
            // Rates are hundredths of a percent and amounts are in kuruş.
            y.UcSutun("KDV", "MATRAH", "TUTAR");
            foreach (var k in fis.Kdvler)
                y.UcSutun(OranBicimle(k.Oran), TutarBicimle(k.Matrah), TutarBicimle(k.Kdv));
        }

        // ─── Ödeme + para üstü ───
        y.Ayirici();
        // One line per payment, then change only when it is positive.
        foreach (var o in fis.Odemeler ?? Array.Empty<FisOdemesi>()) y.IkiSutun(o.TurAdi, TutarBicimle(o.Tutar));
        if (fis.ParaUstu > 0) y.IkiSutun("PARA ÜSTÜ", TutarBicimle(fis.ParaUstu));

        if (!string.IsNullOrWhiteSpace(fis.MusteriAdi)) y.IkiSutun("MÜŞTERİ", fis.MusteriAdi!);

        // ─── Alt ───
        if (fis.AltBilgiSatirlari is { Count: > 0 })
        {
            y.Ayirici();
            y.Komut(KomutHizala, HizaOrta);
            foreach (var s in fis.AltBilgiSatirlari) y.Sarili(s);
            y.Komut(KomutHizala, HizaSol);
        }

        // ─── Barkod / QR ───
        if (fis.KodTuru != FisKoduTuru.Yok && !string.IsNullOrWhiteSpace(fis.FisNo))
        {
            y.Satir(string.Empty);
            y.Komut(KomutHizala, HizaOrta);
            // Encoding.ASCII turns any character outside ASCII into '?', so Turkish letters in
            // FisNo reach the code as '?'.
            var veri = Encoding.ASCII.GetBytes(fis.FisNo.Trim());
            if (fis.KodTuru == FisKoduTuru.Barkod)
            {
                // HRI altta, modül eni 2, yükseklik 80, Code128 (m=73).
                y.Komut(new byte[] { GS, 0x68, 80, GS, 0x77, 2, GS, 0x48, 2, GS, 0x6B, 73, (byte)(veri.Length + 2), (byte)'{', (byte)'B' });
                y.Komut(veri);
                // Centres the preview marker by hand: "[BARKOD: " and "]" add 10 characters, so at
                // width 32 "A123" gives a 14-character marker padded to 23.
                y.Metin.Add($"[BARKOD: {fis.FisNo}]".PadLeft((y.Genislik + fis.FisNo.Length + 10) / 2));
            }
            else
            {
                // GS ( k — model 2, modül 6, düzeltme M, sonra veriyi yolla ve bas.
                var b = veri.Length + 3;
                // The QR is sent in five steps: choose the model, set module size, set error
                // correction, store the data, print the stored symbol. The store command's
                // low/high length bytes count its three header bytes plus the data, so 300 bytes
                // give b = 303, sent as 47 and 1.
                y.Komut(new byte[] { GS, 0x28, 0x6B, 0x04, 0x00, 0x31, 0x41, 0x32, 0x00 });
                y.Komut(new byte[] { GS, 0x28, 0x6B, 0x03, 0x00, 0x31, 0x43, 0x06 });
                y.Komut(new byte[] { GS, 0x28, 0x6B, 0x03, 0x00, 0x31, 0x45, 0x31 });
                y.Komut(new byte[] { GS, 0x28, 0x6B, (byte)(b % 256), (byte)(b / 256), 0x31, 0x50, 0x30 });
                y.Komut(veri);
                y.Komut(new byte[] { GS, 0x28, 0x6B, 0x03, 0x00, 0x31, 0x51, 0x30 });
                // Same centring as the barcode marker; "[QR: " and "]" add 6 characters.
                y.Metin.Add($"[QR: {fis.FisNo}]".PadLeft((y.Genislik + fis.FisNo.Length + 6) / 2));
            }
            y.Satir(string.Empty);
            y.Komut(KomutHizala, HizaSol);
        }

        // Feeds SonBeslemeSatiri lines, then cuts only when KesimYap is set.
        y.Komut(KomutBesle, secenekler.SonBeslemeSatiri);
        if (secenekler.KesimYap) y.Komut(KomutKismiKesim);
    }

    /// <summary>Başlık ve serbest satırlardan oluşan bir raporu basar.</summary>
    public static byte[] RaporOlustur(string baslik, IReadOnlyList<string> satirlar, FisSablonSecenekleri? secenekler = null)
    {
        // Only the line list is checked for null; a null or blank title passes through Temizle and
        // Kaydir and just prints no header line.
        ArgumentNullException.ThrowIfNull(satirlar);
        secenekler ??= new FisSablonSecenekleri();
        var y = new Tampon(secenekler.EtkinSutunSayisi);

        y.Komut(KomutBaslat);
        y.Komut(KomutKodSayfasi, secenekler.KodSayfasiNo);
        y.Komut(KomutHizala, HizaOrta);
        y.Komut(KomutKip, KipCiftYukseklik | KipKalin);
        y.Sarili(baslik);
        y.Komut(KomutKip, KipNormal);
        y.Komut(KomutHizala, HizaSol);
        y.Ayirici();
        foreach (var s in satirlar)
        {
            // Blank entries become empty lines; Sarili would print nothing for them and drop the
            // spacing.
            if (string.IsNullOrWhiteSpace(s)) y.Satir(string.Empty);
            else y.Sarili(s);
        }
        y.Komut(KomutBesle, secenekler.SonBeslemeSatiri);
        if (secenekler.KesimYap) y.Komut(KomutKismiKesim);
        return y.Baytlar();
    }

    /// <summary>QR etiketi: başlık, adresi taşıyan QR ve altında bilgi satırları.</summary>
    public static byte[] QrEtiketiOlustur(string baslik, string adres,
        IReadOnlyList<string> satirlar, FisSablonSecenekleri? secenekler = null)
    {
        // The address must be given, but satirlar may be null, in which case no info lines are
        // printed.
        ArgumentNullException.ThrowIfNull(adres);
        secenekler ??= new FisSablonSecenekleri();
        var y = new Tampon(secenekler.EtkinSutunSayisi);

        y.Komut(KomutBaslat);
        y.Komut(KomutKodSayfasi, secenekler.KodSayfasiNo);
        y.Komut(KomutHizala, HizaOrta);
        y.Komut(KomutKip, KipCiftYukseklik | KipKalin);
        y.Sarili(baslik);
        y.Komut(KomutKip, KipNormal);

        y.Satir(string.Empty);
        var veri = Encoding.ASCII.GetBytes(adres.Trim());
        // Model 2; modül eni fişteki QR'dan büyük (8) tutuluyor.
        var b = veri.Length + 3;
        y.Komut(new byte[] { GS, 0x28, 0x6B, 0x04, 0x00, 0x31, 0x41, 0x32, 0x00 });
        y.Komut(new byte[] { GS, 0x28, 0x6B, 0x03, 0x00, 0x31, 0x43, 0x08 });
        y.Komut(new byte[] { GS, 0x28, 0x6B, 0x03, 0x00, 0x31, 0x45, 0x31 });
        // Uses the same length rule as the receipt QR: data length + 3, split into low and high
        // bytes.
        y.Komut(new byte[] { GS, 0x28, 0x6B, (byte)(b % 256), (byte)(b / 256), 0x31, 0x50, 0x30 });
        y.Komut(veri);
        y.Komut(new byte[] { GS, 0x28, 0x6B, 0x03, 0x00, 0x31, 0x51, 0x30 });
        // This preview marker is not padded for centring.
        y.Metin.Add($"[QR: {adres}]");
        y.Satir(string.Empty);

        foreach (var s in satirlar ?? Array.Empty<string>()) y.Sarili(s);
        // Title, QR and info lines are all centred; left alignment is restored before the feed.
        y.Komut(KomutHizala, HizaSol);
        y.Komut(KomutBesle, secenekler.SonBeslemeSatiri);
        if (secenekler.KesimYap) y.Komut(KomutKismiKesim);
        return y.Baytlar();
    }

    /// <summary>Sipariş numarasını başında # ile, en az iki haneli yazar.</summary>
    public static string CagriMetni(int cagri) => "#" + cagri.ToString("00", CultureInfo.InvariantCulture);

    /// <summary>
    /// Hazırlık fişi: müşteriye verilmez, mutfak/bar için. Yalnız miktar + ürün adı — fiyat yok.
    /// </summary>
    public static byte[] HazirlikOlustur(HazirlikFisi fis, FisSablonSecenekleri? secenekler = null)
    {
        ArgumentNullException.ThrowIfNull(fis);
        secenekler ??= new FisSablonSecenekleri();
        var y = new Tampon(secenekler.EtkinSutunSayisi);
        HazirlikGovde(fis, secenekler, y);
        return y.Baytlar();
    }

    /// <summary>Aynı şablonun okunur metin hâlini verir. Önizleme ve test için.</summary>
    public static IReadOnlyList<string> HazirlikMetniOlustur(HazirlikFisi fis, FisSablonSecenekleri? secenekler = null)
    {
        ArgumentNullException.ThrowIfNull(fis);
        secenekler ??= new FisSablonSecenekleri();
        var y = new Tampon(secenekler.EtkinSutunSayisi);
        HazirlikGovde(fis, secenekler, y);
        return y.Metin;
    }

    /// <summary>
    /// Builds the kitchen/bar layout: centred title, optional order number, one line with FisNo and
    /// date, then each item as bold double-height "quantity x name" with indented options.
    /// MiktarMetni is printed as given, not run through the formatter.
    /// </summary>
    private static void HazirlikGovde(HazirlikFisi fis, FisSablonSecenekleri secenekler, Tampon y)
    {
        y.Komut(KomutBaslat);
        y.Komut(KomutKodSayfasi, secenekler.KodSayfasiNo);

        y.Komut(KomutHizala, HizaOrta);
        y.Komut(KomutKip, KipCiftYukseklik | KipKalin);
        y.Sarili(fis.Baslik);
        if (fis.CagriNo is { } cagri)
        {
            y.Komut(KomutKip, KipCiftYukseklik | KipCiftGenislik | KipKalin);
            // Only the order number gets double width; the reset to normal after this block covers
            // both the title and the order number.
            y.Satir(CagriMetni(cagri));
        }
        y.Komut(KomutKip, KipNormal);
        y.Komut(KomutHizala, HizaSol);
        // FisNo goes on the left and the date on the right, or on separate lines if they do not
        // fit together.
        y.IkiSutun(fis.FisNo, TarihBicimle(fis.Tarih, secenekler.SaatDilimi));
        y.Ayirici();

        foreach (var s in fis.Satirlar ?? Array.Empty<HazirlikSatiri>())
        {
            // Ürün satırı çift yükseklik ve kalın basılır.
            y.Komut(KomutKip, KipCiftYukseklik | KipKalin);
            y.Sarili($"{s.MiktarMetni} x {s.UrunAdi}");
            y.Komut(KomutKip, KipNormal);
            foreach (var oz in s.Ozellikler ?? Array.Empty<string>()) y.Girintili("    ", $"+ {oz}");
        }
        y.Ayirici();
        y.Komut(KomutBesle, secenekler.SonBeslemeSatiri);
        if (secenekler.KesimYap) y.Komut(KomutKismiKesim);
    }

    /// <summary>Para çekmecesi darbe sinyali. pin: RJ-11 pin 2 için 0; pin 5 için 1.</summary>
    public static byte[] CekmeceAcmaKomutu(byte pin = 0)
    {
        // ESC p followed by pin, on time and off time, five bytes in total.
        var b = new byte[KomutCekmece.Length + 3];
        var yer = 0;
        KomutCekmece.CopyTo(b, yer);
        yer += KomutCekmece.Length;
        // Any pin value is copied as given.
        b[yer++] = pin;
        b[yer++] = CekmeceAcikSure;
        b[yer++] = CekmeceKapaliSure;
        return b;
    }

    // ─── Biçimlendiriciler ───

    public static string TutarBicimle(long kurus)
    {
        // Amounts are in kuruş: 123456 → "1.234,56", -5 → "-0,05". The absolute value is formatted
        // first and the sign added after.
        ulong mutlak = Mutlak(kurus);
        var metin = Grupla(mutlak / 100) + "," + (mutlak % 100).ToString("D2", CultureInfo.InvariantCulture);
        return kurus < 0 ? "-" + metin : metin;
    }

    internal static string MiktarBicimle(long miktar, bool ondalikli)
    {
        ulong mutlak = Mutlak(miktar);
        // Quantities are in thousandths: 2500 → "2,500"; 3000 → "3", or "3,000" when ondalikli is
        // true.
        var parca = mutlak / 1000;
        var kalan = mutlak % 1000;
        var metin = !ondalikli && kalan == 0
            ? Grupla(parca)
            : Grupla(parca) + "," + kalan.ToString("D3", CultureInfo.InvariantCulture);
        return miktar < 0 ? "-" + metin : metin;
    }

    /// <summary>2000 → %20, 1850 → %18,5.</summary>
    internal static string OranBicimle(int oran)
    {
        // TrimEnd drops only trailing zeros of the two-digit fraction, so 1805 → "%18,05" and 1850
        // → "%18,5".
        var tam = (oran / 100).ToString(CultureInfo.InvariantCulture);
        var arta = Math.Abs(oran % 100);
        return arta == 0 ? "%" + tam : "%" + tam + "," + arta.ToString("D2", CultureInfo.InvariantCulture).TrimEnd('0');
    }

    internal static string TarihBicimle(DateTime utc, TimeZoneInfo? saatDilimi)
    {
        // An Unspecified kind is taken as already UTC, and a Local kind is converted first,
        // because ConvertTimeFromUtc rejects local input.
        var yerel = utc.Kind switch
        {
            DateTimeKind.Utc => utc,
            DateTimeKind.Local => utc.ToUniversalTime(),
            _ => DateTime.SpecifyKind(utc, DateTimeKind.Utc),
        };
        var gosterilen = TimeZoneInfo.ConvertTimeFromUtc(yerel, saatDilimi ?? TimeZoneInfo.Local);
        // The quoted separators stay literal, giving two-digit day, month, hour and minute fields
        // and a four-digit year.
        return gosterilen.ToString("dd'.'MM'.'yyyy HH':'mm", CultureInfo.InvariantCulture);
    }

    /// <summary>Metni büyük harfe çevirir; küçük i önce İ yapılır.</summary>
    internal static string TrBuyukHarf(string? metin) => (metin ?? string.Empty).Replace('i', 'İ').ToUpperInvariant();

    /// <summary>
    /// Negates deger + 1 instead of deger, then adds 1, e.g. -5 → -(-4) + 1 = 5.
    /// </summary>
    private static ulong Mutlak(long deger) => deger >= 0 ? (ulong)deger : (ulong)(-(deger + 1) + 1);

    private static string Grupla(ulong deger)
    {
        // Puts a dot before each group of three digits counted from the right, e.g. "1234567" gets
        // dots before index 1 and 4 → "1.234.567".
        var ham = deger.ToString(CultureInfo.InvariantCulture);
        var sb = new StringBuilder(ham.Length + ham.Length / 3);
        for (var i = 0; i < ham.Length; i++)
        {
            if (i > 0 && (ham.Length - i) % 3 == 0) sb.Append('.');
            sb.Append(ham[i]);
        }
        return sb.ToString();
    }

    /// <summary>Komut baytları ve önizleme metni aynı çağrılarla birlikte üretilir.</summary>
    private sealed class Tampon
    {
        /// <summary>
        /// _baytlar holds the printer stream; Metin holds one preview string per printed line plus
        /// the barcode and QR markers that callers add directly.
        /// </summary>
        private readonly int _genislik;
        private readonly List<byte> _baytlar = new(2048);
        public List<string> Metin { get; } = new();

        public Tampon(int genislik)
        {
            if (genislik < 16) throw new ArgumentOutOfRangeException(nameof(genislik), "Kolon sayısı en az 16 olmalıdır.");
            _genislik = genislik;
        }

        public byte[] Baytlar() => _baytlar.ToArray();
        public int Genislik => _genislik;

        public void Komut(byte[] komut, params byte[] parametreler)
        {
            _baytlar.AddRange(komut);
            _baytlar.AddRange(parametreler);
        }
        /// <summary>
        /// Only the low byte of parametre is sent, e.g. the int 24 from OR-ed mode flags becomes
        /// byte 24.
        /// </summary>
        public void Komut(byte[] komut, int parametre) => Komut(komut, (byte)parametre);

        /// <summary>Tek satır. Genişliği aşan kısım kesilir.</summary>
        public void Satir(string metin)
        {
            metin = Temizle(metin);
            // Text wider than the width is cut off; Sarili, Girintili and IkiSutun wrap text
            // before calling Satir.
            if (metin.Length > _genislik) metin = metin[.._genislik];
            _baytlar.AddRange(Kodlayici.GetBytes(metin));
            _baytlar.Add(LF);
            Metin.Add(metin);
        }

        /// <summary>
        /// A full-width row of dashes printed as a normal line.
        /// </summary>
        public void Ayirici() => Satir(new string('-', _genislik));

        /// <summary>Metni kesmeden, kelime sınırlarından satırlara katlar.</summary>
        public void Sarili(string metin)
        {
            // Empty or all-space text produces no lines.
            foreach (var parca in Kaydir(Temizle(metin), _genislik)) Satir(parca);
        }

        public void Girintili(string girinti, string metin)
        {
            // Wraps at the width minus the indent, e.g. width 32 with four spaces wraps at 28.
            foreach (var parca in Kaydir(Temizle(metin), _genislik - girinti.Length)) Satir(girinti + parca);
        }

        /// <summary>Sola yaslı etiket, sağa yaslı değer.</summary>
        public void IkiSutun(string sol, string sag)
        {
            sol = Temizle(sol).TrimEnd();
            sag = Temizle(sag).Trim();
            // Fits when both parts plus one space fit in the width, e.g. at width 32, "TOPLAM" and
            // "1.234,56" need 15, and the value is padded to 26. No space is needed when one side
            // is empty.
            if (sol.Length + sag.Length + (sol.Length > 0 && sag.Length > 0 ? 1 : 0) <= _genislik)
            {
                Satir(sol + sag.PadLeft(_genislik - sol.Length));
                return;
            }
            // Sığmazsa önce etiket, sonra değer sağa yaslı.
            Sarili(sol);
            // Each chunk of the value goes on its own line, right-aligned.
            foreach (var parca in Kaydir(sag, _genislik)) Satir(parca.PadLeft(_genislik));
        }

        /// <summary>KDV dökümü: üç kolon. Sığmazsa ilk ikisi iki kolon olarak, üçüncüsü alt satırda sağa yaslı.</summary>
        public void UcSutun(string a, string b, string c)
        {
            // The first column is 6 wide and the rest is split in two: width 32 gives 13 and 13,
            // width 33 gives 13 and 14. The strict < checks keep at least one space between
            // columns.
            var yarim = (_genislik - 6) / 2;
            var kalan = _genislik - 6 - yarim;
            if (a.Length < 6 && b.Length < yarim && c.Length < kalan)
            {
                Satir(a.PadRight(6) + b.PadLeft(yarim) + c.PadLeft(kalan));
                return;
            }
            IkiSutun(a, b);
            // The third value goes alone on the next line, right-aligned.
            Satir(c.PadLeft(_genislik));
        }

        /// <summary>Kelimeyi bölmeden sar. Genişlikten uzun tek sözcük parçalara bölünür.</summary>
        private static IEnumerable<string> Kaydir(string metin, int genislik)
        {
            var satir = new StringBuilder();
            // Empty entries are dropped, so runs of spaces collapse and leading or trailing spaces
            // disappear.
            foreach (var kelime in metin.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                var parca = kelime;
                if (satir.Length > 0 && satir.Length + 1 + parca.Length <= genislik)
                {
                    satir.Append(' ').Append(parca);
                    continue;
                }
                if (satir.Length > 0) { yield return satir.ToString(); satir.Clear(); }
                // A word wider than the line is printed in width-sized slices and its remainder
                // starts the next line, e.g. 40 characters at width 32 give 32, then 8.
                while (parca.Length > genislik) { yield return parca[..genislik]; parca = parca[genislik..]; }
                satir.Append(parca);
            }
            if (satir.Length > 0) yield return satir.ToString();
        }

        /// <summary>Kontrol karakterlerini boşluğa, tipografik tırnak ve tireleri düz karşılıklarına çevirir.</summary>
        private static string Temizle(string? metin)
        {
            // Null and empty both give an empty string, so callers can pass optional fields
            // straight in.
            if (string.IsNullOrEmpty(metin)) return string.Empty;
            var sb = new StringBuilder(metin.Length);
            foreach (var c in metin)
            {
                // Control characters such as tab, CR and LF become spaces, so line breaks in the
                // stream come only from Satir.
                sb.Append(c switch
                {
                    _ when char.IsControl(c) => ' ',
                    '“' or '”' => '"',
                    '`' or '‘' or '’' => '\'',
                    '–' or '—' => '-',
                    _ => c,
                });
            }
            return sb.ToString();
        }
    }
}
