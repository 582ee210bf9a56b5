/*
 * Holds the product card's save path and the loader of its kafe settings. KaydetVeSonucAsync
 * validates the form field by field, then creates or updates the product, writes the extra
 * sections, refreshes the list, and reopens the card only when every step succeeded.
 * _kaydetIstekId is replaced only after the create or update call succeeds, so retrying after a
 * failure sends the same request id.
 */
using System.Globalization;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Ürün kartının kaydı: formu doğrular, ürünü oluşturur ya da günceller (UrunServisi), ardından
/// özellik, kafe, QR, kart bilgisi ve bekleyen resmi yazar. Kafe alanlarının yüklenmesi
/// UrunYonetimiViewModel.15.cs'den, istek gövdeleri .13'ten alındı.
/// </summary>
public sealed partial class UrunYonetimiViewModel
{
    /// <summary>Seçili ürünün kafe modu ayarını (göster, kategori, renk, sıra) forma yükler;
    /// ürün yoksa alanlar boşaltılır.</summary>
    private async Task KafeAyariniYukleAsync(Guid? urunId)
    {
        // The flag stays raised for the whole fill. A null id leaves ayar null, so every field
        // falls back to false or empty.
        _kafeYukleniyor = true;
        try
        {
            KafeUrunAyari? ayar = null;
            if (urunId is Guid id)
            {
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                ayar = await new KafeServisi(db, Baglam.Zaman).UrunAyariGetirAsync(id);
            }
            FormKafeGoster = ayar?.KafeModundaGoster ?? false;
            FormKafeKategori = KategoriSecenekleri.FirstOrDefault(k => k.Id == ayar?.KafeKategoriId);
            FormKafeRengi = ayar?.KafeKartRengi ?? string.Empty;
            // Invariant culture makes the sort number plain digits, so 12 becomes "12", and null
            // gives an empty box.
            FormKafeSiraMetni = ayar?.KafeSiraNo?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
            // Reset after the fill so that loading alone never leaves the kafe section marked. On
            // an exception it is not reset and only a warning is shown.
            KafeDegisti = false;
        }
        catch (Exception ex) { Bildir($"Kafe modu ayarı okunamadı: {ex.Message}", MesajTuru.Uyari); }
        finally { _kafeYukleniyor = false; }
    }

    /// <summary>Sağ panel kaydet: yeni kartta ürünü barkodlarıyla ekler, düzenlemede kartı
    /// günceller; ardından özellik, kafe, QR ve kart ayarlarını yazar.</summary>

