/*
 * Opens the product section of the management panel with a manager session and real services on a
 * seeded database. A whitespace-only name is rejected with a message. A named product with a
 * barcode is saved, with its comma-decimal price parsed into hundredths.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.Servisler.Oturum;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.YonetimPaneli;
using Xunit;

namespace VelnoZo.Tests.Sunum;

/// <summary>Yönetim paneli, 007'nin kurduğu gibi: YonetimBaglami + YonetimPaneliViewModel, gerçek servisler.</summary>
public class YonetimPaneliTests
{
    [Fact]
    public async Task Urun_karti_bos_adi_reddeder_barkodlu_urunu_kaydeder()
    {
        await using var tv = await SunumOrtami.KurAsync();
        var oturum = await SunumOrtami.OturumAsync(tv);
        var kilit = new GirisKilitTakibi(TimeProvider.System);
        var kimlik = new KimlikDogrulama(tv.Fabrika, kilit, oturum);
        oturum.GirisYap(GirisBilgisiDonusumu.AktifKullaniciya((await kimlik.GirisAsync("900", "9000")).Kullanici!));
        var baglam = new YonetimBaglami(tv.Fabrika, oturum, new SahteDiyalog(), new SahteOnay(), new SahteYazici(),
            new FisAyarlari(), TimeProvider.System, kilit) { Ayarlar = new AyarYayini(null, null) };
        var panel = new YonetimPaneliViewModel(baglam, new SahteGezinme());
        await panel.BaslatAsync();
        // The product section is one of the panel's listed sections, and it must be selected
        // before use.
        Assert.Contains(panel.Urunler, panel.Bolumler);

        var urunler = panel.Urunler;
        await panel.BolumSecAsync(urunler);
        urunler.YeniUrun();
        // A name of only spaces counts as empty.
        urunler.FormAd = "   ";
        urunler.FormSatisFiyatiMetni = "15,00";
        await urunler.KaydetAsync();
        Assert.Equal("Ürün adı boş olamaz.", urunler.Mesaj);

        urunler.FormAd = "Limonata";
        urunler.FormBarkodMetni = "8690000999990";
        await urunler.KaydetAsync();
        Assert.Equal(MesajTuru.Basari, urunler.MesajTuru);

        await using var db = tv.Ac();
        var urun = await db.Urunler.Include(u => u.Barkodlar).SingleAsync(u => u.Ad == "Limonata");
        // "15,00" is stored as 1500, and the barcode is saved with the product.
        Assert.Equal(1500, urun.SatisFiyati);
        Assert.Contains(urun.Barkodlar, b => b.Barkod == "8690000999990");
    }
}
