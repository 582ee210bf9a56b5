/*
 * Tests how audit records and receipts become activity-panel entries and which of them the rules
 * flag as suspicious. This includes a daily threshold for cancellations and refunds that resets
 * when the day changes. Kayit builds audit records a given number of minutes after a fixed UTC
 * morning.
 */
using VelnoZo.Ortak.Denetim;
using VelnoZo.Ortak.Sozlesmeler;
using Xunit;

namespace VelnoZo.Tests.Ortak;

public sealed class DenetimTests
{
    private static readonly DateTime Gun = new(2026, 12, 1, 9, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// The record time is Gun plus dakika minutes; eski and yeni hold the old and new value of a
    /// change.
    /// </summary>
    private static DenetimKaydiDto Kayit(string islem, string varlik, int dakika, string? eski = null, string? yeni = null) =>
        new(Guid.NewGuid(), Gun.AddMinutes(dakika), islem, "Ali", null, "K1", varlik, Guid.NewGuid(), eski, yeni, null);

    [Fact]
    public void Denetim_kayitlari_panel_kaydina_cevrilir_ve_supheliler_isaretlenir()
    {
        var kayitlar = new[]
        {
            YapilanDonusturucu.Denetimden(Kayit("FisIptali", "Adisyon", 0)),
            YapilanDonusturucu.Denetimden(Kayit("FiyatDegisikligi", "Urun", 1, "1000", "10000")),
            YapilanDonusturucu.Fisten(Guid.NewGuid(), FisTuru.Iade, Gun, "Ali", "F-1", "K1", 100, 0, -100, 1, null),
        };

        // Passing UTC makes the rules' day boundary the UTC day of Gun.
        SupheliIslemKurallari.Isaretle(kayitlar, saatDilimi: TimeZoneInfo.Utc);

        Assert.Equal([YapilanTuru.MasaIptal, YapilanTuru.FiyatDegisikligi, YapilanTuru.Iade], kayitlar.Select(k => k.Tur));
        Assert.Equal(SupheKurali.SatissizMasa, Assert.Single(kayitlar[0].Supheler).Kural);
        // The price goes from 1000 to 10000, a tenfold rise, and only the AbsurtFiyat rule fires
        // for it.
        Assert.Equal(SupheKurali.AbsurtFiyat, Assert.Single(kayitlar[1].Supheler).Kural);
        Assert.False(kayitlar[2].SupheliMi);
        // The upper-case Turkish label of a table cancellation matches only the first entry.
        Assert.Equal([kayitlar[0]], SupheliIslemKurallari.Suz(kayitlar, new YapilanSuzgeci(Metin: "MASA İPTALİ")));
    }

    [Fact]
    public void Gunluk_esigi_gecen_iptaller_yogun_iptal_sayilir_gun_degisince_sayac_sifirlanir()
    {
        var esik = SupheEsikleri.Varsayilan with { YogunIptalGunluk = 3 };
        var ayniGun = Enumerable.Range(0, 3).Select(i => YapilanDonusturucu.Denetimden(Kayit("Iade", "Satis", i))).ToList();
        // 24 * 60 minutes lands exactly one day later, so the counter starts over and this refund
        // stays under the threshold of 3.
        var ertesiGun = YapilanDonusturucu.Denetimden(Kayit("Iade", "Satis", 24 * 60));

        SupheliIslemKurallari.Isaretle([.. ayniGun, ertesiGun], esik, TimeZoneInfo.Utc);

        Assert.All(ayniGun, k => Assert.Equal(SupheKurali.YogunIptalIade, Assert.Single(k.Supheler).Kural));
        Assert.False(ertesiGun.SupheliMi);
    }
}
