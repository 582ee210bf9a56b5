/*
 * Sells four units of one product for cash and returns three of them. A second return beyond the
 * one unit left is refused, and stock, the stock movement and the shift's expected cash reflect
 * only the accepted return.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Iadeler;
using VelnoZo.Servisler.Satislar;
using Xunit;

namespace VelnoZo.Tests.Servisler;

public sealed class IadeServisiTests
{
    [Fact]
    public async Task Kismi_iade_stogu_geri_koyar_satilandan_fazlasi_reddedilir()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        await using var db = tv.Ac();
        var o = await ServislerOrtami.KurAsync(db);
        var su = await ServislerOrtami.UrunAsync(db, "Su 0,5 L");
        var satis = await new SatisServisi(db).SatisiTamamlaAsync(new SatisTamamlaIstegi
        {
            IstekId = Guid.NewGuid(), KasaId = o.KasaId, PersonelId = o.KasiyerId,
            Satirlar = [new SepetSatiri { UrunId = su.Id, Miktar = 4000 }],
            Odemeler = [new OdemeGirdisi { Tur = OdemeTuru.Nakit, Tutar = 2000 }],
        });
        var satirId = (await db.SatisSatirlari.SingleAsync()).Id;
        IadeIstegi Iade(long miktar) => new()
        {
            IstekId = Guid.NewGuid(), KaynakSatisId = satis.SatisId, KasaId = o.KasaId, PersonelId = o.YoneticiId,
            Satirlar = [new IadeSatirGirdisi { KaynakSatirId = satirId, Miktar = miktar }],
        };

        // Quantities are in thousandths, so 3000 is three of the four units sold; refunded at the
        // sale's unit price of 500 each, they give 1500.
        var iade = await new IadeServisi(db).IadeEtAsync(Iade(3000));
        // Only one unit is still returnable, so asking for two (2000) fails with
        // IadeMiktariAsiyor.
        var fazla = await Assert.ThrowsAsync<IadeIslemException>(() => new IadeServisi(db).IadeEtAsync(Iade(2000)));

        Assert.Equal(1500, iade.IadeToplami);
        Assert.Equal(IadeHataKodu.IadeMiktariAsiyor, fazla.Kod);
        // Stock drops by 4000 for the sale and rises by 3000 for the return, a net change of
        // -1000.
        Assert.Equal(su.MevcutStok - 1000, (await ServislerOrtami.UrunAsync(db, "Su 0,5 L")).MevcutStok);
        Assert.Equal(3000, (await db.StokHareketleri.SingleAsync(h => h.Tur == StokHareketTuru.SatisIade)).Miktar);
        // Expected cash grows by the 2000 cash payment and shrinks by the 1500 refund.
        Assert.Equal(10000 + 2000 - 1500, (await db.Vardiyalar.SingleAsync()).BeklenenNakit);
    }
}
