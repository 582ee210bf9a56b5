/*
 * Defines a product through Baglam.Kataloglar.UrunTanimlaAsync under Yetki.UrunYonetimi, passing
 * the caller's request id and staff id together with the approver id the callback receives.
 */
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed partial class UrunYonetimiViewModel : YonetimBolumu
{
    public async Task<UrunTanimlamaSonucu> UrunKaydetAsync(
        Guid istekId,
        Guid personel,
        string ad,
        string barkod,
        long? satis,
        long? alis,
        long? kritik,
        int? hizliTus = null,
        long? acilis = null)
    {
        // Each check writes its message into the matching error property. Prices are checked only
        // when given, so a null price leaves its error property as it was.
        AdHatasi = OrtakDogrulama.MetinZorunlu(ad, "Ürün");
        KritikStokHatasi = OrtakDogrulama.Miktar(kritik, nameof(kritik));
        AcilisStoguHatasi = OrtakDogrulama.Miktar(acilis, nameof(acilis));
        if (satis is { } s) SatisFiyatiHatasi = OrtakDogrulama.ParaBirimi(s, nameof(satis));
        if (alis is { } a) AlisFiyatiHatasi = OrtakDogrulama.ParaBirimi(a, nameof(alis));
        List<BarkodGirdisi>? barkodlar = null;
        // A non-blank barcode becomes a single primary retail entry, and blank input sends a null
        // list.
        if (!string.IsNullOrWhiteSpace(barkod))
            barkodlar = [new BarkodGirdisi { Kod = barkod.Trim(), Birincil = true, Turu = BarkodTuru.Perakende }];
        return await YetkiyleCalistirAsync(
            onaylayan => Baglam.Kataloglar.UrunTanimlaAsync(new UrunTanimlamaIstegi
                {
                    IstekId = istekId,
                    Ad = ad.Trim(),
                    Barkodlar = barkodlar,
                    Satis = satis,
                    Alis = alis,
                    KritikStok = kritik,
                    HizliTus = hizliTus,
                    AcilisStogu = acilis
                }, personel, onaylayan),
            Yetki.UrunYonetimi);
    }
}
