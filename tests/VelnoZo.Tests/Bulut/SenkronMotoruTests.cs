/*
 * Tests the sync engine exposed as Kasa.Motor against a cloud server started for each test. The
 * cases cover uploading a sale with its product and shift, paging through receipts that share one
 * timestamp, and pulling the server's stream to apply a product change and a waiter order. They
 * also cover rejecting an unsigned web command and a hub notification that triggers a pull. Each
 * test builds a fresh server, a SQLite test database and a Kasa over both, and seeds data with
 * UrunEkleAsync. It then drives CalistirAsync (upload) or CekVeUygulaAsync (pull) and checks the
 * packages the server recorded under "gonderilenler" or the local rows.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.BulutIstemci;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Sozlesmeler;
using Xunit;

namespace VelnoZo.Tests.Bulut;

/// <summary>Upload and download of the sync engine against the stand-in cloud.</summary>
public sealed class SenkronMotoruTests
{
    /// <summary>
    /// The pair is passed as the first two arguments of the runs and pulls below; the first upload
    /// run in the first test is the one call made without it.
    /// </summary>
    private static readonly (string K, string H) Kimlik = Kasa.Kimlik;

    /// <summary>First-start data as the program loads it (till K1, staff, units, VAT rates, tables).</summary>
    private static async Task<Urun> UrunEkleAsync(TestVeritabani tv, string ad, long fiyat)
    {
        await using var db = tv.Ac();
        await BaslangicVerileri.YukleAsync(db, "K1", ornekUrunler: false);
        await BaslangicVerileri.VarsayilanMasalariEkleAsync(db);
        var urun = new Urun
        {
            Ad = ad, SatisFiyati = fiyat,
            Birim = await db.Birimler.FirstAsync(b => b.Ad == "Adet"),
            KdvOrani = await db.KdvOranlari.FirstAsync(k => k.Oran == 2000),
        };
        // The product is saved in a context that is disposed on return; callers use only its Id
        // and field values.
        db.Urunler.Add(urun);
        await db.SaveChangesAsync();
        return urun;
    }

    [Fact]
    public async Task Satis_urun_ve_vardiya_buluta_gider_muhursuz_tur_calismaz()
    {
        await using var sunucu = await BulutSunucusu.BaslatAsync();
        await using var tv = await TestVeritabani.SqliteAsync();
        var kasa = new Kasa(tv, sunucu.Ayarlar);
        var urun = await UrunEkleAsync(tv, "Çay", 1500);
        Guid satisId, vardiyaId;
        await using (var db = tv.Ac())
        {
            var k = await db.Kasalar.FirstAsync();
            var p = await db.Personeller.FirstAsync();
            // The shift opens with 10000 in cash, yet its uploaded satisToplami is expected to be
            // 1500, the one sale's total, so the opening cash is not part of that figure.
            var vardiya = new Vardiya { KasaId = k.Id, AcanPersonelId = p.Id, AcilisZamani = DateTime.UtcNow, AcilisNakdi = 10000 };
            // The sale points at the shift through the Vardiya navigation, so one SaveChangesAsync
            // inserts both rows and links them.
            var satis = new Satis
            {
                FisNo = k.KasaKodu + "-000001", Tarih = DateTime.UtcNow, Durum = SatisDurumu.Tamamlandi,
                KasaId = k.Id, Vardiya = vardiya, PersonelId = p.Id, AraToplam = 1500, KdvToplam = 250, GenelToplam = 1500,
            };
            satis.Satirlar.Add(new SatisSatiri { SiraNo = 1, UrunId = urun.Id, UrunAdi = "Çay", Miktar = 1000, BirimFiyat = 1500, KdvOrani = 2000, KdvTutari = 250, SatirToplami = 1500 });
            // The line total, the single cash payment and GenelToplam all equal 1500, so the sale
            // is fully paid.
            satis.Odemeler.Add(new Odeme { Tur = OdemeTuru.Nakit, Tutar = 1500 });
            db.Satislar.Add(satis);
            await db.SaveChangesAsync();
            (satisId, vardiyaId) = (satis.Id, vardiya.Id);
        }
        var motor = kasa.Motor;

        // Called without the identity pair, this first run reports Calisti false (asserted below),
        // and the single-package check shows it sent no receipt.
        var kapali = await motor.CalistirAsync();
        // Rows newer than the write margin (2 s) wait for the next turn.
        await Task.Delay(2500);
        // Only after the delay does the run pick up the rows; its first two counts must be (1, 1),
        // and the third is discarded.
        var (fis, kart, _) = await motor.CalistirAsync(Kimlik.K, Kimlik.H, default);
        // The watermark moved: a second run sends no receipt again.
        await motor.CalistirAsync(Kimlik.K, Kimlik.H, default);

        Assert.False(kapali.Calisti);
        Assert.Equal((1, 1), (fis, kart));
        // Assert.Single over every recorded package with a non-empty fisler array proves two
        // things: the first run sent nothing, and the third run did not resend the receipt.
        var paket = Assert.Single(await sunucu.OkuAsync("gonderilenler"), p => p!["fisler"]!.AsArray().Count > 0)!;
        // Ids are compared as strings because the JSON nodes carry the Guids as text.
        Assert.Equal(satisId.ToString(), paket["fisler"]![0]!["id"]!.ToString());
        Assert.Equal(1500, (long)paket["fisler"]![0]!["genelToplam"]!);
        Assert.Equal(urun.Id.ToString(), paket["urunler"]![0]!["id"]!.ToString());
        Assert.Equal(vardiyaId.ToString(), paket["vardiyalar"]![0]!["id"]!.ToString());
        Assert.Equal(1500, (long)paket["vardiyalar"]![0]!["satisToplami"]!);
    }

    [Fact]
    public async Task Ayni_zamanli_fisler_sayfa_sinirinda_kaybolmaz()
    {
        await using var sunucu = await BulutSunucusu.BaslatAsync();
        await using var tv = await TestVeritabani.SqliteAsync();
        var kasa = new Kasa(tv, sunucu.Ayarlar);
        await UrunEkleAsync(tv, "Çay", 1500);
        await using (var db = tv.Ac())
        {
            var k = await db.Kasalar.FirstAsync();
            var p = await db.Personeller.FirstAsync();
            var vardiya = new Vardiya { KasaId = k.Id, AcanPersonelId = p.Id, AcilisZamani = DateTime.UtcNow, AcilisNakdi = 10000 };
            // One save stamps every receipt with the same time; one more than a page of 200.
            for (var i = 1; i <= 201; i++)
                db.Satislar.Add(new Satis
                {
                    FisNo = $"{k.KasaKodu}-{i:000000}", Tarih = DateTime.UtcNow, Durum = SatisDurumu.Tamamlandi,
                    KasaId = k.Id, Vardiya = vardiya, PersonelId = p.Id, AraToplam = 1500, KdvToplam = 250, GenelToplam = 1500,
                });
            await db.SaveChangesAsync();
        }
        // Waits past the 2 s write margin so all 201 rows are eligible in this run.
        await Task.Delay(2500);

        // One CalistirAsync call has to walk every page. With a page size of 200 that means at
        // least two pages, and the second holds a receipt with the same time as every receipt on
        // the first.
        var (fis, _, _) = await kasa.Motor.CalistirAsync(Kimlik.K, Kimlik.H, default);

        // Receipts are summed over all recorded packages because a run may split them. Both the
        // returned count and this sum must be 201, so no receipt at the page boundary is dropped
        // or sent twice.
        var gonderilen = (await sunucu.OkuAsync("gonderilenler")).Sum(p => p!["fisler"]!.AsArray().Count);
        Assert.Equal((201, 201), (fis, gonderilen));
    }

    [Fact]
    public async Task Akistaki_urun_degisikligi_yerele_uygulanir_garson_siparisi_bildirilir()
    {
        await using var sunucu = await BulutSunucusu.BaslatAsync();
        await using var tv = await TestVeritabani.SqliteAsync();
        var kasa = new Kasa(tv, sunucu.Ayarlar);
        var urun = await UrunEkleAsync(tv, "Çay", 1500);
        const int masaNo = 1;
        var motor = kasa.Motor;
        var bildirimler = new List<GarsonBildirimi>();
        // The handler is subscribed before the pull so the notification raised while the waiter
        // order is applied lands in the list.
        motor.GarsonBildirimi += (_, b) => bildirimler.Add(b);
        // The incoming product carries the new name and the 1750 sale price asserted below; its
        // time is a minute later than the local row saved just before.
        var degisen = new UrunDto(urun.Id, "Demli çay", null, "AD", 2000, 1750, 0, 0, 0, true, null, [], DateTime.UtcNow.AddMinutes(1));
        // The line id is chosen here so the resulting AdisyonKalemleri row can be found by the
        // same Id after the pull.
        var kalemId = Guid.NewGuid();
        await sunucu.AkisaEkleAsync(new { urun = degisen });
        await sunucu.AkisaEkleAsync(new
        {
            garsonSiparisi = new GarsonSiparisiDto(Guid.NewGuid(), masaNo, "Ayşe", "", [new GarsonKalemiDto(kalemId, urun.Id, "Demli çay", 2000, "")], DateTime.UtcNow)
        });

        // The pull returns how many stream entries it applied: the product change and the waiter
        // order give 2.
        var alinan = await motor.CekVeUygulaAsync(Kimlik.K, Kimlik.H);

        Assert.Equal(2, alinan);
        await using var dbS = tv.Ac();
        var yerel = await dbS.Urunler.SingleAsync(u => u.Id == urun.Id);
        Assert.Equal(("Demli çay", 1750L), (yerel.Ad, yerel.SatisFiyati));
        // Applying the price from the stream also writes a price history row going from 1500 to
        // 1750.
        Assert.True(await dbS.FiyatGecmisleri.AnyAsync(f => f.UrunId == urun.Id && f.EskiFiyat == 1500 && f.YeniFiyat == 1750));
        var bildirim = Assert.Single(bildirimler);
        Assert.Equal((GarsonBildirimTuru.Siparis, "Ayşe"), (bildirim.Tur, bildirim.GarsonAdi));
        Assert.True(await dbS.AdisyonKalemleri.AnyAsync(k => k.Id == kalemId));
        // Pulling again from the stored cursor applies nothing twice.
        Assert.Equal(0, await motor.CekVeUygulaAsync(Kimlik.K, Kimlik.H));
    }

    [Fact]
    public async Task Imzasiz_web_komutu_reddedilir_hicbir_sey_degismez()
    {
        await using var sunucu = await BulutSunucusu.BaslatAsync();
        await using var tv = await TestVeritabani.SqliteAsync();
        var kasa = new Kasa(tv, sunucu.Ayarlar);
        var urun = await UrunEkleAsync(tv, "Çay", 1500);
        // The quick-sale command's payload is one basket line of 1000 of the product, one cash
        // payment of 1500 and a total of 1500. It is queued without any signature.
        var komut = new WebKomutuDto(Guid.NewGuid(), "HizliSatis", "web", "Yonetici", DateTime.UtcNow,
            System.Text.Json.JsonSerializer.Serialize(new WebSatisKomutuDto([new WebSepetSatiriDto(urun.Id, 1000)], [new WebOdemeDto("Nakit", 1500)], 1500)));
        await sunucu.AkisaEkleAsync(new { webKomutu = komut });

        await kasa.Motor.CekVeUygulaAsync(Kimlik.K, Kimlik.H);

        await using var db = tv.Ac();
        // The rejected command leaves behind no sale and no WebKomutu audit entry.
        Assert.False(await db.Satislar.AnyAsync());
        Assert.False(await db.DenetimKayitlari.AnyAsync(d => d.Islem == DenetimIslemi.WebKomutu));
        // The outcome is kept in the local store (Depo) under this key as a JSON list waiting to
        // be reported back. It must hold exactly one entry, with the command's Id and Basarili
        // false.
        var bekleyen = await kasa.Depo.OkuAsync("Bulut.BekleyenWebSonuclari");
        // The web defaults give camelCase, case-insensitive property matching when reading the
        // stored list.
        var sonuc = Assert.Single(System.Text.Json.JsonSerializer.Deserialize<List<WebKomutSonucuDto>>(bekleyen!, new System.Text.Json.JsonSerializerOptions(System.Text.Json.JsonSerializerDefaults.Web))!);
        Assert.Equal((komut.Id, false), (sonuc.Id, sonuc.Basarili));
    }

    [Fact]
    public async Task Hub_bildirimi_hizli_cekme_yaptirir()
    {
        await using var sunucu = await BulutSunucusu.BaslatAsync();
        await using var tv = await TestVeritabani.SqliteAsync();
        var kasa = new Kasa(tv, sunucu.Ayarlar);
        await UrunEkleAsync(tv, "Çay", 1500);
        var motor = kasa.Motor;
        // The hub address is resolved against Adres with Uri(Uri, string), so the relative path
        // replaces the last segment of Adres unless Adres ends with a slash. Kasa.KimlikAsync is
        // passed as the identity source.
        await using var baglanti = new SignalRKasaBildirimBaglantisi(
            new Uri(new Uri(sunucu.Ayarlar.Adres), "api/kasa/bildirim"), Kasa.KimlikAsync);
        // The client's pull callback wraps CekVeUygulaAsync in a SenkronTuruSonucu with zero
        // upload counts plus the pulled count. CekmeSayisi counts the pulls the client has
        // completed.
        using var istemci = new KasaBildirimIstemcisi(baglanti,
            async ct => new SenkronTuruSonucu(true, 0, 0, 0, await motor.CekVeUygulaAsync(Kimlik.K, Kimlik.H, ct), null));
        var yeniId = Guid.NewGuid();

        await istemci.StartAsync(CancellationToken.None);
        // After start the client pulls once on its own, before any stream entry exists.
        await BekleAsync(() => Task.FromResult(istemci.CekmeSayisi >= 1));
        // Adding to the stream is expected to make the hub notify the client, whose pull then
        // saves the new product; the poll below waits for that row.
        await sunucu.AkisaEkleAsync(new { urun = new UrunDto(yeniId, "Simit", null, "AD", 1000, 2000, 0, 0, 0, true, null, [], DateTime.UtcNow) });
        await BekleAsync(async () => { await using var db = tv.Ac(); return await db.Urunler.AnyAsync(u => u.Id == yeniId); });

        Assert.Equal(KasaBildirimDurumu.Bagli, istemci.Durum);
        // The pull counts itself only after its rows are saved, so the count is awaited too.
        await BekleAsync(() => Task.FromResult(istemci.CekmeSayisi >= 2));
        // Stopping ends the wait on an open connection.
        await istemci.StopAsync(CancellationToken.None).WaitAsync(TimeSpan.FromSeconds(10));
    }

    /// <summary>
    /// Polls the condition up to 100 times at 100 ms intervals, about ten seconds in all. It then
    /// asserts the condition once more, so a timeout fails the test instead of passing silently.
    /// </summary>
    private static async Task BekleAsync(Func<Task<bool>> kosul)
    {
        for (var i = 0; i < 100 && !await kosul(); i++) await Task.Delay(100);
        Assert.True(await kosul());
    }
}
