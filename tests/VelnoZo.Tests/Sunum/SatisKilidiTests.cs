/*
 * Checks how the sale lock behaves after the license gate fails. A quick-sale setup records one
 * cash sale and scans a product again. Activation against a locally started cloud server is
 * refused. Once a read-only SatisKilidi is attached, the view model neither adds to the scanned
 * line nor completes a sale, and the database keeps its single sale.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.Sunum.Bulut;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Tests.Bulut;
using Xunit;

namespace VelnoZo.Tests.Sunum;

/// <summary>007 App'in lisans kapısı: aktivasyon reddedilir, satış geçmişi olan kasa salt okunur açılır.</summary>
public class SatisKilidiTests
{
    [Fact]
    public async Task Lisans_sunucusu_aktivasyonu_reddedince_satisli_kasa_salt_okunur_kalir()
    {
        var k = await HizliSatisTests.KurAsync("900", "9000");
        await using var _ = k.Tv;
        var vm = k.Vm;
        var sut = await HizliSatisTests.BarkodAsync(k.Tv, "Süt 1 L");
        await vm.BarkodIsleAsync(sut);
        Assert.True(await vm.NakitTamamlaAsync(null));
        // The line scanned here, one unit or 1000, serves as the baseline to show that the locked
        // scan below does not change it.
        await vm.BarkodIsleAsync(sut); // lisans düşmeden önce sepete girmiş satır

        await using var sunucu = await BulutSunucusu.BaslatAsync();
        var kapi = new Kasa(k.Tv, sunucu.Ayarlar).Kapi;
        var durum = await kapi.AcilisDenetimiAsync();
        Assert.False(durum.Gecerli);
        var aktivasyon = new AktivasyonViewModel(kapi, sunucu.Adres, durum.Mesaj) { Eposta = "isletme@ornek.test", AktivasyonKodu = "KOD-1" };
        var tamamlandi = false;
        aktivasyon.Tamamlandi += (_, _) => tamamlandi = true;
        await aktivasyon.AktiflestirCommand.ExecuteAsync("parola");
        Assert.False(tamamlandi);
        Assert.Equal("Stand-in sunucu lisans vermez.", aktivasyon.Hata);

        // Pencere aktivasyonsuz kapandı ve satış geçmişi var: App kasayı salt okunur açar.
        await using (var db = k.Tv.Ac()) Assert.True(await db.Satislar.IgnoreQueryFilters().AnyAsync());
        var kilit = new SatisKilidi();
        kilit.SaltOkunurYap(durum.Mesaj);
        vm.SatisKilidi = kilit;
        await vm.BarkodIsleAsync(sut);
        // The quantity is still 1000 after the locked scan, and the lock's message is shown
        // instead.
        Assert.Equal(1000, vm.Satirlar.Single().Miktar);
        Assert.Equal(kilit.Mesaj, vm.Mesaj);
        Assert.False(await vm.NakitTamamlaAsync(null));
        await using var db2 = k.Tv.Ac();
        // The blocked checkout wrote nothing, so only the first sale exists.
        Assert.Equal(1, await db2.Satislar.CountAsync());
    }
}
