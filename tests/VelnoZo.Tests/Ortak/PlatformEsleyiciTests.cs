/*
 * Tests how delivery-platform order JSON is mapped into the common order shape. It covers a
 * detailed Trendyol order with a cancelled item, an extra and a removed ingredient, and a line
 * whose items are all cancelled. It also runs a generated sample order for every known platform
 * code and checks the errors for an unknown platform or a malformed payload.
 */
using VelnoZo.Ortak.Platform;
using Xunit;

namespace VelnoZo.Tests.Ortak;

public sealed class PlatformEsleyiciTests
{
    /// <summary>
    /// One line of three items with one cancelled, one extra priced 5 and one removed ingredient.
    /// </summary>
    private const string TrendyolSiparisi = """
        {
          "id": "TY-998", "orderNumber": "4411", "packageCreationDate": 1764547200000,
          "deliveryType": "GO", "payment": { "paymentType": "CASH_ON_DELIVERY" },
          "customer": { "firstName": "Ayşe", "lastName": "Yılmaz" },
          "address": { "phone": "05321234567", "address1": "Atatürk Cad.", "doorNumber": "5", "city": "İzmir" },
          "customerNote": "Zile basmayın",
          "grossAmount": 250.50, "totalDiscount": 20, "deliveryFee": 0, "totalPrice": 230.50,
          "lines": [
            { "productId": "P1", "name": "Lahmacun", "price": 90,
              "items": [ { "isCancelled": false }, { "isCancelled": true }, { "isCancelled": false } ],
              "extraIngredients": [ { "id": "E1", "name": "Limon", "price": 5 } ],
              "removedIngredients": [ { "id": "R1", "name": "Soğan" } ] }
          ]
        }
        """;

    [Fact]
    public void Trendyol_siparisi_ortak_siparis_bicimine_cevrilir()
    {
        // The code is given in lower case and the result carries "TrendyolYemek", so the platform
        // lookup ignores case.
        var s = PlatformEsleyicileri.SiparisCoz("trendyolyemek", TrendyolSiparisi);

        Assert.Equal(("TrendyolYemek", "TY-998", "4411"), (s.Platform, s.DisSiparisNo, s.KisaKod));
        Assert.Equal(PlatformOdemeTuru.KapidaNakit, s.OdemeTuru);
        Assert.Equal(PlatformTeslimatTuru.PlatformKuryesi, s.Teslimat);
        Assert.Equal("Ayşe Yılmaz", s.MusteriAdi);
        // Amounts are scaled by 100: 250.50 → 25050, 20 → 2000, 230.50 → 23050.
        Assert.Equal((25050L, 2000L, 23050L), (s.AraToplam, s.Indirim, s.Toplam));
        var kalem = Assert.Single(s.Kalemler);
        Assert.Equal(2000L, kalem.Miktar); // the cancelled item is not counted
        // The line price 90 becomes 9000.
        Assert.Equal(9000L, kalem.BirimFiyat);
        // Extras go in the "Ekstra" group with their price scaled (5 → 500); removed ingredients
        // go in "Çıkarılacak" with 0.
        Assert.Equal(["Ekstra:Limon:500", "Çıkarılacak:Soğan:0"], kalem.Secenekler.Select(o => $"{o.Grup}:{o.Ad}:{o.EkFiyat}"));
    }

    [Fact]
    public void Trendyol_tum_ogeleri_iptal_edilmis_satir_siparise_girmez()
    {
        const string json = """
            {
              "id": "TY-999", "totalPrice": 90,
              "lines": [
                { "productId": "P1", "name": "Lahmacun", "price": 90, "items": [ { "isCancelled": false } ] },
                { "productId": "P2", "name": "Ayran", "price": 20, "quantity": 2,
                  "items": [ { "isCancelled": true }, { "isCancelled": true } ] }
              ]
            }
            """;

        var s = PlatformEsleyicileri.SiparisCoz("trendyolyemek", json);

        var kalem = Assert.Single(s.Kalemler);
        // The second line's "quantity": 2 does not keep it: both of its items are cancelled, so it
        // is dropped. The first line counts its one item as 1000.
        Assert.Equal(("Lahmacun", 1000L), (kalem.Ad, kalem.Miktar));
    }

    public static TheoryData<string> Platformlar => new(PlatformKodlari.Tumu);

    [Theory]
    [MemberData(nameof(Platformlar))]
    public void Her_platformun_ornek_siparisi_kendi_esleyicisiyle_cozulur(string platform)
    {
        // A fixed seed of 7 and a fixed time make the generated order identical on every run.
        var json = PlatformTestSiparisleri.Uret(platform, new Random(7), null, new DateTime(2026, 12, 1, 12, 0, 0, DateTimeKind.Utc));

        var s = PlatformEsleyicileri.SiparisCoz(platform, json);

        Assert.Equal(platform, s.Platform);
        Assert.NotEmpty(s.Kalemler);
        Assert.True(s.Toplam > 0);
        Assert.NotNull(PlatformKatalogu.Bul(platform));
    }

    [Fact]
    public void Taninmayan_platform_ve_bozuk_yuk_esleme_hatasi_verir()
    {
        Assert.Throws<PlatformEslemeHatasi>(() => PlatformEsleyicileri.SiparisCoz("Yok", "{}"));
        // An unknown code and JSON that does not parse both surface as PlatformEslemeHatasi, not
        // as other exception types.
        Assert.Throws<PlatformEslemeHatasi>(() => PlatformEsleyicileri.SiparisCoz("GetirYemek", "{bozuk"));
    }
}
