using VelnoZo.BulutIstemci;
using Xunit;

namespace VelnoZo.Tests.Bulut;

public sealed class LisansKapisiTests
{
    [Fact]
    public async Task Aktivasyon_reddedilir_muhur_yazilmaz_kapi_kapali_kalir()
    {
        await using var sunucu = await BulutSunucusu.BaslatAsync();
        await using var tv = await TestVeritabani.SqliteAsync();
        var kasa = new Kasa(tv, sunucu.Ayarlar);

        var sonuc = await kasa.Kapi.AktiflestirAsync("isletme@ornek.test", "parola", "KOD-1");

        Assert.False(sonuc.Gecerli);
        Assert.Equal("Stand-in sunucu lisans vermez.", sonuc.Mesaj);
        Assert.Null(await kasa.Depo.OkuAsync(BulutAyarDeposu.LisansMuhuruAnahtari));
        var acilis = await kasa.Kapi.AcilisDenetimiAsync();
        Assert.False(acilis.Gecerli);
        Assert.Equal(LisansKapisi.LisansAktifDegilMesaji, acilis.Mesaj);
        Assert.Null(await kasa.Kapi.CihazKimligiAsync());
    }

    [Fact]
    public async Task Cevrimdisi_sunucu_red_sayilmaz()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        var kasa = new Kasa(tv, new BulutIstemciAyarlari { Adres = BulutSunucusu.BosAdres() });

        var sonuc = await kasa.Kapi.AktiflestirAsync("isletme@ornek.test", "parola", null);

        Assert.False(sonuc.Gecerli);
        Assert.StartsWith("VelnoZo'a ulaşılamadı", sonuc.Mesaj);
        await Assert.ThrowsAsync<BulutErisimHatasi>(() => kasa.Api.CekAsync(0, Kasa.Kimlik.CihazAnahtari, Kasa.Kimlik.Hwid));
    }
}
