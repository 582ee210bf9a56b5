using Microsoft.EntityFrameworkCore;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Satislar;
using Xunit;

namespace VelnoZo.Tests.Servisler;

public sealed class SatisServisiTests
{
    [Fact]
    public async Task Iki_satirli_bolunmus_odemeli_satis_bir_kez_yazilir()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        await using var db = tv.Ac();
        var o = await ServislerOrtami.KurAsync(db);
        var sut = await ServislerOrtami.UrunAsync(db, "Süt 1 L");
        var su = await ServislerOrtami.UrunAsync(db, "Su 0,5 L");
        var istek = new SatisTamamlaIstegi
        {
            IstekId = Guid.NewGuid(), KasaId = o.KasaId, PersonelId = o.KasiyerId,
            Satirlar = [new SepetSatiri { UrunId = sut.Id, Miktar = 2000 }, new SepetSatiri { UrunId = su.Id, Miktar = 3000 }],
            // 2 × 32,50 + 3 × 5,00 = 80,00 ₺: 50,00 nakit (100,00 alındı), 30,00 kart.
            Odemeler = [new OdemeGirdisi { Tur = OdemeTuru.Nakit, Tutar = 5000, AlinanNakit = 10000 },
                        new OdemeGirdisi { Tur = OdemeTuru.Kart, Tutar = 3000 }],
        };

        var sonuc = await new SatisServisi(db).SatisiTamamlaAsync(istek);
        var tekrar = await new SatisServisi(db).SatisiTamamlaAsync(istek);

        Assert.Equal(("K1-000001", 8000L, 5000L, false), (sonuc.FisNo, sonuc.GenelToplam, sonuc.ParaUstu, sonuc.ZatenKayitliydi));
        Assert.True(tekrar.ZatenKayitliydi);
        Assert.Equal(sonuc.SatisId, tekrar.SatisId);
        var satis = await db.Satislar.Include(s => s.Satirlar).Include(s => s.Odemeler).SingleAsync();
        Assert.Equal(2, satis.Satirlar.Count);
        Assert.Equal(2, satis.Odemeler.Count);
        Assert.Equal(-2000, (await db.StokHareketleri.SingleAsync(h => h.UrunId == sut.Id && h.Tur == StokHareketTuru.Satis)).Miktar);
        Assert.Equal(sut.MevcutStok - 2000, (await ServislerOrtami.UrunAsync(db, "Süt 1 L")).MevcutStok);
        Assert.Equal(15000, (await db.Vardiyalar.SingleAsync()).BeklenenNakit);
    }

    [Fact]
    public async Task Acik_vardiya_yoksa_satis_reddedilir()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        await using var db = tv.Ac();
        var o = await ServislerOrtami.KurAsync(db, vardiyaAc: false);
        var ekmek = await ServislerOrtami.UrunAsync(db, "Ekmek 250 g");

        var ex = await Assert.ThrowsAsync<SatisIslemException>(() => new SatisServisi(db).SatisiTamamlaAsync(new SatisTamamlaIstegi
        {
            IstekId = Guid.NewGuid(), KasaId = o.KasaId, PersonelId = o.KasiyerId,
            Satirlar = [new SepetSatiri { UrunId = ekmek.Id, Miktar = 1000 }],
            Odemeler = [new OdemeGirdisi { Tur = OdemeTuru.Nakit, Tutar = 1000 }],
        }));

        Assert.Equal(SatisHataKodu.VardiyaYok, ex.Kod);
        Assert.False(await db.Satislar.AnyAsync());
    }

    [Fact]
    public async Task Veresiye_satis_yetki_ister_tutar_tutmali_ve_musteri_borcuna_yazilir()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        await using var db = tv.Ac();
        var o = await ServislerOrtami.KurAsync(db);
        var cikolata = await ServislerOrtami.UrunAsync(db, "Çikolata 80 g");
        var musteri = await db.Musteriler.AsNoTracking().SingleAsync();
        var istekId = Guid.NewGuid();
        // 25,00 ₺ − 5,00 ₺ fiş indirimi = 20,00 ₺ veresiye.
        SatisTamamlaIstegi Istek(long odeme, Guid? onaylayan = null) => new()
        {
            IstekId = istekId, KasaId = o.KasaId, PersonelId = o.KasiyerId, OnaylayanPersonelId = onaylayan,
            MusteriId = musteri.Id, FisIndirimi = 500,
            Satirlar = [new SepetSatiri { UrunId = cikolata.Id, Miktar = 1000 }],
            Odemeler = [new OdemeGirdisi { Tur = OdemeTuru.Veresiye, Tutar = odeme }],
        };

        var eksik = await Assert.ThrowsAsync<SatisIslemException>(() => new SatisServisi(db).SatisiTamamlaAsync(Istek(1900)));
        var yetkisiz = await Assert.ThrowsAsync<SatisIslemException>(() => new SatisServisi(db).SatisiTamamlaAsync(Istek(2000)));
        var sonuc = await new SatisServisi(db).SatisiTamamlaAsync(Istek(2000, o.YoneticiId));

        Assert.Equal(SatisHataKodu.OdemeTutariUyusmuyor, eksik.Kod);
        Assert.Equal(SatisHataKodu.YetkiGerekli, yetkisiz.Kod);
        Assert.Equal(2000, sonuc.GenelToplam);
        Assert.Equal(2000, (await db.Musteriler.AsNoTracking().SingleAsync()).Bakiye);
        Assert.Equal(2000, (await db.CariHareketler.SingleAsync(h => h.Tur == CariHareketTuru.Borc)).Tutar);
        Assert.Equal(o.YoneticiId, (await db.DenetimKayitlari.SingleAsync(d => d.VarlikId == sonuc.SatisId)).OnaylayanPersonelId);
    }
}
