/*
 * Four product-panel actions: create a product, update its card, change its sale price and add a
 * barcode. Each one takes a new request id and some form values, then passes a lambda and a
 * required permission to YetkiyleCalistirAsync, which supplies the approving staff id. The lambda
 * opens its own database context, builds a UrunServisi and sends one request. A null result ends
 * the action. Otherwise a success toast is shown, the catalog is reloaded and the product card is
 * selected again.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;

namespace VelnoZo.Sunum.YonetimPaneli;

// Ürün ve barkod yönetimi. Ürün kartı, fiyatı ve barkodları UrunServisi
// üzerinden oluşturulup düzenlenir.
// ---------- Ürün ----------

public sealed partial class UrunYonetimiViewModel : YonetimBolumu
{
    /// <summary>
    /// Satis, Alis, Kritik, Hizli, Acilis and the barcode entries are read into locals before the
    /// permission call. FormAd and the other Form fields are read inside the lambda when it runs.
    /// </summary>
    public async Task UrunKaydetAsync()
    {
        // The id is fixed outside the lambda, so every run of the lambda within this call sends
        // the same id.
        var istekId = Guid.NewGuid();
        var personel = _personelId;
        var satis = Satis;
        var alis = Alis;
        var kritik = Kritik;
        var hizliTus = Hizli;
        var acilis = Acilis;
        var barkodlar = BarkodGirdileri();
        var sonuc = await YetkiyleCalistirAsync(async onaylayan =>
        {
            // The context comes from the factory and is disposed when the lambda returns, so it
            // lives only for this one service call.
            await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new UrunServisi(baglam, Baglam.Zaman);
            // The sale price is passed through KdvDahilFiyat, while the purchase price is sent as
            // entered. The scale code is sent only when FormTeraziliMi is set and is null
            // otherwise. A missing category becomes a null KategoriId.
            return await servis.UrunTanimlaAsync(new UrunTanimlaIstegi
            {
                IstekId = istekId,
                PersonelId = personel,
                OnaylayanPersonelId = onaylayan,
                Ad = FormAd,
                KisaAd = NullIfBos(FormKisaAd),
                KategoriId = FormKategori?.Id,
                BirimId = FormBirim.Id,
                KdvOraniId = FormKdv.Id,
                SatisFiyati = KdvDahilFiyat(satis.Value),
                AlisFiyati = alis.Value,
                KritikStok = kritik.Value,
                TeraziliMi = FormTeraziliMi,
                TeraziUrunKodu = FormTeraziliMi ? NullIfBos(FormTeraziKodu) : null,
                HizliTusSirasi = hizliTus,
                AcilisStogu = acilis.Value,
                Barkodlar = barkodlar,
                QrMenudeGoster = FormQrGoster,
            });
        }, Yetki.UrunYonetimi);
        // When the wrapper returns null, no toast is shown and nothing is reloaded.
        if (sonuc is null) return;
        Toast.Basarili(sonuc.Mesaj);
        await KatalogYukleAsync();
        // Selects the new product by the id returned in the result, since it had no id before
        // saving.
        await KartSecAsync(sonuc.UrunId);
    }

    public async Task UrunGuncelleAsync()
    {
        // Without a selected product the user is told to pick one and no request is made.
        if (SeciliUrunId is not { } urunId)
        {
            Bilgi.Goster("Önce güncellenecek ürünü seçin.");
            return;
        }
        var istekId = Guid.NewGuid();
        var personel = _personelId;
        var kritik = Kritik;
        var hizliTus = Hizli;
        var sonuc = await YetkiyleCalistirAsync(async onaylayan =>
        {
            await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new UrunServisi(baglam, Baglam.Zaman);
            // Surum is sent as the expected version. Price, unit, opening stock and barcodes are
            // not part of this request.
            return await servis.UrunGuncelleAsync(new UrunGuncelleIstegi
            {
                IstekId = istekId,
                UrunId = urunId,
                BeklenenSurum = Surum,
                PersonelId = personel,
                OnaylayanPersonelId = onaylayan,
                Ad = FormAd,
                KisaAd = NullIfBos(FormKisaAd),
                KategoriId = FormKategori?.Id,
                KdvOraniId = FormKdv.Id,
                KritikStok = kritik.Value,
                Aktif = FormAktif,
                HizliTusSirasi = hizliTus,
            });
        }, Yetki.UrunYonetimi);
        if (sonuc is null) return;
        Toast.Basarili(sonuc.Mesaj);
        await KatalogYukleAsync();
        await KartSecAsync(urunId);
    }

    public async Task FiyatGuncelleAsync()
    {
        if (SeciliUrunId is not { } urunId)
        {
            Bilgi.Goster("Önce fiyatı güncellenecek ürünü seçin.");
            return;
        }
        var istekId = Guid.NewGuid();
        var personel = _personelId;
        var yeni = YeniFiyat;
        // This action needs the FiyatDegistirme permission rather than UrunYonetimi. It always
        // changes the sale price and uses a fixed description.
        var sonuc = await YetkiyleCalistirAsync(async onaylayan =>
        {
            await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new UrunServisi(baglam, Baglam.Zaman);
            return await servis.FiyatGuncelleAsync(new FiyatGuncelleIstegi
            {
                IstekId = istekId,
                UrunId = urunId,
                PersonelId = personel,
                OnaylayanPersonelId = onaylayan,
                Tur = FiyatTuru.Satis,
                YeniFiyat = yeni.Value,
                Aciklama = "Yönetim paneli",
            });
        }, Yetki.FiyatDegistirme);
        if (sonuc is null) return;
        Toast.Basarili(sonuc.Mesaj);
        await KatalogYukleAsync();
        await KartSecAsync(urunId);
    }

    public async Task BarkodEkleAsync()
    {
        if (SeciliUrunId is not { } urunId) { Bilgi.Goster("Önce barkod eklenecek ürünü seçin."); return; }
        var istekId = Guid.NewGuid();
        var personel = _personelId;
        // A null input becomes an empty string, and surrounding spaces are removed before the
        // duplicate check.
        var barkod = FormBarkod?.Trim() ?? "";
        // The check is an exact string match against the barcodes already loaded for the selected
        // product.
        if (Barkodlar.Any(b => b.Barkod == barkod))
        {
            Bilgi.Goster("Bu barkod ürüne zaten ekli.");
            return;
        }
        // Empty or non-numeric text becomes null. For example, "1000" gives 1000 and "abc" gives
        // null.
        long? carpan = long.TryParse(FormBarkodCarpan, out var c) ? c : null;
        long? ozel = long.TryParse(FormBarkodOzel, out var o) ? o : null;
        var sonuc = await YetkiyleCalistirAsync(async onaylayan =>
        {
            await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new UrunServisi(baglam, Baglam.Zaman);
            return await servis.BarkodEkleAsync(new BarkodEkleIstegi
            {
                IstekId = istekId, UrunId = urunId, PersonelId = personel, OnaylayanPersonelId = onaylayan,
                Barkod = barkod, TeraziliMi = FormBarkodTeraziliMi,
                AgirlikCarpani = carpan, OzelDeger = ozel, Etiket = NullIfBos(FormBarkodEtiket),
            });
        }, Yetki.UrunYonetimi);
        if (sonuc is null) return;
        Toast.Basarili(sonuc.Mesaj);
        await KatalogYukleAsync();
        // Reloading the card shows the new barcode in Barkodlar for the next duplicate check.
        await KartSecAsync(urunId);
    }
}
