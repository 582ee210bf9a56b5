/*
 * Supplier creation and stock adjustment writes for the stock management panel, each run through
 * YetkiyleCalistirAsync under the product-management permission. The wrapper hands each write
 * lambda an optional approver id, which is passed into the request. Each write opens and disposes
 * its own DbContext from the shared factory, and then calls a service.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Cariler;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Stok;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed partial class StokYonetimiViewModel : YonetimBolumu
{
    private async Task<bool> TedarikciOlusturAsync(string ad, Guid istekId)
    {
        var personel = Baglam.PersonelId;
        var sonuc = await YetkiyleCalistirAsync(onaylayan => TedarikciOlusturYazmaAsync(ad, istekId, personel, onaylayan), Yetki.UrunYonetimi);
        // A null result from the permission wrapper counts as a failed or declined creation, so
        // the supplier list is not reloaded.
        if (sonuc is null)
        {
            return false;
        }

        // The write's context is already disposed, so a fresh context is opened to reload
        // suppliers with the new record's id.
        await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
        await TedarikcileriDoldurAsync(baglam, sonuc.Id);
        return true;
    }

    private async Task<CariKayitSonucu> TedarikciOlusturYazmaAsync(
        string ad,
        Guid istekId,
        Guid personel,
        Guid? onaylayan)
    {
        await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
        // A blank phone or tax number is stored as null, and any other value is trimmed first.
        return await new TedarikciServisi(baglam).TedarikciOlusturAsync(new TedarikciOlusturIstegi
        {
            IstekId = istekId,
            PersonelId = personel,
            OnaylayanPersonelId = onaylayan,
            Ad = ad,
            Telefon = string.IsNullOrWhiteSpace(YeniTedarikciTelefon)
                ? null
                : YeniTedarikciTelefon.Trim(),
            VergiNo = string.IsNullOrWhiteSpace(YeniTedarikciVergiNo)
                ? null
                : YeniTedarikciVergiNo.Trim()
        });
    }

    private async Task<StokDuzeltmeSonucu?> StokDuzeltmesiYazAsync(
        Guid istekId,
        UrunOzeti urun,
        Guid personel,
        long? miktar,
        long? hedef,
        string gerekce)
    {
        // Returns null when the permission wrapper yields no result, which is why the return type
        // is nullable.
        return await YetkiyleCalistirAsync(onaylayan => StokDuzeltmesiYazmaAsync(istekId, urun, personel, miktar, hedef, gerekce, onaylayan), Yetki.UrunYonetimi);
    }

    private async Task<StokDuzeltmeSonucu> StokDuzeltmesiYazmaAsync(
        Guid istekId,
        UrunOzeti urun,
        Guid personel,
        long? miktar,
        long? hedef,
        string gerekce,
        Guid? onaylayan)
    {
        await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
        // The movement type is always Duzeltme. The miktar value must be non-null even when a
        // target stock is given, because .Value on null throws InvalidOperationException.
        return await new StokServisi(baglam, Baglam.Zaman).StokDuzeltAsync(new StokDuzeltmeIstegi
        {
            IstekId = istekId,
            UrunId = urun.UrunId,
            PersonelId = personel,
            OnaylayanPersonelId = onaylayan,
            Tur = StokHareketTuru.Duzeltme,
            Miktar = miktar!.Value,
            HedefStok = hedef,
            Aciklama = gerekce
        });
    }
}
