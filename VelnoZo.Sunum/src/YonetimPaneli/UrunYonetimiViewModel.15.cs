/*
 * Loads a product's cafe-mode settings into the form and saves the right-hand product form. Saving
 * checks the required fields and parsed numbers, runs the section pre-checks and a duplicate
 * check, then asks the catalog service to create the product with its barcodes or update the
 * existing card. Once the main record succeeds, the feature, cafe, QR and card sections are
 * written against the product id, plus a pending image for a new product. The list is then
 * refreshed and the product reopened.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed partial class UrunYonetimiViewModel : YonetimBolumu
{
    /// <summary>Seçili ürünün kafe modu ayarını (göster, kategori, renk, sıra) forma yükler;
    /// ürün yoksa alanlar boşaltılır.</summary>
    private async Task KafeAyariniYukleAsync(Guid? urunId)
    {
        // The flag is cleared in finally, so a failed read does not leave it raised.
        _kafeYukleniyor = true;
        try
        {
            KafeUrunAyari? ayar = null;
            // With a null id no database context is opened, so ayar stays null and every field
            // below falls back to false, null or an empty string.
            if (urunId is Guid id)
            {
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                ayar = await new KafeServisi(db, Baglam.Zaman).UrunAyariGetirAsync(id);
            }
            FormKafeGoster = ayar?.KafeModundaGoster ?? false;
            // The stored id is matched against KategoriSecenekleri so the form holds one of the
            // listed option objects. A missing setting or an id not in the list gives a null
            // selection.
            FormKafeKategori = KategoriSecenekleri.FirstOrDefault(k => k.Id == ayar?.KafeKategoriId);
            FormKafeRengi = ayar?.KafeKartRengi ?? string.Empty;
            FormKafeSiraMetni = ayar?.KafeSiraNo?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
            // Resetting the flag after the fields are filled marks the freshly loaded values as
            // unchanged.
            KafeDegisti = false;
        }
        catch (Exception ex) { Bildir($"Kafe modu ayarı okunamadı: {ex.Message}", MesajTuru.Uyari); }
        finally { _kafeYukleniyor = false; }
    }

    /// <summary>Sağ panel kaydet: yeni kartta ürünü barkodlarıyla ekler, düzenlemede kartı
    /// günceller; ardından özellik, kafe, QR ve kart ayarlarını yazar.</summary>
    [RelayCommand]
    private async Task<bool> KaydetAsync()
    {
        HataTakibiniBagla();
        HatalariTemizle();
        if (string.IsNullOrWhiteSpace(FormAd)) return AlanHatasi(h => FormAdHatasi = h, "Ürün adı boş olamaz.");
        if (FormKdv is null) { FormHatasi = "KDV oranı seçin."; Bildir(FormHatasi, MesajTuru.Uyari); return false; }
        if (FormBirim is null) { FormHatasi = "Birim seçin (Adet / Kg / Litre)."; Bildir(FormHatasi, MesajTuru.Uyari); return false; }
        // An empty field or a literal "0" gives zero without parsing. Any other text goes through
        // MiktarCoz with the product's decimal setting, and a null result means it could not be
        // parsed.
        var kritik = string.IsNullOrWhiteSpace(FormKritikStokMetni) || FormKritikStokMetni.Trim() == "0"
            ? 0L : Bicim.MiktarCoz(FormKritikStokMetni, Ondalikli);
        if (kritik is null) return AlanHatasi(h => FormKritikStokHatasi = h, "Kritik stok miktarı geçersiz.");
        int? hizliTus = default;
        if (!string.IsNullOrWhiteSpace(FormHizliTusMetni))
        {
            // "0", "-3" or "abc" are rejected, " 4 " is trimmed and accepted as 4, and an empty
            // field leaves hizliTus null.
            if (!int.TryParse(FormHizliTusMetni.Trim(), out int sira) || sira < 1)
                return AlanHatasi(h => FormHizliTusHatasi = h, "Hızlı tuş sırası 1 ya da daha büyük bir tam sayı olmalı.");
            hizliTus = sira;
        }
        long? satis = default, alis = default, acilis = default;
        // Prices and opening stock are parsed only for a new product; on update they stay null and
        // are never sent.
        if (YeniMi)
        {
            satis = Bicim.TutarCoz(FormSatisFiyatiMetni);
            // A zero sale price is rejected like an unparsable one, while a blank purchase price
            // or opening stock defaults to zero.
            if (satis is null or 0) return AlanHatasi(h => FormSatisFiyatiHatasi = h, "Satış fiyatı geçersiz (ör. 12,50).");
            alis = string.IsNullOrWhiteSpace(FormAlisFiyatiMetni) ? 0 : Bicim.TutarCoz(FormAlisFiyatiMetni);
            if (alis is null) return AlanHatasi(h => FormAlisFiyatiHatasi = h, "Alış fiyatı geçersiz (ör. 9,90).");
            acilis = string.IsNullOrWhiteSpace(FormAcilisStoguMetni) ? 0 : Bicim.MiktarCoz(FormAcilisStoguMetni, Ondalikli);
            if (acilis is null) return AlanHatasi(h => FormAcilisStokHatasi = h, "Açılış stoğu geçersiz.");
        }
        // The checks short-circuit in order, so the async duplicate check runs only when every
        // local pre-check passes.
        if (!OzellikleriOnDogrula() || !KafeOnDogrula(out _) || !QrOnDogrula() || !KartOnDogrula()
            || !await MukerrerKontrolAsync())
        {
            KayitHatasiniFormaYaz();
            return false;
        }
        var personel = Baglam.PersonelId;
        var istekId = _kaydetIstekId;
        if (YeniMi)
        {
            // The image is captured before saving because it is written separately after the
            // product id is known.
            var kartResim = FormResim;
            var ustBarkod = UstBarkod();
            var barkodlar = Barkodlar.Select(b =>
                new BarkodGirdisi { Barkod = b.Barkod, Carpan = b.Carpan, OzelFiyat = b.OzelFiyat }).ToList();
            // A barcode still in the top input field is saved as well. Its multiplier is the
            // parsed quantity "1", or 1000 if that parse returns null.
            if (ustBarkod is not null)
                barkodlar.Add(new BarkodGirdisi { Barkod = ustBarkod, Carpan = Bicim.MiktarCoz("1", Ondalikli) ?? 1000 });
            KatalogSonuc? sonuc = null;
            // The save counts as failed either when CalistirAsync returns false or when the
            // service returns no result.
            if (!await CalistirAsync(async () =>
                sonuc = await _katalog.TopluUrunKaydederVeyaGuncelleAsync(personel,
                    FormAd, FormKod, FormOzelNot, (int)(FormKdv!.Deger), (int)(FormBirim!.Deger),
                    kritik!.Value, hizliTus, FormKasaSinifi, FormStokTakip, FormKartli, FormAktif,
                    FormKdvDahil, FormSatistaKapali, satis!.Value, alis!.Value, acilis!.Value,
                    barkodlar, istekId)) || sonuc is null)
            {
                KayitHatasiniFormaYaz();
                return false;
            }
            if (ustBarkod is not null)
            {
                // The saved top barcode is mirrored into the list with a null id, and the input is
                // cleared.
                Barkodlar.Add(new BarkodSatiri(null, ustBarkod, Bicim.MiktarCoz("1", Ondalikli) ?? 1000, null, Ondalikli));
                FormBarkodMetni = "";
            }
            // With &=, every section writer runs even after one fails; the update path instead
            // stops at the first failed section.
            var tamam = await OzellikleriYazAsync(sonuc.UrunId);
            tamam &= await KafeYazAsync(sonuc.UrunId);
            tamam &= await QrYazAsync(sonuc.UrunId);
            tamam &= await KartYazAsync(sonuc.UrunId);
            tamam &= await BekleyenResmiYazAsync(sonuc.UrunId, kartResim);
            await ListeyiYenileAsync();
            // The product already exists at this point, so the form switches to editing that id
            // and a retry updates it instead of creating another.
            if (!tamam)
            {
                DuzenlenenUrunId = sonuc.UrunId;
                YeniMi = false;
                return false;
            }
            await UrunAcAsync(sonuc.UrunId);
            HatalariTemizle();
            Bildir($"'{FormAd}' ürünü kaydedildi.", MesajTuru.Basari);
            return true;
        }

        // The edit path relies on DuzenlenenUrunId being set.
        var urunId = DuzenlenenUrunId!.Value;
        KatalogSonuc? sonuc2 = null;
        if (!await CalistirAsync(async () =>
            sonuc2 = await _katalog.TopluUrunGuncelleAsync(personel, urunId,
                FormAd, FormKod, FormOzelNot, (int)(FormKdv!.Deger), (int)(FormBirim!.Deger),
                kritik!.Value, hizliTus, FormKasaSinifi, FormStokTakip, FormKartli, FormAktif,
                FormKdvDahil, FormSatistaKapali, istekId)) || sonuc2 is null)
        {
            KayitHatasiniFormaYaz();
            return false;
        }
        // Each failed section still refreshes the list, because the main card update has already
        // been saved.
        if (!await OzellikleriYazAsync(urunId)) { await ListeyiYenileAsync(); return false; }
        if (!await KafeYazAsync(urunId)) { await ListeyiYenileAsync(); return false; }
        if (!await QrYazAsync(urunId)) { await ListeyiYenileAsync(); return false; }
        if (!await KartYazAsync(urunId)) { await ListeyiYenileAsync(); return false; }
        await ListeyiYenileAsync();
        await UrunAcAsync(urunId);
        HatalariTemizle();
        Bildir($"'{FormAd}' kartı güncellendi.", MesajTuru.Basari);
        return true;
    }
}
