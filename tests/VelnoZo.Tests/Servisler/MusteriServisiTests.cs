/*
 * Runs a customer's credit sale, a partial return and a cash collection, then checks the account
 * statement's totals and running balance. It also checks that a collection larger than the
 * remaining debt is refused.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Cariler;
using VelnoZo.Servisler.Iadeler;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Satislar;
using Xunit;

namespace VelnoZo.Tests.Servisler;

public sealed class MusteriServisiTests
{
    [Fact]
    public async Task Ekstre_veresiye_satisi_iadesi_ve_tahsilati_yuruyen_bakiyeyle_gosterir()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        await using var db = tv.Ac();
        var o = await ServislerOrtami.KurAsync(db);
        var cikolata = await ServislerOrtami.UrunAsync(db, "Çikolata 80 g");
        var musteri = await db.Musteriler.AsNoTracking().SingleAsync();
        // Two chocolates go on the customer's account as a 5000 veresiye payment, opening a debt
        // of 5000.
        var satis = await new SatisServisi(db).SatisiTamamlaAsync(new SatisTamamlaIstegi
        {
            IstekId = Guid.NewGuid(), KasaId = o.KasaId, PersonelId = o.YoneticiId, MusteriId = musteri.Id,
            Satirlar = [new SepetSatiri { UrunId = cikolata.Id, Miktar = 2000 }],
            Odemeler = [new OdemeGirdisi { Tur = OdemeTuru.Veresiye, Tutar = 5000 }],
        });
        // Returning one of the two units credits 2500 back, leaving 2500 owed.
        await new IadeServisi(db).IadeEtAsync(new IadeIstegi
        {
            IstekId = Guid.NewGuid(), KaynakSatisId = satis.SatisId, KasaId = o.KasaId, PersonelId = o.YoneticiId,
            Satirlar = [new IadeSatirGirdisi { KaynakSatirId = (await db.SatisSatirlari.SingleAsync()).Id, Miktar = 1000 }],
        });
        var tahsilat = new CariTahsilatIstegi
        {
            IstekId = Guid.NewGuid(), MusteriId = musteri.Id, PersonelId = o.YoneticiId, KasaId = o.KasaId,
            Tur = OdemeTuru.Nakit, Tutar = 1000,
        };
        await new CariTahsilatServisi(db).TahsilEtAsync(tahsilat);
        // After the 1000 collection only 1500 is owed, so collecting 9000 fails with
        // TahsilatBorcuAsiyor.
        var asan = await Assert.ThrowsAsync<CariIslemException>(() => new CariTahsilatServisi(db).TahsilEtAsync(
            new CariTahsilatIstegi { IstekId = Guid.NewGuid(), MusteriId = musteri.Id, PersonelId = o.YoneticiId,
                KasaId = o.KasaId, Tur = OdemeTuru.Nakit, Tutar = 9000 }));

        var ekstre = await new MusteriServisi(db).EkstreGetirAsync(musteri.Id);

        Assert.Equal(CariHataKodu.TahsilatBorcuAsiyor, asan.Kod);
        // Credits total 3500: 2500 from the return plus 1000 collected. 5000 minus 3500 leaves a
        // closing balance of 1500.
        Assert.Equal((5000L, 3500L, 1500L), (ekstre.ToplamBorc, ekstre.ToplamAlacak, ekstre.KapanisBakiyesi));
        // The running balance after each row is 5000 after the sale, 2500 after the return and
        // 1500 after the collection.
        Assert.Equal([5000L, 2500L, 1500L], ekstre.Satirlar.Select(s => s.Bakiye));
        Assert.StartsWith("Veresiye satış " + satis.FisNo, ekstre.Satirlar[0].Islem);
        // The stored customer balance agrees with the statement's closing balance.
        Assert.Equal(1500, (await db.Musteriler.AsNoTracking().SingleAsync()).Bakiye);
    }
}
