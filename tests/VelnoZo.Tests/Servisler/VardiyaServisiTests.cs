/*
 * Covers the shift lifecycle through VardiyaServisi and the register handover through
 * KasaDevriServisi. The lifecycle runs open, approved cash movements, a real sale, closing with a
 * count, then the Z report. The expected cash is built from the opening amount, cash in and out,
 * and cash sales, and the counted amount is compared against it.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Satislar;
using VelnoZo.Servisler.Vardiyalar;
using Xunit;

namespace VelnoZo.Tests.Servisler;

public sealed class VardiyaServisiTests
{
    [Fact]
    public async Task Vardiya_acilir_kasa_hareketi_girer_sayimla_kapanir_z_raporu_okunur()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        await using var db = tv.Ac();
        var o = await ServislerOrtami.KurAsync(db, vardiyaAc: false);
        var servis = new VardiyaServisi(db);
        // The setup opens no shift, so this opening, with 10000 in the drawer, is the only one.
        var acilis = await servis.VardiyaAcAsync(new VardiyaAcIstegi
            { IstekId = Guid.NewGuid(), KasaId = o.KasaId, PersonelId = o.KasiyerId, AcilisNakdi = 10000 });
        KasaHareketiIstegi Hareket(KasaHareketTuru tur, long tutar, Guid? onay) => new()
            { IstekId = Guid.NewGuid(), KasaId = o.KasaId, PersonelId = o.KasiyerId, OnaylayanPersonelId = onay, Tur = tur, Tutar = tutar, Aciklama = "Bozuk para" };

        // A cash movement without an approver is rejected. It is not counted in the expected cash
        // below.
        var yetkisiz = await Assert.ThrowsAsync<VardiyaIslemException>(() => servis.KasaHareketiEkleAsync(Hareket(KasaHareketTuru.ParaGirisi, 5000, null)));
        await servis.KasaHareketiEkleAsync(Hareket(KasaHareketTuru.ParaGirisi, 5000, o.YoneticiId));
        await servis.KasaHareketiEkleAsync(Hareket(KasaHareketTuru.DigerCikis, 2000, o.YoneticiId));
        var ekmek = await ServislerOrtami.UrunAsync(db, "Ekmek 250 g");
        // A sale of three pieces of bread at 10,00 ₺, paid fully in cash, adds 3000 to the shift's
        // expected cash.
        await new SatisServisi(db).SatisiTamamlaAsync(new SatisTamamlaIstegi
        {
            IstekId = Guid.NewGuid(), KasaId = o.KasaId, PersonelId = o.KasiyerId,
            Satirlar = [new SepetSatiri { UrunId = ekmek.Id, Miktar = 3000 }],
            Odemeler = [new OdemeGirdisi { Tur = OdemeTuru.Nakit, Tutar = 3000 }],
        });
        // The manager closes the shift and reports 15500 counted in the drawer.
        var kapanis = await servis.VardiyaKapatAsync(new VardiyaKapatIstegi
            { VardiyaId = acilis.VardiyaId, PersonelId = o.YoneticiId, SayilanNakit = 15500 });
        var rapor = await servis.ZRaporuGetirAsync(acilis.VardiyaId);

        Assert.Equal(VardiyaHataKodu.YetkiYok, yetkisiz.Kod);
        Assert.False(kapanis.ZatenKapaliydi);
        Assert.True(rapor.Kapali);
        Assert.Equal((1, 3000L), (rapor.Satislar.FisSayisi, rapor.Satislar.Toplam));
        // Expected cash is 10000 opening + 5000 in − 2000 out + 3000 from the sale = 16000.
        // Counted minus expected gives −500.
        Assert.Equal((16000L, 15500L, -500L), (rapor.Nakit.BeklenenNakit, rapor.Nakit.SayilanNakit!.Value, rapor.Nakit.Fark!.Value));
        Assert.Equal(VardiyaDurumu.Kapali, (await db.Vardiyalar.AsNoTracking().SingleAsync()).Durum);
    }

    [Fact]
    public async Task Kasa_devri_vardiyayi_kapatip_devredilen_nakitle_yenisini_acar()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        await using var db = tv.Ac();
        var o = await ServislerOrtami.KurAsync(db);
        var vardiya = await db.Vardiyalar.AsNoTracking().SingleAsync();

        // This shift came from the setup with 10000 expected. Out of the 10000 counted, 4000 stays
        // in the drawer for the receiving cashier.
        var devir = await new KasaDevriServisi(db).KasaDevriYapAsync(new KasaDevriIstegi
        {
            IstekId = Guid.NewGuid(), VardiyaId = vardiya.Id, PersonelId = o.YoneticiId,
            SayilanNakit = 10000, DevredilenNakit = 4000, DevralanPersonelId = o.KasiyerId,
        });

        // The amount taken from the drawer is counted minus handed over: 10000 − 4000 = 6000.
        Assert.Equal((4000L, 6000L), (devir.DevredilenNakit, devir.KasadanAlinanNakit));
        // The handover closes the old shift and opens a new one for the receiving cashier, with
        // the handed-over 4000 as opening cash.
        var yeni = await db.Vardiyalar.AsNoTracking().SingleAsync(v => v.Id == devir.YeniVardiyaId);
        Assert.Equal((VardiyaDurumu.Acik, 4000L, o.KasiyerId), (yeni.Durum, yeni.AcilisNakdi, yeni.AcanPersonelId));
        Assert.Equal(VardiyaDurumu.Kapali, (await db.Vardiyalar.AsNoTracking().SingleAsync(v => v.Id == vardiya.Id)).Durum);
    }
}
