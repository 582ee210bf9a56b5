/*
 * Tests the delivery platform order flow: polling new orders through an adapter against a local
 * HTTP server, accepting one into a delivery ticket, rejecting another and reporting a preparation
 * stage. The API key is stored encrypted and sent on every call. A second test uses a manual order
 * source to show that an order with an unmatched product cannot be accepted. It also shows that a
 * decided order cannot be decided again.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Platform;
using VelnoZo.Servisler.Platform;
using Xunit;

namespace VelnoZo.Tests.Servisler;

public class PlatformTestleri
{
    /// <summary>
    /// Two orders in the platform's JSON shape; the second leaves out the product id and the
    /// payment type.
    /// </summary>
    private const string Siparisler = """
        [{"orderId":"M-1","orderNumber":"101","customer":{"name":"Ayşe Yılmaz"},"deliveryAddress":{"fullAddress":"Çiçek Sk. 3"},
          "paymentType":"CASH","deliveryProvider":"RESTAURANT","total":65.00,
          "items":[{"productId":"p1","name":"Süt 1 L","quantity":2,"unitPrice":32.50}]},
         {"orderId":"M-2","orderNumber":"102","customer":{"name":"Ali Can"},"deliveryAddress":{"fullAddress":"Gül Sk. 5"},
          "total":10.00,"items":[{"name":"Ekmek 250 g","quantity":1,"unitPrice":10.00}]}]
        """;

    [Fact]
    public async Task YoklananSiparisKabuldePaketAdisyonuOlurAsamasiBildirilirReddedilenDisaridaKalir()
    {
        // The server hands this list out on the first GET and an empty list afterwards.
        using var sunucu = new PlatformSunucusu { YeniSiparisler = Siparisler };
        await using var tv = await Veri.KuruluAsync();
        await using var db = tv.Ac();
        var kasa = await db.Kasalar.FirstAsync();
        var yonetici = await Veri.YoneticiAsync(db);
        // The connection is saved as the settings screen saves it (the API key encrypted). The
        // adapter's address check allows only the platform's own https domains, so the address
        // stays the platform's and the test's HTTP client carries the requests to the stand-in.
        var baglanti = new PlatformBaglantiServisi(db, new DuzKoruyucu());
        await baglanti.KaydetAsync(new PlatformBaglantiGirdisi
        {
            Platform = PlatformKodlari.MigrosYemek, Aktif = true, TestModu = false, TabanAdres = "https://partner.migrosyemek.com",
            Alanlar = new() { ["ApiAnahtari"] = "gizli-anahtar", ["RestoranId"] = "r1" }
        }, yonetici);
        Assert.DoesNotContain("gizli-anahtar", (await db.PlatformBaglantilari.AsNoTracking().SingleAsync()).GizliAlanlarSifreli);
        // The adapter's HTTP client redirects each request to the local server while keeping its
        // path and query.
        var adaptor = new PlatformAdaptoru(await baglanti.AdaptorAyariAsync(PlatformKodlari.MigrosYemek), sunucu.Istemci());
        var servis = new PlatformSiparisServisi(db);

        var yeniler = await servis.YoklaVeGetirAsync(adaptor);
        Assert.Equal(2, yeniler.Count);
        // Accepting the first order opens a ticket on the delivery channel.
        var kabul = await servis.KabulEtAsync(yeniler[0], kasa.Id, yonetici, adaptor);
        await servis.RedAsync(yeniler[1], "Mutfak kapandı", adaptor, personelId: yonetici);
        // Moving to Hazirlaniyor is sent to the platform as a status call whose body holds
        // PREPARING.
        var asama = await servis.AsamaAyarlaAsync(yeniler[0], PlatformSiparisDurumu.Hazirlaniyor, kasa.Id, yonetici, adaptor);

        Assert.Null(kabul.BildirimHatasi);
        Assert.Null(asama.BildirimHatasi);
        var adisyon = await db.Adisyonlar.AsNoTracking().SingleAsync();
        Assert.Equal((kabul.AdisyonId, SatisKanali.Paket), (adisyon.Id, adisyon.Kanal));
        Assert.Equal(PlatformSiparisDurumu.Red, (await db.PlatformSiparisleri.AsNoTracking().SingleAsync(p => p.Id == yeniler[1])).Durum);
        // This is the exact sequence of calls: one poll, then accept, reject and status in the
        // order the test made them.
        Assert.Equal(["GET /orders?status=NEW", "POST /orders/M-1/accept", "POST /orders/M-2/reject", "POST /orders/M-1/status"],
            sunucu.Istekler.Select(i => i.Yontem + " " + i.Yol));
        Assert.Contains("\"PREPARING\"", sunucu.Istekler[3].Govde);
        // The match stops before the last letter, so it holds whether or not the JSON body escapes
        // that non-ASCII letter.
        Assert.Contains("Mutfak kapand", sunucu.Istekler[2].Govde);
        // Every call carried the decrypted API key in the X-Api-Key header.
        Assert.All(sunucu.Istekler, i => Assert.Equal("gizli-anahtar", i.ApiAnahtari));
    }

    [Fact]
    public async Task EslesmeyenUrunluSiparisKabulEdilmezKararIkinciKezVerilemez()
    {
        await using var tv = await Veri.KuruluAsync();
        await using var db = tv.Ac();
        var kasa = await db.Kasalar.FirstAsync();
        var yonetici = await Veri.YoneticiAsync(db);
        var kaynak = new ManuelPlatformKaynagi();
        // The first order names a product that does not match the catalogue; the second names one
        // that does.
        kaynak.TestSiparisiEkle([new PlatformSiparisKalemi("Lahmacun", 1000, 9000)]);
        kaynak.TestSiparisiEkle([new PlatformSiparisKalemi("Su 0,5 L", 2000, 500)]);
        var servis = new PlatformSiparisServisi(db);
        var yeniler = await servis.YoklaVeGetirAsync(kaynak);

        var hata = await Assert.ThrowsAsync<PlatformIslemException>(() => servis.KabulEtAsync(yeniler[0], kasa.Id, yonetici, kaynak));
        Assert.Contains("Lahmacun", hata.Message);
        // The failed acceptance created no ticket.
        Assert.Equal(0, await db.Adisyonlar.CountAsync());

        await servis.KabulEtAsync(yeniler[1], kasa.Id, yonetici, kaynak);
        // An order that has already been accepted cannot be rejected afterwards.
        await Assert.ThrowsAsync<PlatformIslemException>(() => servis.RedAsync(yeniler[1], null, kaynak));
        // Only the successful acceptance reached the source as a decision; the failed accept and
        // the refused reject recorded none.
        Assert.Equal([true], kaynak.Kararlar.Select(k => k.Kabul));
    }

    /// <summary>Windows DPAPI yerine testte geri çevrilebilir koruyucu.</summary>
    private sealed class DuzKoruyucu : IGizliVeriKoruyucu
    {
        /// <summary>
        /// Prefixes "T:" to the Base64 of the UTF-8 text. Coz skips those two characters and
        /// decodes the rest, so values round-trip.
        /// </summary>
        public string Koru(string duzMetin) => "T:" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(duzMetin));
        public string Coz(string sifreli) => System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(sifreli[2..]));
    }
}
