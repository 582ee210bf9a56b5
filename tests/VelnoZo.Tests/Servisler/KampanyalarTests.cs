/*
 * Checks that the campaign engine picks the single largest discount among active rules, and checks
 * the coupon calculations. It also checks that a time-of-day window excludes a rule outside its
 * hours.
 */
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Kampanyalar;
using Xunit;

namespace VelnoZo.Tests.Servisler;

public sealed class KampanyalarTests
{
    private static readonly Guid Cay = Guid.NewGuid(), Icecek = Guid.NewGuid();

    [Fact]
    public void Sepete_en_iyi_kampanya_ve_kupon_uygulanir()
    {
        // 4 çay × 10,00 ₺: %10 kategori indirimi (4,00 ₺) ile 3 al 2 öde (10,00 ₺) yarışır; büyüğü kazanır.
        var satir = new KampanyaSatiri(Cay, Icecek, 4000, 1000);
        var kurallar = new[]
        {
            new KampanyaKurali(Guid.NewGuid(), "İçecek %10", KampanyaTuru.YuzdeIndirim, 0b111_1111, null, null, null, null,
                null, Icecek, 1000),
            new KampanyaKurali(Guid.NewGuid(), "3 al 2 öde", KampanyaTuru.XAlYOde, 0b111_1111, null, null, null, null,
                Cay, null, 0, AlAdet: 3, OdeAdet: 2),
            new KampanyaKurali(Guid.NewGuid(), "Pasif", KampanyaTuru.YuzdeIndirim, 0b111_1111, null, null, null, null,
                Cay, null, 9000, Aktif: false),
        };
        var kupon = new KuponTanimi(Guid.NewGuid(), "YAZ10", null, KuponTuru.Yuzde, 1000, AzamiIndirim: 250,
            AsgariSepet: 0, null, null, 0, false, true);

        // If the inactive rule's 9000 (90%) were counted it would win, so this result also proves
        // that inactive rules are skipped.
        var enIyi = KampanyaMotoru.EnIyi(kurallar, satir, new DateTime(2026, 12, 14, 12, 0, 0));

        Assert.Equal(("3 al 2 öde", 1000L), (enIyi!.Ad, enIyi.Indirim));
        // A 10% coupon on 3000 gives 300, capped at AzamiIndirim 250; on 2000 the 200 stays under
        // the cap.
        Assert.Equal(250, KuponKurallari.IndirimHesapla(kupon, 3000));
        Assert.Equal(200, KuponKurallari.IndirimHesapla(kupon, 2000));
        // Normalising trims, drops the inner space and upper-cases the code.
        Assert.Equal("YAZ10", KuponKurallari.Normallestir(" yaz 10 "));
        // A code containing a punctuation character makes the coupon definition invalid.
        Assert.NotNull(KuponKurallari.TanimHatasi(kupon with { Kod = "A!" }));
    }

    [Fact]
    public void Saat_disindaki_kampanya_uygulanmaz()
    {
        var satir = new KampanyaSatiri(Cay, Icecek, 1000, 1000);
        // Happy hour 16:00–18:00.
        var kural = new KampanyaKurali(Guid.NewGuid(), "Happy hour", KampanyaTuru.YuzdeIndirim, 0b111_1111, 16 * 60, 18 * 60,
            null, null, null, Icecek, 5000);

        // Window bounds are minutes from midnight (960 to 1080). At 12:00 no rule applies, while
        // at 17:00 the 50% rule takes 500 off 1000.
        Assert.Null(KampanyaMotoru.EnIyi([kural], satir, new DateTime(2026, 12, 14, 12, 0, 0)));
        Assert.Equal(500, KampanyaMotoru.EnIyi([kural], satir, new DateTime(2026, 12, 14, 17, 0, 0))!.Indirim);
    }
}
