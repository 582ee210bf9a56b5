/*
 * Turns edited stock-table rows into stock corrections and writes each one with its own database
 * context. Rows are first matched to the loaded products and filtered. The remaining rows become
 * correction requests whose ids are fixed at that point. These are sent through
 * YetkiyleCalistirAsync under Yetki.UrunYonetimi, and each is stamped with the approver id the
 * callback receives.
 */
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Stok;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed partial class StokYonetimiViewModel : YonetimBolumu
{
    /// <summary>
    /// Son değerle aynı değere ikinci kez basış yeni hareket yazmaz.
    /// </summary>
    public async Task StokSayisiniKaydetAsync(IEnumerable<UrunYazmaTablosuSatiri> satirlar)
    {
        var personel = OturumuAl().PersonelId;
        var istekler = new List<(UrunOzeti Urun, StokDuzeltmeIstegi Istek)>();
        foreach (var satir in satirlar)
        {
            var urun = bulunanUrunler.FirstOrDefault(u => u.UrunId == satir.Id && u.Silindi == null);
            // Unparsable text gives null and the row is skipped, while a negative count clamps to
            // zero: "-5" becomes 0 and "7" stays 7.
            long? miktar = long.TryParse(satir.StokMiktari, out var m) ? Math.Max(0, m) : null;
            var birim = string.IsNullOrWhiteSpace(satir.Birim) ? "adet" : satir.Birim.Trim();
            // && binds tighter than ||, so the last test is one unit. A row whose count and unit
            // both match the loaded product is skipped, which is how a repeated press writes
            // nothing.
            if (urun is null || miktar is null || satir.StokKapali || string.IsNullOrWhiteSpace(satir.Ad) ||
                satir.StokEsigi <= 0 || urun.Adet == miktar && urun.Birim == birim)
            {
                continue;
            }
            istekler.Add((urun, new StokDuzeltmeIstegi
            {
                // One id per correction: the service stores it as the movement's id and refuses an
                // id reused for another product.
                IstekId = StokDuzeltmeIstekIdOlustur(),
                UrunId = urun.UrunId,
                PersonelId = personel,
                Tur = StokHareketTuru.Duzeltme,
                Miktar = miktar.Value,
                HedefStok = miktar,
                Aciklama = "Stok yönetimi sayım düzeltmesi"
            }));
        }
        var islenen = new List<string>();
        await YetkiyleCalistirAsync<object>(onaylayan =>
        {
            return NasilAsync(onaylayan);
        }, Yetki.UrunYonetimi);

        async Task<object> NasilAsync(Guid? onaylayan)
        {
            foreach (var (urun, istek) in istekler)
            {
                if (islenen.Contains(urun.Ad))
                {
                    continue; // yerel satıra işlendi sayılan ürünü DB'ye tekrar yazma
                }
                await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
                var stokServisi = new StokServisi(baglam, Baglam.Zaman);
                // The stored request is copied so the approver id, known only inside the callback,
                // can be added while IstekId stays the one fixed when the row was read.
                await stokServisi.StokDuzeltAsync(new StokDuzeltmeIstegi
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
                islenen.Add(urun.Ad);
            }
            return new object();
        }
    }
}
