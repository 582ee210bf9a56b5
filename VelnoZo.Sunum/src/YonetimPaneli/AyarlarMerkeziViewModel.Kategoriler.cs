/*
 * Saves, deletes and reorders categories from the settings panel. Each action wraps its work in
 * YetkiyleCalistirAsync with the category-management permission, which hands the lambda an
 * approver id (onaylayan). The lambda opens its own database context from the factory and calls
 * KategoriServisi with the acting and approving staff ids. Any exception is turned into an error
 * message in Durum.
 */
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed partial class AyarlarMerkeziViewModel : YonetimBolumu
{
    public async Task KategoriKaydetAsync()
    {
        // Copied to a local so the lambda sends the id that was being edited when the call
        // started, even if the field changes during the await.
        var duzenlenen = _duzenlenenKategoriId;
        try
        {
            var kart = await YetkiyleCalistirAsync(async onaylayan =>
            {
                // A fresh context per attempt, disposed when the lambda returns, before the result
                // is shown.
                await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
                return await new KategoriServisi(baglam).KaydetAsync(new KategoriKaydetIstegi
                {
                    IstekId = _kategoriIstekId,
                    KategoriId = duzenlenen,
                    Ad = KategoriAd,
                    Renk = KategoriRenk,
                    Ikon = KategoriIkon,
                    PersonelId = Baglam.PersonelId,
                    OnaylayanPersonelId = onaylayan,
                });
            }, Yetki.KategoriYonetimi);
            Durum = KapsayiciOlay.Bilgi($"'{kart.Ad}' kategorisi kaydedildi.");
            // After a save the list is refreshed separately, while delete and move rebuild it from
            // the rows the service returns.
            KategoriyiTaze();
        }
        catch (Exception e) { Durum = KapsayiciOlay.FormatlaHata(e); }
    }

    public async Task KategoriSilAsync(KategoriSatiri k)
    {
        try
        {
            var liste = await YetkiyleCalistirAsync(async onaylayan =>
            {
                await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
                return await new KategoriServisi(baglam).SilAsync(k.Id, Baglam.PersonelId, onaylayan);
            }, Yetki.KategoriYonetimi);
            // The displayed list is cleared and refilled with normalized rows from the service's
            // returned list, not reloaded from the database.
            KategoriListe.Clear();
            foreach (var x in liste) KategoriListe.Add(KategoriSatiri.NormalizeEt(x));
            Durum = KapsayiciOlay.Bilgi($"'{k.Ad}' kategorisi silindi.");
        }
        catch (Exception e) { Durum = KapsayiciOlay.FormatlaHata(e); }
    }

    public async Task KategoriTasiAsync(KategoriSatiri k, int yon)
    {
        try
        {
            var liste = await YetkiyleCalistirAsync(async onaylayan =>
            {
                await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
                return await new KategoriServisi(baglam).TasiAsync(k.Id, yon, Baglam.PersonelId, onaylayan);
            }, Yetki.KategoriYonetimi);
            KategoriListe.Clear();
            foreach (var x in liste) KategoriListe.Add(KategoriSatiri.NormalizeEt(x));
            // The rows are new objects, so the selection is found again by Id; it becomes null if
            // that id is missing.
            SecilenKategori = KategoriListe.FirstOrDefault(x => x.Id == k.Id);
            // The direction text depends only on the sign: yon = -1 reads "yukarı", while 1 or 0
            // reads "aşağı".
            Durum = KapsayiciOlay.Bilgi($"'{k.Ad}' {(yon < 0 ? "yukarı" : "aşağı")} taşındı.");
        }
        catch (Exception e) { Durum = KapsayiciOlay.FormatlaHata(e); }
    }
}
