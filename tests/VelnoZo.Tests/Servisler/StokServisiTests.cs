/*
 * Exercises StokServisi stock corrections and waste records against the seeded catalogue. It
 * checks authority, duplicate detection by IstekId, the stock delta derived from a target level,
 * and which products appear on the critical-stock list.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Stok;
using Xunit;

namespace VelnoZo.Tests.Servisler;

public sealed class StokServisiTests
{
    [Fact]
    public async Task Duzeltme_ve_fire_stogu_degistirir_kritik_listeye_duser()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        await using var db = tv.Ac();
        var o = await ServislerOrtami.KurAsync(db, vardiyaAc: false);
        var ekmek = await ServislerOrtami.UrunAsync(db, "Ekmek 250 g");
        var sut = await ServislerOrtami.UrunAsync(db, "Süt 1 L");
        var servis = new StokServisi(db);
        // A correction can give a target level (HedefStok) instead of a delta. The service works
        // out the movement as the target minus the current stock.
        var duzeltme = new StokDuzeltmeIstegi
        {
            IstekId = Guid.NewGuid(), UrunId = ekmek.Id, PersonelId = o.YoneticiId, HedefStok = 5000,
            Tur = StokHareketTuru.Duzeltme, Sebep = "Sayım", Aciklama = "Raf sayımı",
        };

        // This request comes from the cashier and uses a delta (Miktar) instead of a target. It
        // fails for lack of authority before any movement is written.
        var yetkisiz = await Assert.ThrowsAsync<StokIslemException>(() => servis.StokDuzeltAsync(new StokDuzeltmeIstegi
        {
            IstekId = Guid.NewGuid(), UrunId = ekmek.Id, PersonelId = o.KasiyerId, Miktar = 1000,
            Tur = StokHareketTuru.Duzeltme, Sebep = "Sayım", Aciklama = "Raf sayımı",
        }));
        // The result of −55000 with a new stock of 5000 means bread started at 60000: 5000 − 60000
        // = −55000.
        var sonuc = await servis.StokDuzeltAsync(duzeltme);
        // The same request object, with the same IstekId, is submitted again. It must be reported
        // as already stored and must not move stock twice.
        var tekrar = await servis.StokDuzeltAsync(duzeltme);
        // For a waste (Fire) movement, a positive Miktar lowers stock, so milk ends 2000 below its
        // starting level.
        var fire = await servis.StokDuzeltAsync(new StokDuzeltmeIstegi
        {
            IstekId = Guid.NewGuid(), UrunId = sut.Id, PersonelId = o.YoneticiId, Miktar = 2000,
            Tur = StokHareketTuru.Fire, Sebep = "Bozulma", Aciklama = "Son kullanma tarihi geçti",
        });
        var kritik = await servis.KritikStoklariGetirAsync();

        Assert.Equal(StokHataKodu.YetkiYok, yetkisiz.Kod);
        Assert.Equal((-55000L, 5000L, false), (sonuc.Miktar, sonuc.YeniStok, sonuc.ZatenKayitliydi));
        Assert.True(tekrar.ZatenKayitliydi);
        Assert.Equal(sut.MevcutStok - 2000, fire.YeniStok);
        // Apart from the opening-stock rows, there are exactly two movements: one correction and
        // one waste. The rejected call and the duplicate wrote nothing.
        Assert.Equal(2, await db.StokHareketleri.CountAsync(h => h.Tur != StokHareketTuru.AcilisStogu));
        // At 5000 bread is on the critical list, while milk after losing 2000 is not.
        Assert.Contains(kritik, k => k.UrunId == ekmek.Id);
        Assert.DoesNotContain(kritik, k => k.UrunId == sut.Id);
    }
}
