/*
 * Renders a sales receipt as an 80 mm PDF and a return as an A4 PDF. It then reads the text back
 * with PdfPig to check that Turkish letters such as Ş, İ, ı and ğ survive in titles, item names,
 * notes and header and footer lines.
 */
using UglyToad.PdfPig;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Raporlar;
using Xunit;

namespace VelnoZo.Tests.Servisler;

public class FisPdfTestleri
{
    /// <summary>
    /// Builds the one receipt detail that both tests share, with only the sale type varying. It has
    /// two item lines, the first carrying a note that the A4 layout prints with a leading plus, and
    /// a cash and a card payment.
    /// </summary>
    private static SatisFisiDetayi Fis(SatisTuru tur) => new(
        new SatisFisiOzeti(Guid.NewGuid(), "F-000042", new DateTime(2026, 3, 2, 9, 30, 0, DateTimeKind.Utc), tur,
            "K1", "Ayşe Işık", null, 15000, 0, 15000, 10000, 5000, 0, 10000, 0, 2, 3000),
        [
            new SatisFisiKalemi(1, Guid.NewGuid(), "Çiğ Köfte Dürüm", "Ad", false, 2000, 5000, 0, 10000, 8, ["Acılı şiş"]),
            new SatisFisiKalemi(2, Guid.NewGuid(), "Şalgam Suyu", "Ad", false, 1000, 5000, 0, 5000, 3, []),
        ],
        [
            new SatisFisiOdemesi(OdemeTuru.Nakit, null, 10000, 10000, 0),
            new SatisFisiOdemesi(OdemeTuru.Kart, null, 5000, null, null),
        ]);

    private static string Metin(byte[] pdf)
    {
        using var belge = PdfDocument.Open(pdf);
        // PdfPig drops the spaces between words, so they are compared without spaces.
        return string.Concat(belge.GetPages().Select(s => s.Text)).Replace(" ", string.Empty);
    }

    [Fact]
    public void Fis80mmPdfTurkceHarfleriTasir()
    {
        // The identity time converter leaves the stored time as it is, so the output does not
        // depend on the machine's time zone.
        var pdf = FisPdfUretici.Olustur(Fis(SatisTuru.Satis), "Güneş Büfe", yerelZaman: t => t);

        var metin = Metin(pdf);
        Assert.Contains("SATIŞFİŞİ", metin);
        Assert.Contains("ÇiğKöfteDürüm", metin);
        Assert.Contains("ŞalgamSuyu", metin);
        Assert.Contains("Kasiyer:AyşeIşık", metin);
    }

    [Fact]
    public void A4IadePdfTurkceBaslikVeKalemleriTasir()
    {
        var pdf = FisBelgeleri.A4Pdf(Fis(SatisTuru.Iade),
            new FisBasligi("Güneş Büfe", ["İstiklal Cd. No:5"], ["Teşekkür ederiz"]), t => t);

        var metin = Metin(pdf);
        Assert.Contains("İADEBELGESİ", metin);
        Assert.Contains("İstiklalCd.", metin);
        Assert.Contains("+Acılışiş", metin);
        Assert.Contains("Teşekkürederiz", metin);
    }
}
