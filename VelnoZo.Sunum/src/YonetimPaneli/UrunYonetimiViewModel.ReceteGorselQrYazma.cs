/*
 * Three save operations of the product management form wrap a service call in
 * YetkiyleCalistirAsync, each with the UrunYonetimi permission. Each passes a callback that
 * receives the approving staff id and forwards it as OnaylayanPersonelId. Each callback creates
 * its own database context from Baglam.Fabrika, builds a request and returns the service result
 * unchanged. A static helper decides whether a required option group can be added by comparing
 * group names case-insensitively under the current culture.
 */
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Stok;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Ürün listesi + ayar / reçete / özellik formu.</summary>
public sealed partial class UrunYonetimiViewModel : YonetimBolumu
{
    /// <summary>Reçeteyi yetki (gerekirse onay) ile kaydeder; her deneme kendi bağlamını açar.</summary>
    private async Task<ReceteDetayi> ReceteKaydetAsync(Guid urunId, ReceteStokModu mod,
        List<ReceteKalemi> kalemler, Guid personel)
    {
        // The callback's return value is what YetkiyleCalistirAsync hands back, so the saved
        // recipe detail flows straight to the caller.
        return await YetkiyleCalistirAsync(
            async onaylayan =>
            {
                // The context is created inside the callback and disposed when it returns, so no
                // context outlives a single run of the callback.
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                return await new ReceteServisi(db).KaydetAsync(new ReceteKaydetIstegi
                {
                    UrunId = urunId,
                    Mod = mod,
                    Kalemler = kalemler,
                    PersonelId = personel,
                    OnaylayanPersonelId = onaylayan,
                });
            },
            Yetki.UrunYonetimi);
    }

    /// <summary>Ürün stok kartının görselini yetki (gerekirse onay) ile kaydeder.</summary>
    private async Task<GorselAyarlaSonucu> GorselAyarlaAsync(Guid urunId, byte[] veri)
    {
        return await YetkiyleCalistirAsync(
            async onaylayan =>
            {
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                // Unlike the recipe and QR saves, the acting staff id here comes from
                // Baglam.PersonelId rather than from a parameter.
                return await new FavoriServisi(db).GorselAyarlaAsync(new GorselAyarlaIstegi
                {
                    UrunId = urunId,
                    Veri = veri,
                    PersonelId = Baglam.PersonelId,
                    OnaylayanPersonelId = onaylayan,
                });
            },
            Yetki.UrunYonetimi);
    }

    /// <summary>Ürünün QR menü ayarlarını formdaki değerlerle yetki (gerekirse onay) ile kaydeder.</summary>
    private async Task<UrunQrAyari> UrunQrAyariKaydetAsync(Guid urunId, Guid personel)
    {
        return await YetkiyleCalistirAsync(
            async onaylayan =>
            {
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                // Form fields, flag selections and KaloriCoz are read when the callback runs, not
                // when this method is called, so the request reflects the form's state at that
                // moment.
                return await new QrMenuUrunServisi(db).UrunKaydetAsync(new UrunQrAyariIstegi
                {
                    UrunId = urunId,
                    QrMenudeGoster = FormQrGoster,
                    QrAciklama = FormQrAciklama,
                    AlerjenEtiketleri = FormQrEtiketler,
                    TukendiMi = FormTukendi,
                    PersonelId = personel,
                    OnaylayanPersonelId = onaylayan,
                    Alerjenler = BayrakSecenegi.Topla(AlerjenSecenekleri),
                    Diyetler = BayrakSecenegi.Topla(DiyetSecenekleri),
                    Icindekiler = FormIcindekiler,
                    Kalori = KaloriCoz(),
                });
            },
            Yetki.UrunYonetimi);
    }

    /// <summary>Grup efektif özelliklerde geçiyor ve henüz kurallar arasında yoksa true.</summary>
    private static bool ZorunluGrupEklenebilirMi(OzellikGrubuKurali g, List<OzellikSatiri> ekler,
        List<OzellikGrubuKurali> gruplar)
        => ekler.Any(e => string.Equals(e.GrupAdi, g.GrupAdi, StringComparison.CurrentCultureIgnoreCase))
            && !gruplar.Any(k => string.Equals(k.GrupAdi, g.GrupAdi, StringComparison.CurrentCultureIgnoreCase));
}
