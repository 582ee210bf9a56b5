/*
 * Exercises the product service end to end: defining a product with two barcodes, repeating the
 * same request, changing its price and receiving goods. It then checks stock, average cost, the
 * supplier ledger and the purchase report with its Excel workbook. A second test sends three
 * invalid requests and expects each to be refused with its own error code, leaving no purchase
 * document behind.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Raporlar;
using Xunit;

namespace VelnoZo.Tests.Servisler;

public class KatalogTestleri
{
    [Fact]
    public async Task UrunTanimlanirFiyatiDegisirMalKabulStokVeMaliyetiYurutur()
    {
        await using var tv = await Veri.KuruluAsync();
        await using var db = tv.Ac();
        var yonetici = await Veri.YoneticiAsync(db);
        var adet = await db.Birimler.FirstAsync(b => b.Ad == "Adet");
        var kdv20 = await db.KdvOranlari.FirstAsync(k => k.Oran == 2000);
        var servis = new UrunServisi(db);
        var tanim = new UrunTanimlaIstegi
        {
            IstekId = Guid.NewGuid(), PersonelId = yonetici, Ad = "Ayran 200 ml", BirimId = adet.Id, KdvOraniId = kdv20.Id,
            SatisFiyati = 1500, AlisFiyati = 800, AcilisStogu = 10000,
            Barkodlar = [new BarkodGirdisi { Barkod = Veri.Ean13("869123400001") },
                         new BarkodGirdisi { Barkod = Veri.Ean13("869123400002"), Carpan = 6000, OzelFiyat = 8000 }]
        };

        // Sending the same request again with the same IstekId returns the first product flagged
        // as already registered, instead of creating a duplicate.
        var urunId = (await servis.UrunTanimlaAsync(tanim)).UrunId;
        var tekrar = await servis.UrunTanimlaAsync(tanim);
        Assert.Equal((urunId, true), (tekrar.UrunId, tekrar.ZatenKayitliydi));

        await servis.FiyatGuncelleAsync(new FiyatGuncelleIstegi { IstekId = Guid.NewGuid(), UrunId = urunId, PersonelId = yonetici, YeniFiyat = 1750 });
        // The price change leaves exactly one history row, holding the old and the new price.
        var gecmis = await db.FiyatGecmisleri.AsNoTracking().SingleAsync(f => f.UrunId == urunId);
        Assert.Equal((1500L, 1750L), (gecmis.EskiFiyat, gecmis.YeniFiyat));

        // 10 more at 10,00 net; with 20% VAT the acceptance cost is 12,00, so the average of 10 at
        // 8,00 and 10 at 12,00 is 10,00.
        var tedarikci = await db.Tedarikciler.FirstAsync();
        var kabul = await servis.MalKabulAsync(new MalKabulIstegi
        {
            IstekId = Guid.NewGuid(), TedarikciId = tedarikci.Id, BelgeNo = "A-1", BelgeTarihi = DateTime.UtcNow, PersonelId = yonetici,
            Satirlar = [new MalKabulSatiri { UrunId = urunId, Miktar = 10000, BirimFiyat = 1000 }]
        });
        // Net 10000 (ten units at 1000) plus 20% VAT of 2000 gives a gross total of 12000.
        Assert.Equal((10000L, 2000L, 12000L), (kabul.AraToplam, kabul.KdvToplam, kabul.GenelToplam));
        // Clearing the tracker makes the next read come from the database rather than from
        // entities already held in memory.
        db.ChangeTracker.Clear();
        var urun = await db.Urunler.AsNoTracking().SingleAsync(u => u.Id == urunId);
        // Stock is the opening 10000 plus the received 10000. The purchase price becomes the
        // VAT-inclusive 1200, and the sale price keeps its earlier update.
        Assert.Equal((20000L, 1000L, 1200L, 1750L), (urun.MevcutStok, urun.OrtalamaMaliyet, urun.AlisFiyati, urun.SatisFiyati));
        // The supplier's ledger entry for the document carries the gross total.
        Assert.Equal(12000L, (await db.TedarikciHareketleri.AsNoTracking().SingleAsync(h => h.AlisBelgesiId == kabul.BelgeId)).Tutar);

        // The purchase report lists the document's line, and its workbook has the two sheets.
        var satirlar = await new AlisRaporuServisi(db).SatirlarAsync(DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddDays(1));
        var satir = Assert.Single(satirlar);
        Assert.Equal(("A-1", "Ayran 200 ml"), (satir.BelgeNo, satir.UrunAdi));
        // ExcelUret returns the workbook as bytes, which ClosedXML opens from a memory stream.
        using var kitap = new ClosedXML.Excel.XLWorkbook(new MemoryStream(
            AlisRaporuServisi.ExcelUret(satirlar, DateTime.Today.AddDays(-1), DateTime.Today)));
        Assert.Equal(2, kitap.Worksheets.Count);
    }

    [Fact]
    public async Task KatalogKurallariAyniFiyatiBaskaUrununBarkodunuVeKesirliAdediReddeder()
    {
        await using var tv = await Veri.KuruluAsync();
        await using var db = tv.Ac();
        var yonetici = await Veri.YoneticiAsync(db);
        var sut = await db.Urunler.AsNoTracking().FirstAsync(u => u.Ad == "Süt 1 L");
        var servis = new UrunServisi(db);
        // Runs an operation, requires it to throw KatalogIslemException, and returns that
        // exception's error code for comparison.
        async Task<KatalogHataKodu> Kod(Func<Task> islem) => (await Assert.ThrowsAsync<KatalogIslemException>(islem)).Kod;

        // Setting the price the product already has is refused.
        Assert.Equal(KatalogHataKodu.FiyatAyni, await Kod(() => servis.FiyatGuncelleAsync(new FiyatGuncelleIstegi
            { IstekId = Guid.NewGuid(), UrunId = sut.Id, PersonelId = yonetici, YeniFiyat = sut.SatisFiyati })));
        // This barcode already belongs to another product, so the new product cannot claim it.
        Assert.Equal(KatalogHataKodu.BarkodZatenKayitli, await Kod(() => servis.UrunTanimlaAsync(new UrunTanimlaIstegi
        {
            IstekId = Guid.NewGuid(), PersonelId = yonetici, Ad = "Süt 1 L (yeni)", BirimId = sut.BirimId, KdvOraniId = sut.KdvOraniId,
            SatisFiyati = 3000, Barkodlar = [new BarkodGirdisi { Barkod = Veri.Ean13("869000000001") }]
        })));
        // 1500 is a fractional quantity (one and a half units) and is refused with MiktarGecersiz.
        Assert.Equal(KatalogHataKodu.MiktarGecersiz, await Kod(() => servis.MalKabulAsync(new MalKabulIstegi
        {
            IstekId = Guid.NewGuid(), TedarikciId = db.Tedarikciler.First().Id, BelgeNo = "A-2", BelgeTarihi = DateTime.UtcNow,
            PersonelId = yonetici, Satirlar = [new MalKabulSatiri { UrunId = sut.Id, Miktar = 1500, BirimFiyat = 2600 }]
        })));
        // None of the refused requests left a purchase document behind.
        Assert.Equal(0, await db.AlisBelgeleri.CountAsync());
    }
}
