/*
 * Saves the quick-quantity stock setting for this till under the settings permission. It then
 * reads the settings back through a new database context and returns them.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ayarlar;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed partial class StokYonetimiViewModel
{
    private async Task<AyarDegerleri?> HizliMiktarlariKaydetAsync(Guid personel, string deger)
    {
        AyarKaydetSonucu? sonuc = await YetkiyleCalistirAsync<AyarKaydetSonucu>(async onaylayan =>
        {
            await using PosDbContext baglam = await Baglam.Fabrika.CreateDbContextAsync();
            return await Baglam.Ayarlar.Servis(baglam).KaydetAsync(new AyarKaydetIstegi
            {
                PersonelId = personel,
                OnaylayanPersonelId = onaylayan,
                KasaId = Baglam.KasaId,
                Degerler = new Dictionary<string, string>
                {
                    ["Stok.HizliMiktarlar"] = deger
                }
            });
        }, Yetki.AyarYonetimi);
        // A null result from the permission wrapper ends the method with null, and the settings
        // are not reloaded.
        if (sonuc == null)
        {
            return null;
        }

        // The first context was disposed when the lambda ended, so the reload opens a new one.
        await using PosDbContext guncelBaglam = await Baglam.Fabrika.CreateDbContextAsync();
        return await Baglam.Ayarlar.Servis(guncelBaglam).GetirAsync();
    }
}
