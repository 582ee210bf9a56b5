/*
 * Write helpers for the product editor: a duplicate check on name, SKU and barcodes, saving a new
 * category, and saving a product's options. Each opens its own database context from the factory.
 * Category and option saves run through YetkiyleCalistirAsync under Yetki.UrunYonetimi and record
 * the approving staff id it supplies.
 */
using System.Globalization;
using VelnoZo.Data.Varliklar;
using VelnoZo.Donanim;
using VelnoZo.Servisler.KatalogVeCari;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed partial class UrunYonetimiViewModel : YonetimBolumu
{
    private async Task<(IReadOnlyList<string> Engeller, IReadOnlyList<string> Uyarilar)> MukerrerKontrolEtAsync()
    {
        await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
        return await new VelnoZo.Servisler.KatalogVeCari.UrunKartiServisi(baglam)
            .MukerrerKontrolAsync(FormAd, FormSku,
                YeniMi ? KayitBarkodlari() : Array.Empty<string>(),
                DuzenlenenUrunId);
    }

    /// <summary>
    /// Case-insensitive comparison under TrKultur, so letter casing follows that culture's rules.
    /// </summary>
    private static bool AdiEslesiyor(KatalogSecenegi secenek, string ad) =>
        string.Compare(secenek.Ad, ad, TrKultur, CompareOptions.IgnoreCase) == 0;

    private async Task<KategoriKarti> YeniKategoriyiKaydetAsync(Guid istekId, string ad) =>
        await YetkiyleCalistirAsync(async onaylayan =>
        {
            await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new KategoriServisi(baglam);
            return await servis.KaydetAsync(new KategoriKaydetIstegi
            {
                IstekId=istekId, Ad=ad, PersonelId=Baglam.PersonelId,
                OnaylayanPersonelId=onaylayan});
        }, Yetki.UrunYonetimi);

    private async Task<UrunOzellikleri> OzellikleriKaydetAsync(Guid urunId,
        IReadOnlyList<OzellikSatiri> liste, Guid personel) =>
        await YetkiyleCalistirAsync(async onaylayan =>
        {
            await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new OzellikServisi(baglam);
            var gorunen = await servis.UrunGetirAsync(urunId);
            // Stored options whose ids are not in Ozellik.YuklenenIdler are carried over. For
            // example, if the product stores A, B and C but only A and B were loaded, C is
            // appended so the save does not drop it.
            var ekler = gorunen.Ozellikler.Where(o=>!Ozellik.YuklenenIdler.Contains(o.Id))
                        .Select(o=>new OzellikSatiri(o.Id,o.GrupAdi,o.Ad,o.EkFiyat,o.Aktif)
                                  { Malzemesiz=o.Malzemesiz,
                                    PorsiyonKatsayisi=o.PorsiyonKatsayisi }).ToList();
            var birlesik=liste.Concat(ekler).ToList();
            var grup=Ozellik.OkuGruplar()?.ToList();
            // A null group list is passed through unchanged. Otherwise, stored groups that are
            // missing from it and used by carried-over options are added.
            if (grup!=null)
                grup.AddRange(gorunen.Gruplar.Where(g=>
                    !grup.Any(x=>x.GrupAdi==g.GrupAdi)&&
                    ekler.Any(k=>k.GrupAdi==g.GrupAdi)));
            return await servis.UrunKaydetAsync(new UrunOzellikKaydetIstegi
            {
                UrunId=urunId, AktifMi=Ozellik.AktifMi||(ekler.Count>0&&gorunen.AktifMi),
                ZorunluMu=Ozellik.ZorunluMu,
                Ozellikler=birlesik, Gruplar=grup, PersonelId=personel,
                OnaylayanPersonelId=onaylayan});
        }, Yetki.UrunYonetimi);
}
