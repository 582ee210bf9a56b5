/*
 * Tests barcode lookup and the e-document queue. After a price-label prefix is configured,
 * barcodes for a case pack, a weight label and a price label are resolved to product, quantity and
 * line total. The queue tests cover a simulated integrator that fails and then succeeds, a timeout
 * that fails one record without stopping the batch, and the retry limit after which only manual
 * sending works.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.EBelge;
using VelnoZo.Servisler.KatalogVeCari;
using Xunit;

namespace VelnoZo.Tests.Servisler;

public class BarkodVeEBelgeTestleri
{
    /// <summary>
    /// Appends the EAN-13 check digit computed by TeraziBarkodu to the given body.
    /// </summary>
    private static string Ean13(string govde) => govde + TeraziBarkodu.KontrolHanesi(govde);

    [Fact]
    public async Task BarkodKoliVeTeraziEtiketleriniCozer()
    {
        await using var tv = await Veri.KuruluAsync();
        await using (var db = tv.Ac())
        {
            // Registers "21" as a price-label prefix, saved before the lookup context is opened so
            // that context reads it.
            db.Ayarlar.Add(new Ayar { Anahtar = "Terazi.FiyatOnEkleri", Deger = "21" });
            await db.SaveChangesAsync();
        }
        await using var db2 = tv.Ac();
        var servis = new BarkodSorguServisi(db2);

        // Su'nun 24'lü koli barkodu: bir okutma 24 adet, koli fiyatı 100,00.
        var koli = await servis.CozAsync(Ean13("869000000005"));
        Assert.Equal(("Su 0,5 L", BarkodTuru.Normal, 24000L, 10000L), (koli!.UrunAdi, koli.Tur, koli.Miktar, koli.SatirTutari));

        // Domates (PLU 00123, 40,00/kg): 1,250 kg etiketi.
        var agirlik = await servis.CozAsync(TeraziBarkodu.Olustur("27", "00123", 1250));
        Assert.Equal(("Domates", BarkodTuru.TeraziAgirlik, 1250L, 5000L), (agirlik!.UrunAdi, agirlik.Tur, agirlik.Miktar, agirlik.SatirTutari));

        // Muz (PLU 00124, 65,00/kg): 32,50 tutarlı etiket yarım kiloya döner.
        var fiyat = await servis.CozAsync(TeraziBarkodu.Olustur("21", "00124", 3250));
        Assert.Equal(("Muz", BarkodTuru.TeraziFiyat, 500L, 3250L), (fiyat!.UrunAdi, fiyat.Tur, fiyat.Miktar, fiyat.SatirTutari));

        // A barcode that matches no product gives null.
        Assert.Null(await servis.CozAsync(Ean13("869000000099")));
    }

    [Fact]
    public async Task EBelgeKuyruguSimulasyonlaGonderirHatayiYenidenDener()
    {
        await using var tv = await Veri.KuruluAsync();
        await using var db = tv.Ac();
        var satis = await Veri.SatisAsync(db, DateTime.UtcNow, SatisTuru.Satis, OdemeTuru.Nakit, ("Süt 1 L", 2000));
        db.EBelgeKuyrugu.Add(new EBelgeKuyrugu { SatisId = satis.Id, BelgeTuru = EBelgeTuru.EArsiv });
        await db.SaveChangesAsync();
        // While HataVer is set, the simulated integrator fails every send.
        var entegrator = new SimulasyonEBelgeEntegratoru { HataVer = true };
        var servis = new EBelgeServisi(db, entegrator);

        // IsleAsync returns how many records it sent. The failure counts zero, leaves the record
        // in Hata and raises Deneme to 1.
        Assert.Equal(0, await servis.IsleAsync());
        var bekleyen = Assert.Single(await servis.GonderilemeyenlerAsync());
        Assert.Equal((GibDurumu.Hata, 1), (bekleyen.Durum, bekleyen.Deneme));

        entegrator.HataVer = false;
        // The retry succeeds on the same record, so Deneme ends at 2 and the reply is the
        // simulator's prefix plus the receipt number. The sale's own GIB status follows the queue
        // record.
        Assert.Equal(1, await servis.IsleAsync());
        Assert.Empty(await servis.GonderilemeyenlerAsync());
        var kayit = await db.EBelgeKuyrugu.AsNoTracking().SingleAsync();
        Assert.Equal((GibDurumu.Gonderildi, 2, "SIM-EArsiv-" + satis.FisNo), (kayit.Durum, kayit.Deneme, kayit.Yanit));
        Assert.Equal(GibDurumu.Gonderildi, (await db.Satislar.AsNoTracking().SingleAsync()).GibDurumu);
    }

    /// <summary>Verilen satışta HttpClient zaman aşımı gibi TaskCanceledException atar, ötekileri kabul eder.</summary>
    private sealed class ZamanAsimliEntegrator(Guid asilanSatisId) : IEBelgeEntegratoru
    {
        public string Ad => "Zaman aşımı";

        /// <summary>
        /// The throw expression makes the method throw directly instead of returning a faulted
        /// task; the service must handle this per record, as the next test checks.
        /// </summary>
        public Task<EBelgeSonucu> GonderAsync(EBelgeIstegi istek, CancellationToken ct = default) =>
            istek.SatisId == asilanSatisId
                ? throw new TaskCanceledException("The request was canceled due to the configured HttpClient.Timeout.")
                : Task.FromResult(new EBelgeSonucu(true, "OK-" + istek.FisNo));
    }

    [Fact]
    public async Task EBelgeZamanAsimiHataOlarakKalirDigerleriGonderilir()
    {
        await using var tv = await Veri.KuruluAsync();
        await using var db = tv.Ac();
        var asilan = await Veri.SatisAsync(db, DateTime.UtcNow, SatisTuru.Satis, OdemeTuru.Nakit, ("Süt 1 L", 1000));
        var diger = await Veri.SatisAsync(db, DateTime.UtcNow, SatisTuru.Satis, OdemeTuru.Nakit, ("Su 0,5 L", 1000));
        db.EBelgeKuyrugu.Add(new EBelgeKuyrugu { SatisId = asilan.Id, BelgeTuru = EBelgeTuru.EArsiv });
        db.EBelgeKuyrugu.Add(new EBelgeKuyrugu { SatisId = diger.Id, BelgeTuru = EBelgeTuru.EArsiv });
        await db.SaveChangesAsync();

        // The timed-out record stays queued as failed with its counter raised; the batch goes on.
        Assert.Equal(1, await new EBelgeServisi(db, new ZamanAsimliEntegrator(asilan.Id)).IsleAsync());
        // The records are keyed by sale id so each one can be checked on its own.
        var kayitlar = await db.EBelgeKuyrugu.AsNoTracking().ToDictionaryAsync(k => k.SatisId);
        Assert.Equal((GibDurumu.Hata, 1), (kayitlar[asilan.Id].Durum, kayitlar[asilan.Id].Deneme));
        Assert.Equal(GibDurumu.Gonderildi, kayitlar[diger.Id].Durum);
    }

    [Fact]
    public async Task EBelgeBesHatadanSonraOtomatikDenenmezElleGonderilir()
    {
        await using var tv = await Veri.KuruluAsync();
        await using var db = tv.Ac();
        var satis = await Veri.SatisAsync(db, DateTime.UtcNow, SatisTuru.Satis, OdemeTuru.Kart, ("Su 0,5 L", 1000));
        var kuyruk = db.EBelgeKuyrugu.Add(new EBelgeKuyrugu { SatisId = satis.Id, BelgeTuru = EBelgeTuru.EArsiv }).Entity;
        await db.SaveChangesAsync();
        var entegrator = new SimulasyonEBelgeEntegratoru { HataVer = true };
        var servis = new EBelgeServisi(db, entegrator);

        // Runs one pass more than the limit. Deneme stops at AzamiOtomatikDeneme, so the extra
        // pass leaves the record alone.
        for (var i = 0; i < EBelgeServisi.AzamiOtomatikDeneme + 1; i++) await servis.IsleAsync();
        Assert.Equal(EBelgeServisi.AzamiOtomatikDeneme, (await db.EBelgeKuyrugu.AsNoTracking().SingleAsync()).Deneme);

        entegrator.HataVer = false;
        // Even with the integrator working again, automatic processing does not pick the record
        // up.
        Assert.Equal(0, await servis.IsleAsync());
        // Manual sending by queue id succeeds; a second call returns false because the record has
        // already been sent.
        Assert.True(await servis.GonderAsync(kuyruk.Id));
        Assert.False(await servis.GonderAsync(kuyruk.Id));
    }
}
