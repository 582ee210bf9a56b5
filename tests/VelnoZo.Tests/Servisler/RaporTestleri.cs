/*
 * Tests the report services against one fixed day built by GunAsync: the per-product sales summary
 * and its movement list, profit and loss with its Excel export, the store score, and the
 * end-of-day summary. Each test gets its own database from Veri.KuruluAsync. The sale on the
 * following day checks that the one-day ranges leave it out.
 */
using ClosedXML.Excel;
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Raporlar;
using Xunit;

namespace VelnoZo.Tests.Servisler;

public class RaporTestleri
{
    /// <summary>
    /// A UTC midnight; every range here runs from it to the next midnight.
    /// </summary>
    private static readonly DateTime Gun = new(2026, 3, 2, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>Gün içinde 2 süt + 1 çikolata nakit satış (90,00; maliyet 68,00) ve 1 sütün nakit iadesi (32,50; maliyet 26,00).</summary>
    private static async Task<TestVeritabani> GunAsync()
    {
        // The returned database is owned and disposed by the calling test, while the context
        // opened here is disposed before return.
        var tv = await Veri.KuruluAsync();
        await using var db = tv.Ac();
        await Veri.SatisAsync(db, Gun.AddHours(10), SatisTuru.Satis, OdemeTuru.Nakit, ("Süt 1 L", 2000), ("Çikolata 80 g", 1000));
        await Veri.SatisAsync(db, Gun.AddHours(15), SatisTuru.Iade, OdemeTuru.Nakit, ("Süt 1 L", 1000));
        // The day after lies outside the reported range.
        await Veri.SatisAsync(db, Gun.AddDays(1).AddHours(9), SatisTuru.Satis, OdemeTuru.Kart, ("Ekmek 250 g", 1000));
        return tv;
    }

    [Fact]
    public async Task SatisOzetiUrunBazindaSatisVeIadeyiAyirir()
    {
        await using var tv = await GunAsync();
        await using var db = tv.Ac();

        // Sales come to 9000 on one receipt and returns to 3250 on one. Milk splits into 6500 sold
        // and 3250 returned, which leaves 2500 for the chocolate.
        var ozet = await new SatisOzetiServisi(db).OzetGetirAsync(Gun, Gun.AddDays(1));

        Assert.Equal((9000L, 3250L, 1, 1), (ozet.SatisTutari, ozet.IadeTutari, ozet.SatisFisSayisi, ozet.IadeFisSayisi));
        var sut = Assert.Single(ozet.Urunler, u => u.UrunAdi == "Süt 1 L");
        Assert.Equal((2000L, 1000L, 6500L, 3250L), (sut.SatilanMiktar, sut.IadeMiktar, sut.SatisTutari, sut.IadeTutari));
        Assert.Equal(2, ozet.Urunler.Count);
    }

    [Fact]
    public async Task SatisOzetiSilinmisSatiriSaymaz()
    {
        await using var tv = await GunAsync();
        await using var db = tv.Ac();
        // ExecuteUpdateAsync marks the chocolate lines deleted directly in the database, bypassing
        // the change tracker.
        await db.SatisSatirlari.Where(r => r.UrunAdi == "Çikolata 80 g").ExecuteUpdateAsync(u => u.SetProperty(r => r.Silindi, true));
        var servis = new SatisOzetiServisi(db);

        var ozet = await servis.OzetGetirAsync(Gun, Gun.AddDays(1));
        var hareketler = await servis.HareketleriGetirAsync(Gun, Gun.AddDays(1));

        Assert.DoesNotContain(ozet.Urunler, u => u.UrunAdi == "Çikolata 80 g");
        Assert.DoesNotContain(hareketler, h => h.UrunAdi == "Çikolata 80 g");
    }

    [Fact]
    public async Task KarZararNetKariHesaplarVeExceleYazar()
    {
        await using var tv = await GunAsync();
        await using var db = tv.Ac();

        var rapor = await new KarZararServisi(db).HesaplaAsync(Gun, Gun.AddDays(1), KarZararDonemi.Gunluk, TimeZoneInfo.Utc);

        // Net sales are 9000 - 3250 = 5750, cost is 6800 - 2600 = 4200, and net profit is 5750 -
        // 4200 = 1550.
        Assert.Equal((5750L, 4200L, 1550L), (rapor.Toplam.NetSatis, rapor.Toplam.SatilanMalMaliyeti, rapor.Toplam.NetKar));
        var nakit = Assert.Single(rapor.NakitAkisi);
        Assert.Equal((9000L, 3250L), (nakit.Giris, nakit.Cikis));

        // The workbook is reloaded from the exported bytes so its cells can be read back.
        using var kitap = new XLWorkbook(new MemoryStream(KarZararServisi.ExcelUret(rapor, TimeZoneInfo.Utc)));
        var sayfa = kitap.Worksheet("Kâr-Zarar");
        Assert.Equal("Toplam", sayfa.Cell(5, 1).GetString());
        // The sheets show amounts divided by 100: the profit of 1550 appears as 15.5, and the net
        // cash of 9000 - 3250 = 5750 as 57.5.
        Assert.Equal(15.5m, sayfa.Cell(5, 6).GetValue<decimal>());
        Assert.Equal(57.5m, kitap.Worksheet("Nakit Akışı").Cell(3, 4).GetValue<decimal>());
    }

    [Fact]
    public async Task MagazaPuaniBesKalemdenToplanir()
    {
        await using var tv = await Veri.KuruluAsync();
        await using var db = tv.Ac();
        await Veri.SatisAsync(db, DateTime.UtcNow.AddDays(-2), SatisTuru.Satis, OdemeTuru.Nakit, ("Ekmek 250 g", 1000));

        var puan = await new MagazaPuaniServisi(db).HesaplaAsync();

        // Trend 20 (sales only this week), stock 13 (1 of 6 at critical), till 10 (no counted
        // shift), returns 20, cards 13 (4 of 6 with barcode and category).
        Assert.Equal([20, 13, 10, 20, 13], puan.Kalemler.Select(k => k.Puan));
        // The five items add up as 20 + 13 + 10 + 20 + 13 = 76.
        Assert.Equal((76, "İyi"), (puan.Toplam, puan.Seviye));
    }

    [Fact]
    public async Task GunSonuOzetiGununSatisVeIadesiniToplar()
    {
        await using var tv = await GunAsync();
        await using var db = tv.Ac();

        var ozet = await new GunSonuOzetiServisi(db, TimeZoneInfo.Utc).HesaplaAsync(DateOnly.FromDateTime(Gun), "K1", DateTime.UtcNow);

        // NetCiro is 9000 - 3250 = 5750, while the single channel carries the gross sale of 9000.
        Assert.Equal((1, 9000L, 1, 3250L, 5750L), (ozet.SatisAdedi, ozet.Ciro, ozet.IadeAdedi, ozet.IadeTutari, ozet.NetCiro));
        Assert.Equal(9000L, Assert.Single(ozet.Kanallar).Tutar);
    }
}