    /// <summary>Kaydı yapar; başarılıysa kart yeniden açılır ve true döner.</summary>
    private async Task<bool> KaydetVeSonucAsync()
    {
        HataTakibiniBagla();
        HatalariTemizle();
        var ad = (FormAd ?? string.Empty).Trim();
        // Checks stop at the first failing field. AlanHatasi gets a setter so the message lands on
        // that field's error property.
        if (ad.Length == 0) return AlanHatasi(h => AdHatasi = h, "Ürün adı boş olamaz.");
        if (FormKdv is null) return AlanHatasi(h => FormHatasi = h, "KDV oranı seçin.");
        if (FormBirim is null) return AlanHatasi(h => FormHatasi = h, "Birim seçin (Adet / Kg / Litre).");
        // A blank value, or exactly "0" after trimming, becomes 0 without parsing. Anything else
        // goes through Bicim.MiktarCoz with Ondalikli, and a null result means the value is
        // invalid.
        var kritik = string.IsNullOrWhiteSpace(FormKritikStokMetni) || FormKritikStokMetni.Trim() == "0"
            ? 0L : Bicim.MiktarCoz(FormKritikStokMetni, Ondalikli);
        if (kritik is null) return AlanHatasi(h => KritikStokHatasi = h, "Kritik stok miktarı geçersiz.");
        int? hizliTus = null;
        if (!string.IsNullOrWhiteSpace(FormHizliTusMetni))
        {
            // Blank text means no quick key. Otherwise it must be a whole number of at least 1, so
            // "0" or "2,5" is rejected.
            if (!int.TryParse(FormHizliTusMetni.Trim(), out int sira) || sira < 1)
                return AlanHatasi(h => HizliTusHatasi = h, "Hızlı tuş sırası 1 ya da daha büyük bir tam sayı olmalı.");
            hizliTus = sira;
        }
        // The section checks and the duplicate check run before anything is written. || stops at
        // the first failure, so the async duplicate check runs only when all the others pass.
        if (!OzellikleriOnDogrula() || !KafeOnDogrula(out _) || !QrOnDogrula() || !KartOnDogrula()
            || !await MukerrerKontrolAsync())
        { KayitHatasiniFormaYaz(); return false; }

        var personel = Baglam.PersonelId;
        var istekId = _kaydetIstekId;
        var kisaAd = string.IsNullOrWhiteSpace(FormKisaAd) ? null : FormKisaAd.Trim();
        Guid urunId;
        if (YeniMi)
        {
            var satis = Bicim.TutarCoz(FormSatisFiyatiMetni);
            // A missing or zero sale price is rejected, while a blank purchase price or opening
            // stock defaults to 0.
            if (satis is null or 0) return AlanHatasi(h => SatisFiyatiHatasi = h, "Satış fiyatı geçersiz (ör. 12,50).");
            var alis = string.IsNullOrWhiteSpace(FormAlisFiyatiMetni) ? 0 : Bicim.TutarCoz(FormAlisFiyatiMetni);
            if (alis is null) return AlanHatasi(h => AlisFiyatiHatasi = h, "Alış fiyatı geçersiz (ör. 9,90).");
            var acilis = string.IsNullOrWhiteSpace(FormAcilisStoguMetni) ? 0 : Bicim.MiktarCoz(FormAcilisStoguMetni, Ondalikli);
            if (acilis is null) return AlanHatasi(h => AcilisStoguHatasi = h, "Açılış stoğu geçersiz.");
            // The image is captured before the save, so the one chosen for this card is what
            // BekleyenResmiYazAsync writes later.
            var kartResim = FormResim;
            var ustBarkod = UstBarkod();
            var barkodlar = Barkodlar.Select(b => new BarkodGirdisi { Barkod = b.Barkod, Carpan = b.Carpan, OzelFiyat = b.OzelFiyat }).ToList();
            // The barcode typed in the top box is added with Carpan 1000. After the product is
            // created it also appears in Barkodlar and the box is cleared.
            if (ustBarkod is not null)
                barkodlar.Add(new BarkodGirdisi { Barkod = ustBarkod, Carpan = 1000 });
            UrunTanimlamaSonucu? sonuc = null;
            // sonuc is set inside the lambda. A false from CalistirAsync or a null result writes
            // the error to the form and stops before any section is written.
            if (!await CalistirAsync(async () => sonuc = await YetkiyleCalistirAsync(async onaylayan =>
                {
                    await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
                    return await new UrunServisi(baglam, Baglam.Zaman).UrunTanimlaAsync(new UrunTanimlaIstegi
                    {
                        IstekId = istekId,
                        PersonelId = personel,
                        OnaylayanPersonelId = onaylayan,
                        Ad = ad,
                        KisaAd = kisaAd,
                        KategoriId = FormKategori?.Id,
                        BirimId = FormBirim.Id,
                        KdvOraniId = FormKdv.Id,
                        SatisFiyati = KdvDahilFiyat(satis.Value),
                        AlisFiyati = alis.Value,
                        KritikStok = kritik.Value,
                        TeraziliMi = FormTeraziliMi,
                        TeraziUrunKodu = FormTeraziliMi && !string.IsNullOrWhiteSpace(FormTeraziKodu) ? FormTeraziKodu.Trim() : null,
                        HizliTusSirasi = hizliTus,
                        AcilisStogu = acilis.Value,
                        Barkodlar = barkodlar,
                        QrMenudeGoster = FormQrGoster,
                    });
                }, Yetki.UrunYonetimi)) || sonuc is null)
            { KayitHatasiniFormaYaz(); return false; }
            urunId = sonuc.UrunId;
            if (ustBarkod is not null)
            {
                Barkodlar.Add(new BarkodSatiri(null, ustBarkod, 1000, null, Ondalikli));
                FormBarkodMetni = string.Empty;
            }
            // &= runs every section write even after one fails, so a single failure does not skip
            // the rest.
            var tamam = await OzellikleriYazAsync(urunId);
            tamam &= await KafeYazAsync(urunId);
            tamam &= await QrYazAsync(urunId);
            tamam &= await KartYazAsync(urunId);
            tamam &= await BekleyenResmiYazAsync(urunId, kartResim);
            _kaydetIstekId = Data.Ortak.UuidV7.Yeni();
            await ListeyiYenileAsync();
            // The product now exists, so the card switches to edit mode for it. A second save then
            // updates it instead of creating another.
            if (!tamam)
            {
                DuzenlenenUrunId = urunId;
                YeniMi = false;
                return false;
            }
            await UrunAcAsync(urunId);
            Bildir($"'{ad}' ürünü kaydedildi.", MesajTuru.Basari);
            return true;
        }

        urunId = DuzenlenenUrunId!.Value;
        object? guncellendi = null;
        if (!await CalistirAsync(async () => guncellendi = await YetkiyleCalistirAsync(async onaylayan =>
            {
                await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
                return await new UrunServisi(baglam, Baglam.Zaman).UrunGuncelleAsync(new UrunGuncelleIstegi
                {
                    IstekId = istekId,
                    UrunId = urunId,
                    BeklenenSurum = Surum,
                    PersonelId = personel,
                    OnaylayanPersonelId = onaylayan,
                    Ad = ad,
                    KisaAd = kisaAd,
                    KategoriId = FormKategori?.Id,
                    KdvOraniId = FormKdv.Id,
                    KritikStok = kritik.Value,
                    Aktif = FormAktif,
                    HizliTusSirasi = hizliTus,
                });
            }, Yetki.UrunYonetimi)) || guncellendi is null)
        { KayitHatasiniFormaYaz(); return false; }
        _kaydetIstekId = Data.Ortak.UuidV7.Yeni();
        // Here && stops at the first failing section, and the later ones are not attempted.
        var hepsi = await OzellikleriYazAsync(urunId) && await KafeYazAsync(urunId) && await QrYazAsync(urunId) && await KartYazAsync(urunId);
        await ListeyiYenileAsync();
        if (!hepsi) return false;
        await UrunAcAsync(urunId);
        Bildir($"'{ad}' kartı güncellendi.", MesajTuru.Basari);
        return true;
    }
}
