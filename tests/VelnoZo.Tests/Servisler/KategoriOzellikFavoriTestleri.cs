/*
 * Covers option templates and the favourites screen. A saved template can be applied to categories
 * and, when linked, to products defined in them later; two linked templates sharing a group name
 * merge into one group on a new product. The favourites test saves one tab of tiles and reloads it
 * from the database. It checks that a tile without its own label shows the product name.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.Servisler.KatalogVeCari;
using Xunit;

namespace VelnoZo.Tests.Servisler;

public class KategoriOzellikFavoriTestleri
{
    [Fact]
    public async Task KategoriyeBaglananSablonUrunlereVeYeniUruneUygulanir()
    {
        await using var tv = await Veri.KuruluAsync();
        await using var db = tv.Ac();
        var yonetici = await Veri.YoneticiAsync(db);
        var kategori = await new KategoriServisi(db).KaydetAsync(new KategoriKaydetIstegi
        {
            IstekId = Guid.NewGuid(), Ad = "İçecekler", Renk = "#2E7D32", PersonelId = yonetici
        });
        var sut = await db.Urunler.FirstAsync(u => u.Ad == "Süt 1 L");
        // Milk is moved into the new category before the template is applied, so it is the one
        // existing product the application reaches.
        sut.KategoriId = kategori.KategoriId;
        await db.SaveChangesAsync();

        var ozellik = new OzellikServisi(db);
        // The group rule has both limits at 1, and the later assertion shows that this makes the
        // group required.
        var sablon = await ozellik.SablonKaydetAsync(new SablonKaydetIstegi
        {
            IstekId = Guid.NewGuid(), Ad = "Boy", PersonelId = yonetici,
            Ozellikler = [new OzellikSatiri(null, "Boy", "Küçük", 0), new OzellikSatiri(null, "Boy", "Büyük", 500)],
            Gruplar = [new OzellikGrubuKurali("Boy", 1, 1)]
        });
        var atama = await ozellik.SablonUygulaAsync(new SablonUygulaIstegi
        {
            SablonId = sablon!.Id, KategoriIdleri = [kategori.KategoriId], KategoriyeBagla = true, PersonelId = yonetici
        });
        // One product received the template and one category was linked.
        Assert.Equal((1, 1), (atama.UygulananSayisi, atama.BaglananKategoriSayisi));
        var sutOzellikleri = await ozellik.UrunGetirAsync(sut.Id);
        Assert.Equal(["Küçük", "Büyük"], sutOzellikleri.Ozellikler.Select(o => o.Ad));
        Assert.True(Assert.Single(sutOzellikleri.Gruplar).Zorunlu);

        // A product defined later in the linked category gets the group as well.
        var yeni = await new UrunServisi(db).UrunTanimlaAsync(new UrunTanimlaIstegi
        {
            IstekId = Guid.NewGuid(), PersonelId = yonetici, Ad = "Limonata", KategoriId = kategori.KategoriId,
            BirimId = sut.BirimId, KdvOraniId = sut.KdvOraniId, SatisFiyati = 2500
        });
        // This product is defined after the linking, yet it gets both options because its category
        // carries the template.
        Assert.Equal(2, (await ozellik.UrunGetirAsync(yeni.UrunId)).Ozellikler.Count);
    }

    [Fact]
    public async Task AyniGrubuPaylasanIkiKategoriSablonuYeniUruneBirlikteUygulanir()
    {
        await using var tv = await Veri.KuruluAsync();
        await using var db = tv.Ac();
        var yonetici = await Veri.YoneticiAsync(db);
        var kategori = await new KategoriServisi(db).KaydetAsync(new KategoriKaydetIstegi
        {
            IstekId = Guid.NewGuid(), Ad = "Kahveler", Renk = "#6D4C41", PersonelId = yonetici
        });
        var sut = await db.Urunler.FirstAsync(u => u.Ad == "Süt 1 L");

        // Two templates linked to the category both carry a rule for the "Boy" group.
        var ozellik = new OzellikServisi(db);
        // Each pass saves and links a separate template whose only option belongs to the same Boy
        // group.
        foreach (var (ad, secenek) in new[] { ("Boy", "Küçük"), ("Büyük boy", "Büyük") })
        {
            var sablon = await ozellik.SablonKaydetAsync(new SablonKaydetIstegi
            {
                IstekId = Guid.NewGuid(), Ad = ad, PersonelId = yonetici,
                Ozellikler = [new OzellikSatiri(null, "Boy", secenek, 0)],
                Gruplar = [new OzellikGrubuKurali("Boy", 1, 1)]
            });
            await ozellik.SablonUygulaAsync(new SablonUygulaIstegi
            {
                SablonId = sablon!.Id, KategoriIdleri = [kategori.KategoriId], KategoriyeBagla = true, PersonelId = yonetici
            });
        }

        // Defining a product in the category applies both linked templates at once.
        var yeni = await new UrunServisi(db).UrunTanimlaAsync(new UrunTanimlaIstegi
        {
            IstekId = Guid.NewGuid(), PersonelId = yonetici, Ad = "Latte", KategoriId = kategori.KategoriId,
            BirimId = sut.BirimId, KdvOraniId = sut.KdvOraniId, SatisFiyati = 6000
        });
        var latte = await ozellik.UrunGetirAsync(yeni.UrunId);
        // Options are sorted before comparing, so the test does not depend on the order in which
        // the templates were applied.
        Assert.Equal(["Büyük", "Küçük"], latte.Ozellikler.Select(o => o.Ad).Order());
        // Both templates' rules for Boy collapse into a single group on the product.
        Assert.Equal("Boy", Assert.Single(latte.Gruplar).GrupAdi);
    }

    [Fact]
    public async Task FavoriEkraniKaydedilipYuklenir()
    {
        await using var tv = await Veri.KuruluAsync();
        await using var db = tv.Ac();
        var yonetici = await Veri.YoneticiAsync(db);
        var su = await db.Urunler.FirstAsync(u => u.Ad == "Su 0,5 L");
        var cikolata = await db.Urunler.FirstAsync(u => u.Ad == "Çikolata 80 g");
        var servis = new FavoriEkraniServisi(db);

        // Saves one tab with two tiles: chocolate with its own label and water without one.
        var sonuc = await servis.KaydetAsync(new FavoriEkraniKaydetIstegi
        {
            PersonelId = yonetici,
            Sekmeler = [new FavoriSekmesiGirdisi("Atıştırmalık") { Dosemeler = [new(cikolata.Id) { Etiket = "Çiko" }, new(su.Id)] }]
        });
        // The result counts one tab and two tiles.
        Assert.Equal(new FavoriEkraniKaydetSonucu(1, 2), sonuc);

        // Clears tracked entities so the screen is read back from the database.
        db.ChangeTracker.Clear();
        var sekme = Assert.Single(await servis.EkranGetirAsync(resimlerle: false));
        Assert.Equal("Atıştırmalık", sekme.Ad);
        // Tile order is kept, and the water tile, having no label, falls back to the product's
        // name.
        Assert.Equal(["Çiko", "Su 0,5 L"], sekme.Dosemeler.Select(d => d.Etiket));
    }
}
