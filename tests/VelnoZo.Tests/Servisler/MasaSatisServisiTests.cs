/*
 * Tests MasaSatisServisi on a SQLite test database seeded by ServislerOrtami.KurAsync, with setup
 * and service sharing one context. The first case is a table bill that is ordered, moved, paid in
 * two parts and closed into a single sale. The second shows that an approver who may only delete
 * lines cannot authorise a price override. The third is a takeaway order that PaketServisi later
 * finds by the customer's phone number.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.MasaSatis;
using Xunit;

namespace VelnoZo.Tests.Servisler;

public sealed class MasaSatisServisiTests
{
    [Fact]
    public async Task Adisyon_acilir_masa_tasinir_parca_odenir_ve_tek_satisla_kapanir()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        await using var db = tv.Ac();
        var o = await ServislerOrtami.KurAsync(db);
        await BaslangicVerileri.VarsayilanMasalariEkleAsync(db);
        // The first two tables by No are read untracked; the bill starts on the first and moves to
        // the second.
        var masalar = await db.Masalar.AsNoTracking().OrderBy(m => m.No).Take(2).ToListAsync();
        var cikolata = await ServislerOrtami.UrunAsync(db, "Çikolata 80 g");
        var ekmek = await ServislerOrtami.UrunAsync(db, "Ekmek 250 g");
        var servis = new MasaSatisServisi(db);
        // The caller chooses the bill id, and the sale produced on closing reuses it as its own Id
        // (asserted below).
        var adisyonId = Guid.NewGuid();

        // Two chocolates and one bread give a bill total of 6000.
        var siparis = await servis.SiparisKaydetAsync(new SiparisKaydetIstegi
        {
            MasaId = masalar[0].Id, AdisyonId = adisyonId, KasaId = o.KasaId, PersonelId = o.KasiyerId,
            Kalemler = [new KalemGirdisi { KalemId = Guid.NewGuid(), UrunId = cikolata.Id, Miktar = 2000 },
                        new KalemGirdisi { KalemId = Guid.NewGuid(), UrunId = ekmek.Id, Miktar = 1000 }],
        });
        var tasinan = await servis.MasaTasiAsync(new MasaTasimaIstegi
            { AdisyonId = adisyonId, HedefMasaId = masalar[1].Id, KasaId = o.KasaId, PersonelId = o.KasiyerId });
        // A card payment of 2000 leaves 4000 open, so the close attempted next throws with code
        // KalanVar.
        var kart = await servis.OdemeAlAsync(new AdisyonOdemeIstegi
        {
            IstekId = Guid.NewGuid(), AdisyonId = adisyonId, KasaId = o.KasaId, PersonelId = o.KasiyerId,
            Tur = OdemeTuru.Kart, Tutar = 2000, Kalemler = [],
        });
        var kalanVar = await Assert.ThrowsAsync<MasaIslemException>(() => servis.HesapKapatAsync(new HesapKapatIstegi
            { AdisyonId = adisyonId, KasaId = o.KasaId, PersonelId = o.KasiyerId }));
        // A cash payment of 4000 with 5000 handed over gives 1000 change, while the card payment
        // returned 0.
        var nakit = await servis.OdemeAlAsync(new AdisyonOdemeIstegi
        {
            IstekId = Guid.NewGuid(), AdisyonId = adisyonId, KasaId = o.KasaId, PersonelId = o.KasiyerId,
            Tur = OdemeTuru.Nakit, Tutar = 4000, AlinanNakit = 5000, Kalemler = [],
        });
        // With nothing left, the close yields a sale with GenelToplam 6000 and ZatenKapaliydi
        // false. Closing again returns ZatenKapaliydi true instead of throwing.
        var kapanis = await servis.HesapKapatAsync(new HesapKapatIstegi
            { AdisyonId = adisyonId, KasaId = o.KasaId, PersonelId = o.KasiyerId });
        var tekrar = await servis.HesapKapatAsync(new HesapKapatIstegi
            { AdisyonId = adisyonId, KasaId = o.KasaId, PersonelId = o.KasiyerId });

        Assert.Equal(6000, siparis.Adisyon.Toplam);
        Assert.Equal(masalar[1].Id, tasinan.MasaId);
        Assert.Equal((0L, 1000L), (kart.ParaUstu, nakit.ParaUstu));
        Assert.Equal(MasaHataKodu.KalanVar, kalanVar.Kod);
        Assert.Equal((6000L, false), (kapanis.GenelToplam, kapanis.ZatenKapaliydi));
        Assert.True(tekrar.ZatenKapaliydi);
        var satis = await db.Satislar.Include(s => s.Odemeler).SingleAsync();
        Assert.Equal((adisyonId, SatisKanali.Masa), (satis.Id, satis.Kanal));
        // Order() sorts the payment types by enum value, so the check does not depend on the order
        // the payments were stored in.
        Assert.Equal([OdemeTuru.Nakit, OdemeTuru.Kart], satis.Odemeler.Select(x => x.Tur).Order());
        Assert.Equal(AdisyonDurumu.Kapandi, (await db.Adisyonlar.AsNoTracking().SingleAsync()).Durum);
    }

    [Fact]
    public async Task Silme_onayi_fiyat_degistirme_yetkisinin_yerine_gecmez()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        await using var db = tv.Ac();
        var o = await ServislerOrtami.KurAsync(db);
        await BaslangicVerileri.VarsayilanMasalariEkleAsync(db);
        var masa = await db.Masalar.AsNoTracking().OrderBy(m => m.No).FirstAsync();
        var cikolata = await ServislerOrtami.UrunAsync(db, "Çikolata 80 g");
        var ekmek = await ServislerOrtami.UrunAsync(db, "Ekmek 250 g");
        // The approver's role is given only the line-deletion permission.
        var sef = new Personel { AdSoyad = "Şef", KullaniciKodu = "300", PinHash = "-", Rol = new Rol { Ad = "Şef" } };
        sef.Rol.Yetkiler.Add(new RolYetkisi { Yetki = Yetki.SatirSilme });
        db.Personeller.Add(sef);
        await db.SaveChangesAsync();
        var servis = new MasaSatisServisi(db);
        var adisyonId = Guid.NewGuid();
        var ilk = await servis.SiparisKaydetAsync(new SiparisKaydetIstegi
        {
            MasaId = masa.Id, AdisyonId = adisyonId, KasaId = o.KasaId, PersonelId = o.KasiyerId,
            Kalemler = [new KalemGirdisi { KalemId = Guid.NewGuid(), UrunId = cikolata.Id, Miktar = 1000 }],
        });

        var hata = await Assert.ThrowsAsync<MasaIslemException>(() => servis.SiparisKaydetAsync(new SiparisKaydetIstegi
        {
            MasaId = masa.Id, AdisyonId = adisyonId, BeklenenSurum = ilk.Adisyon!.Surum, KasaId = o.KasaId,
            PersonelId = o.KasiyerId, OnaylayanPersonelId = sef.Id, IptalSebebi = "Vazgeçti",
            Kalemler = [new KalemGirdisi { KalemId = Guid.NewGuid(), UrunId = ekmek.Id, Miktar = 1000, BirimFiyat = ekmek.SatisFiyati + 100 }],
        }));

        // The error names FiyatDegistirme as the missing permission, showing that the approver's
        // SatirSilme does not cover a price change.
        Assert.Equal((MasaHataKodu.YetkiYok, (Yetki?)Yetki.FiyatDegistirme), (hata.Kod, hata.GerekenYetki));
    }

    [Fact]
    public async Task Paket_musterisinin_kapanmis_siparisi_gecmiste_ve_adda_gorunur()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        await using var db = tv.Ac();
        var o = await ServislerOrtami.KurAsync(db);
        var ekmek = await ServislerOrtami.UrunAsync(db, "Ekmek 250 g");
        var servis = new MasaSatisServisi(db);
        var adisyonId = Guid.NewGuid();
        // No table id is given; the Paket channel and the customer name and phone describe the
        // order instead.
        var siparis = await servis.SiparisKaydetAsync(new SiparisKaydetIstegi
        {
            AdisyonId = adisyonId, KasaId = o.KasaId, PersonelId = o.KasiyerId, Kanal = SatisKanali.Paket,
            MusteriAdi = "Ayşe", MusteriTelefon = "0532 123 45 67",
            Kalemler = [new KalemGirdisi { KalemId = Guid.NewGuid(), UrunId = ekmek.Id, Miktar = 1000 }],
        });
        // Paying the full bill total by card lets the close below succeed.
        await servis.OdemeAlAsync(new AdisyonOdemeIstegi
        {
            IstekId = Guid.NewGuid(), AdisyonId = adisyonId, KasaId = o.KasaId, PersonelId = o.KasiyerId,
            Tur = OdemeTuru.Kart, Tutar = siparis.Adisyon!.Toplam, Kalemler = [],
        });
        await servis.HesapKapatAsync(new HesapKapatIstegi { AdisyonId = adisyonId, KasaId = o.KasaId, PersonelId = o.KasiyerId });

        // The number is queried with the country code and different spacing from the form used
        // when saving, so the lookup must treat both forms as the same customer.
        var bilgi = await new PaketServisi(db).MusteriBulAsync("+90 532 123 45 67");

        Assert.Equal("Ayşe", bilgi.Ad);
        // SonSiparisler must hold exactly this bill even though it is already closed.
        Assert.Equal([adisyonId], bilgi.SonSiparisler.Select(s => s.AdisyonId));
    }
}
