/*
 * Applies a list of stock adjustment requests under the stock management permission. Each request
 * is sent to StokServisi with the approving staff id that the permission wrapper supplies. The
 * name of each row that succeeds is recorded in the caller's list.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Stok;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed partial class StokYonetimiViewModel
{
    private async Task StokDuzeltmeleriniUygulaAsync(
        List<(StokGuncelleSatiri Satir, StokDuzeltmeIstegi Istek)> istekler,
        List<string> islenen)
    {
        // The lambda returns a placeholder object only because the generic wrapper needs a result
        // value.
        await YetkiyleCalistirAsync<object>(async onaylayan =>
        {
            foreach ((StokGuncelleSatiri satir, StokDuzeltmeIstegi istek) in istekler)
            {
                // Rows whose name is already in islenen are skipped, so passing the same list
                // again does not reapply them.
                if (islenen.Contains(satir.Ad))
                {
                    continue;
                }

                await using PosDbContext baglam = await Baglam.Fabrika.CreateDbContextAsync();
                await new StokServisi(baglam, Baglam.Zaman).StokDuzeltAsync(new StokDuzeltmeIstegi
                {
                    IstekId = istek.IstekId,
                    UrunId = istek.UrunId,
                    PersonelId = istek.PersonelId,
                    OnaylayanPersonelId = onaylayan,
                    Tur = istek.Tur,
                    Miktar = istek.Miktar,
                    HedefStok = istek.HedefStok,
                    Aciklama = istek.Aciklama
                });
                // This runs only after StokDuzeltAsync finishes, so a failed row is not marked as
                // done.
                islenen.Add(satir.Ad);
            }

            return new object();
        }, Yetki.StokYonetimi);
    }
}
