/*
 * Tests text helpers: receipt share links and their token check, help search that ignores Turkish
 * case, legal texts filled with company identity, guide sections per audience, and mobile phone
 * normalisation.
 */
using VelnoZo.Ortak;
using VelnoZo.Ortak.Belgeler;
using VelnoZo.Ortak.Fisler;
using VelnoZo.Ortak.Yardim;
using VelnoZo.Ortak.Yasal;
using Xunit;

namespace VelnoZo.Tests.Ortak;

public sealed class MetinTests
{
    [Fact]
    public void Fis_paylasim_adresi_belirtecle_kurulur_ve_belirtec_bicimi_denetlenir()
    {
        // The token is 43 characters of letters, '-', '_' and a digit. It passes, while its
        // 42-character prefix fails both with and without a trailing '/'.
        var belirtec = new string('a', 40) + "-_9";

        // The base address's trailing slash is not doubled when "fis/" and the token are appended.
        Assert.Equal("https://pos.example/fis/" + belirtec, FisPaylasimi.SayfaAdresi("https://pos.example/", belirtec));
        Assert.True(FisPaylasimi.BelirtecGecerliMi(belirtec));
        Assert.False(FisPaylasimi.BelirtecGecerliMi(belirtec[..42] + "/"));
        Assert.False(FisPaylasimi.BelirtecGecerliMi(belirtec[..42]));
    }

    [Fact]
    public void Yardim_aramasi_turkce_harf_farkini_gozetmeden_makaleyi_bulur()
    {
        // An upper-case query with İ/I and Ş still finds the article coded "hizli-satis", so
        // matching folds Turkish letters and case.
        var sonuc = YardimMerkezi.Ara("HIZLI SATIŞ");

        Assert.Equal("hizli-satis", sonuc[0].Kod);
        Assert.All(sonuc, m => Assert.Equal(YardimKitlesi.Isletme, m.Kitle));
        Assert.Same(YardimMerkezi.Bul("hizli-satis"), YardimMerkezi.Bul("HIZLI-SATIS"));
        Assert.Equal("Hızlı satış (barkodlu) (Satış)", sonuc[0].ToString());
    }

    [Fact]
    public void Yasal_metin_kimlik_bilgileriyle_doldurulur()
    {
        var kimlik = YasalKimlik.Varsayilan with { Unvan = "Örnek Yazılım A.Ş.", Eposta = "kvkk@ornek.example" };

        // Placeholders in the template are replaced from kimlik; the DoesNotContain("{") check
        // fails if any are left behind.
        var metin = YasalMetinler.Getir(YasalMetinler.KullanimKosullari).DuzMetin(kimlik);

        Assert.Contains("Hizmet sağlayıcı: Örnek Yazılım A.Ş.", metin);
        Assert.Contains("E-posta: kvkk@ornek.example", metin);
        Assert.DoesNotContain("{", metin);
        Assert.Throws<ArgumentException>(() => YasalMetinler.Getir("yok"));
    }

    [Fact]
    public void Kilavuz_her_kitleye_kendi_kisimlarini_verir()
    {
        var isletme = KilavuzIcerigi.Kisimlar(KilavuzKitlesi.Isletme);

        Assert.Contains(isletme, k => k.Baslik == KilavuzIcerigi.SenaryolarBasligi);
        Assert.DoesNotContain(KilavuzIcerigi.Kisimlar(KilavuzKitlesi.Kurucu), k => k.Baslik == KilavuzIcerigi.SenaryolarBasligi);
        // Every image listed by TumGorseller is the same instance that Gorsel returns for its file
        // name.
        Assert.All(KilavuzIcerigi.TumGorseller(), g => Assert.Same(g, KilavuzIcerigi.Gorsel(g.Dosya)));
    }

    [Theory]
    [InlineData("+90 (532) 123 45 67", "05321234567")]
    [InlineData("0532-123-4567", "05321234567")]
    [InlineData("5321234567", "05321234567")]
    [InlineData("0212 123 45 67", null)]
    [InlineData("532123456", null)]
    [InlineData(null, null)]
    public void Cep_telefonu_bicimlenir_ya_da_reddedilir(string? girdi, string? beklenen)
    {
        Assert.Equal(beklenen, CepTelefonu.Bicimle(girdi));
        Assert.Equal(beklenen is not null, CepTelefonu.GecerliMi(girdi));
    }
}
