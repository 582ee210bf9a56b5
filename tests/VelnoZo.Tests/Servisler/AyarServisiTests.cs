/*
 * Tests saving settings. An invalid quick-quantity list is refused, and so is a save by a
 * non-manager. A valid list is stored and read back through a new context, and saving identical
 * values again reports no change.
 */
using VelnoZo.Servisler.Ayarlar;
using Xunit;

namespace VelnoZo.Tests.Servisler;

public sealed class AyarServisiTests
{
    [Fact]
    public async Task Kaydedilen_ayar_geri_okunur_gecersiz_deger_reddedilir()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        await using var db = tv.Ac();
        var o = await ServislerOrtami.KurAsync(db, vardiyaAc: false);
        var servis = new AyarServisi(db);
        // Each request writes two keys, so the first successful save reports 2 changes and an
        // identical second save reports 0.
        AyarKaydetIstegi Istek(Guid personel, string deger) => new()
        {
            PersonelId = personel, KasaId = o.KasaId,
            Degerler = new Dictionary<string, string> { ["Stok.HizliMiktarlar"] = deger, ["Ses.Seviye"] = "40" },
        };

        // Neither refusal stores anything, which is why the later valid save still counts both
        // keys as changed.
        var gecersiz = await Assert.ThrowsAsync<AyarIslemException>(() => servis.KaydetAsync(Istek(o.YoneticiId, "0,5")));
        var yetkisiz = await Assert.ThrowsAsync<AyarIslemException>(() => servis.KaydetAsync(Istek(o.KasiyerId, "5,10")));
        // Spaces around items are trimmed: "5, 10 ,25" reads back as 5, 10 and 25.
        var sonuc = await servis.KaydetAsync(Istek(o.YoneticiId, "5, 10 ,25"));
        var okunan = await new AyarServisi(tv.Ac()).GetirAsync();

        Assert.Contains("Hızlı miktar", gecersiz.Message);
        Assert.Contains("yetki", yetkisiz.Message);
        Assert.Equal(2, sonuc.DegisenSayisi);
        Assert.Equal([5L, 10L, 25L], okunan.StokHizliMiktarlar);
        Assert.Equal(40, okunan.Sayi("Ses.Seviye"));
        Assert.Equal(0, (await servis.KaydetAsync(Istek(o.YoneticiId, "5, 10 ,25"))).DegisenSayisi);
    }
}
