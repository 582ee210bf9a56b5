/*
 * Handles three product-level concerns in the admin panel's product editor: menu (QR) properties,
 * the recipe editor and the product image. DuzenlenenUrunId drives every path: without a saved
 * product id, properties and recipes are refused, while a picked image is held in FormResim until
 * the product is saved. Dirty flags (QrDegisti, ReceteDegisti) record user edits and are reset
 * after a successful write or reload. Database writes run inside CalistirAsync and are treated as
 * done only when it returns true and the inner result was produced; user feedback goes through
 * Bildir.
 */
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Stok;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Ürün / tarife yönetimi.</summary>
public sealed partial class UrunYonetimiViewModel : YonetimBolumu
{

    /// <summary>Ürün özelliklerini kaydeder; ürün önce kaydedilmiş olmalıdır.</summary>
    [RelayCommand]
    public async Task OzellikleriKaydetAsync()
    {
        // A product that has not been saved yet has no id, so its properties have nothing to
        // attach to.
        if (DuzenlenenUrunId is not { } urunId)
        {
            Bildir("Özellikler ürünle birlikte kaydedilir: önce ürünü kaydedin (Kaydet).", MesajTuru.Uyari);
            return;
        }

        if (!Ozellik.Degisti)
        {
            Bildir("Özelliklerde değişiklik yok.", MesajTuru.Bilgi);
            return;
        }

        // The pre-check reports its own message, so this branch returns silently.
        if (!OzellikleriOnDogrula())
        {
            return;
        }

        // The success message is shown only when the write reports true.
        if (await OzellikleriYazAsync(urunId))
        {
            Bildir("'" + FormAd + "' özellikleri kaydedildi · " + Ozellik.OzetMetni, MesajTuru.Basari);
        }
    }

    /// <summary>Ürün menüsünde görülen alerjenler.</summary>
    public IReadOnlyList<BayrakSecenegi> AlerjenSecenekleri =>
        _alerjenSecenekleri ??= MenuBilgileri.Alerjenler
            .Select(a => new BayrakSecenegi((int)a.Deger, $"{a.No}. {a.Ad}", a.UzunAd, QrDegistiIsaretle))
            .ToList();

    /// <summary>Ürün menüsünde görülen diyetler.</summary>
    public IReadOnlyList<BayrakSecenegi> DiyetSecenekleri =>
        _diyetSecenekleri ??= MenuBilgileri.Diyetler
            .Select(d => new BayrakSecenegi((int)d.Deger, d.Simge + " " + d.Ad, null, QrDegistiIsaretle))
            .ToList();

    /// <summary>Bayrak elle değişince QR özellikleri kaydedilecek sayılır (yükleme sırasında değil).</summary>
    private void QrDegistiIsaretle()
    {
        // Loading sets flags in code; this guard keeps that from looking like a user edit that
        // needs saving.
        if (!_qrYukleniyor)
        {
            QrDegisti = true;
        }
    }

    /// <summary>Özellik alanlarının boyut sınırı: açıklama 500, etiketler 200, içindekiler 1000, kalori 1–5000 kcal.</summary>
    private bool QrOnDogrula()
    {
        // Untouched fields are not validated at all, so stored values are never re-checked here.
        if (!QrDegisti)
        {
            return true; // dokunulmadı
        }

        // Lengths are measured after Trim, so surrounding spaces do not count toward the 500
        // limit.
        if (FormQrAciklama.Trim().Length > 500)
        {
            Bildir("Menü açıklaması en fazla 500 karakter olabilir.", MesajTuru.Uyari);
            return false;
        }

        if (FormQrEtiketler.Trim().Length > 200)
        {
            Bildir("Etiketler en fazla 200 karakter olabilir.", MesajTuru.Uyari);
            return false;
        }

        if (FormIcindekiler.Trim().Length > 1000)
        {
            Bildir("İçindekiler en fazla 1000 karakter olabilir.", MesajTuru.Uyari);
            return false;
        }

        // Empty calorie text is accepted; any non-empty text must parse through KaloriCoz to a
        // non-null value.
        if (FormKaloriMetni.Trim().Length > 0 && KaloriCoz() is null)
        {
            Bildir("Kalori 1 ile 5000 arasında tam sayı (kcal) olmalıdır.", MesajTuru.Uyari);
            return false;
        }

        return true;
    }

    /// <summary>Dokunulan QR özelliklerini kaydeder; değişiklik yoksa ya da yazıldıysa true döner.</summary>
    private async Task<bool> QrYazAsync(Guid urunId)
    {
        // Returning true when nothing changed lets callers chain this with other save steps.
        if (!QrDegisti)
        {
            return true;
        }

        if (!QrOnDogrula())
        {
            return false;
        }

        var personel = Baglam.PersonelId;
        var yazilan = false;
        // Form fields, allergen and diet flags are read by the QR service call.
        var calisti = await CalistirAsync(async () =>
        {
            // yazilan is set only when the save call completes, so a failure inside CalistirAsync
            // leaves it false.
            await UrunQrAyariKaydetAsync(urunId, personel);
            yazilan = true;
        });
        // The dirty flag stays set on failure, so the next save attempt writes again.
        if (calisti && yazilan)
        {
            QrDegisti = false;
        }

        return calisti && yazilan;
    }

    /// <summary>Kalori girişini tam sayıya çevirir; geçersizse null.</summary>
    private int? KaloriCoz() =>
        int.TryParse(FormKaloriMetni.Trim(), NumberStyles.None, Bicim.Tr, out var k) ? MenuBilgileri.KaloriTemizle(k) : null;

    /// <summary>Bu ürünün reçetesi var mı.</summary>
    public bool ReceteVar => ReceteSatirlari.Count > 0;

    /// <summary>
    /// Rebuilds the ingredient picker list: active products except the one being edited, so a
    /// recipe cannot contain its own product, filtered with Turkish-aware matching.
    /// </summary>
    private void MalzemeleriFiltrele()
    {
        MalzemeSecenekleri.Clear();
        var arama = MalzemeAramaMetni.Trim();
        // Take runs after OrderBy, so the list holds the first 200 names in Turkish sort order.
        foreach (var urun in _tumUrunler
                     .Where(u => u.Aktif && u.UrunId != DuzenlenenUrunId &&
                                 (arama.Length == 0 || TurkceArama.Icerir(u.Ad, arama)))
                     .OrderBy(u => u.Ad, TurkceArama.Siralayici)
                     .Take(200))
        {
            MalzemeSecenekleri.Add(urun);
        }
    }

    private async Task ReceteYukleAsync(Guid? urunId)
    {
        // The flag covers the whole load and is reset in finally, even when reading throws.
        _receteYukleniyor = true;
        try
        {
            ReceteSatirlari.Clear();
            ReceteDetayi? detay = null;
            // With no id, the database is not touched and the recipe shows as empty.
            if (urunId is { } id)
            {
                // A new context is created for each load and disposed when the method leaves this
                // block.
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                detay = await new ReceteServisi(db).GetirAsync(id);
            }

            // A null detail or missing lines yield an empty loop instead of an exception.
            foreach (var s in detay?.Satirlar ?? [])
            {
                ReceteSatirlari.Add(new ReceteSatirGorunumu(s.MalzemeUrunId, s.MalzemeAdi, s.BirimKisaAd,
                    s.OndalikliMi, s.Miktar, s.Maliyet));
            }
            // With no saved recipe, the mode falls back to YalnizMalzemeler; First throws if ReceteModlari
            // has no entry for that value.
            SeciliReceteModu = ReceteModlari.First(m => m.Deger == (detay?.Mod ?? ReceteStokModu.YalnizMalzemeler));
            ReceteOzetMetni = Ozet(detay);
            // Search and quantity inputs are cleared before the picker is refilled, so the refill
            // uses an empty search.
            MalzemeAramaMetni = string.Empty;
            ReceteMiktarMetni = string.Empty;
            MalzemeleriFiltrele();
            // Reset after filling the rows, so loaded lines do not count as unsaved changes.
            ReceteDegisti = false;
            // ReceteVar is computed from the row count, so its change is announced by hand.
            OnPropertyChanged(nameof(ReceteVar));
        }
        catch (Exception ex)
        {
            // If reading fails partway, the rows already cleared or added stay as they are.
            Bildir("Reçete okunamadı: " + ex.Message, MesajTuru.Uyari);
        }
        finally
        {
            _receteYukleniyor = false;
        }
    }

    private static string Ozet(ReceteDetayi? d)
    {
        // No detail or no lines means stock and cost come from the product itself, as the message
        // says.
        if (d is null || d.Satirlar.Count == 0)
        {
            return "Reçete yok: satışta ürünün kendi stoğu düşer, maliyeti ortalama maliyet / alış fiyatıdır.";
        }

        // A zero unit cost on any ingredient adds a warning that the total cost is incomplete.
        var eksik = d.Satirlar.Any(s => s.MalzemeBirimMaliyeti == 0) ? " · bazı malzemelerin maliyeti yok" : string.Empty;
        // MarjYuzde is divided by 100 and shown with at most one decimal: 2550 becomes 25.5, 2500
        // becomes 25.
        return $"Maliyet {Bicim.Para(d.Maliyet)} · satış {Bicim.Para(d.SatisFiyati)} · kâr {Bicim.Para(d.Kar)} · marj %{d.MarjYuzde / 100m:0.#}{eksik}";
    }

    [RelayCommand]
    public void ReceteSatirEkle()
    {
        if (SeciliMalzeme is not { } malzeme)
        {
            Bildir("Önce malzeme (ürün) seçin.", MesajTuru.Uyari);
            return;
        }

        // The decimal flag of the ingredient decides whether fractions are accepted, and which
        // warning is shown.
        if (Bicim.MiktarCoz(ReceteMiktarMetni, malzeme.OndalikliMi) is not { } miktar)
        {
            Bildir(malzeme.OndalikliMi ? "Geçerli bir miktar girin (ör. 0,180)." : "Adet ile tutulan malzemede tam sayı girin.", MesajTuru.Uyari);
            return;
        }

        // Adding an ingredient that is already listed replaces its row, which then moves to the
        // end of the list.
        var mevcut = ReceteSatirlari.FirstOrDefault(s => s.MalzemeUrunId == malzeme.UrunId);
        if (mevcut is not null)
        {
            ReceteSatirlari.Remove(mevcut); // aynı malzeme: miktar güncellenir
        }

        // Cost is 0 here because it is calculated only when the recipe is saved and reloaded.
        ReceteSatirlari.Add(new ReceteSatirGorunumu(malzeme.UrunId, malzeme.Ad, malzeme.BirimKisaAd, malzeme.OndalikliMi, miktar, 0));
        ReceteMiktarMetni = string.Empty;
        ReceteDegisti = true;
        ReceteOzetMetni = "Değişiklik kaydedilmedi; maliyet kaydedince hesaplanır.";
        OnPropertyChanged(nameof(ReceteVar));
    }

    [RelayCommand]
    public void ReceteSatirSil(ReceteSatirGorunumu? satir)
    {
        // An explicit row argument wins; otherwise the selected row is used, and with neither
        // nothing happens.
        if ((satir ?? SeciliReceteSatiri) is not { } hedef)
        {
            return;
        }

        ReceteSatirlari.Remove(hedef);
        ReceteDegisti = true;
        OnPropertyChanged(nameof(ReceteVar));
    }

    [RelayCommand]
    public async Task ReceteKaydetAsync()
    {
        if (DuzenlenenUrunId is not { } urunId)
        {
            Bildir("Reçete için önce ürünü kaydedin.", MesajTuru.Uyari);
            return;
        }

        var personel = Baglam.PersonelId;
        // An empty list is sent as-is, and the result message treats it as removing the recipe.
        var kalemler = ReceteSatirlari.Select(s => new ReceteKalemi(s.MalzemeUrunId, s.Miktar)).ToList();
        var mod = SeciliReceteModu?.Deger ?? ReceteStokModu.YalnizMalzemeler;
        ReceteDetayi? sonuc = null;
        // Both a true run result and a returned detail are required before reloading.
        if (!await CalistirAsync(async () => sonuc = await ReceteKaydetAsync(urunId, mod, kalemler, personel)) || sonuc is null)
        {
            return;
        }

        await ReceteYukleAsync(urunId); // SeciliUrun listede değişmediği için kendiliğinden okunmaz
        Bildir(kalemler.Count == 0 ? "Reçete kaldırıldı." : $"Reçete kaydedildi: {kalemler.Count} malzeme, maliyet {Bicim.Para(sonuc.Maliyet)}.",
            MesajTuru.Basari);
    }

    /// <summary>Formda resim var mı.</summary>
    public bool FormResimVar => FormResim is { Length: > 0 };

    /// <summary>Resim seçili ama ürün henüz kaydedilmemiş: bekliyor durumu.</summary>
    public bool ResimBekliyor => DuzenlenenUrunId is null && FormResimVar;

    /// <summary>Görsel seçici bağlı mı.</summary>
    public bool ResimSecilebilir => Baglam.GorselSecici is not null;

    /// <summary>Ürün kaydedilince bekleyen resmi görsel deposuna yazar.</summary>
    private async Task<bool> BekleyenResmiYazAsync(Guid urunId, byte[]? bekleyen)
    {
        // Nothing pending counts as success, so saving a product without an image is not blocked.
        if (bekleyen is not { Length: > 0 })
        {
            return true;
        }

        if (await ResimKaydetAsync(urunId, bekleyen))
        {
            return true;
        }

        // The form is cleared only if it still shows this product or an unsaved one, so another
        // product's image is left alone.
        if (DuzenlenenUrunId is null || DuzenlenenUrunId == urunId)
        {
            FormResim = null; // bekletilen resim yarım kaldı: kaydedilmiş gibi sahte göstermeyelim
        }

        return false;
    }

    private bool ResmiBeklet(byte[] veri)
    {
        // 524288 bytes is the 512 KB limit; empty data and content that IcerikTuruBul does not
        // recognise both get the format message.
        if (veri.Length == 0 || veri.Length > 524288 || FavoriServisi.IcerikTuruBul(veri) is null)
        {
            Bildir(veri.Length > 524288
                ? "Resim en çok 512 KB olabilir."
                : "Yalnızca PNG ya da JPEG resim kullanılabilir.", MesajTuru.Hata);
            return false;
        }

        FormResim = veri; // ürün daha kaydedilmedi: ürünü kaydedince yazılacak
        Bildir("Resim seçildi; ürünü kaydedince yazılacak.", MesajTuru.Bilgi);
        return true;
    }

    /// <summary>Önizleme için ürünün resmini yükler.</summary>
    public async Task ResimYukleAsync(Guid urunId)
    {
        try
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var veri = await new FavoriServisi(db).GorselGetirAsync(urunId);
            // Checked after the await: if the user switched products meanwhile, the result is
            // dropped.
            if (DuzenlenenUrunId == urunId)
            {
                FormResim = veri;
            }
        }
        catch (Exception ex)
        {
            Bildir("Ürün resmi okunamadı: " + ex.Message, MesajTuru.Uyari);
        }
    }

    /// <summary>Resim seçici açar: yeni ürünse bekletir, mevcut üründe hemen yazar.</summary>
    [RelayCommand]
    public async Task<bool> ResimSecAsync()
    {
        // Without a picker, the command fails quietly with no message.
        if (Baglam.GorselSecici is null)
        {
            return false;
        }

        byte[]? veri;
        try
        {
            veri = await Baglam.GorselSecici.ResimSecAsync();
        }
        catch (Exception ex)
        {
            Bildir("Resim okunamadı: " + ex.Message, MesajTuru.Hata);
            return false;
        }

        if (veri is null)
        {
            return false; // iptal
        }

        // A saved product is written immediately; an unsaved one holds the image until the product
        // is saved.
        return DuzenlenenUrunId is { } urunId
            ? await ResimKaydetAsync(urunId, veri)
            : ResmiBeklet(veri);
    }

    /// <summary>Dışarıdan verilen resmi kaydeder; ürün henüz kaydedilmediyse bekletir.</summary>
    public async Task<bool> ResimVerisiyleKaydetAsync(byte[] veri) =>
        DuzenlenenUrunId is { } urunId ? await ResimKaydetAsync(urunId, veri) : ResmiBeklet(veri);

    [RelayCommand]
    public async Task<bool> ResimKaldirAsync()
    {
        if (!FormResimVar)
        {
            return false; // zaten resim yok
        }

        // For an unsaved product, only the held bytes are dropped and no confirmation is asked.
        if (DuzenlenenUrunId is not { } urunId)
        {
            FormResim = null; // ürün daha kaydedilmedi: bekleyen resmi düşür
            Bildir("Seçilen resim çıkarıldı.", MesajTuru.Bilgi);
            return true;
        }

        if (!await Baglam.Diyalog.OnaylaAsync("Ürün Resmi", "Ürünün resmi kaldırılsın mı? (Favori döşemesinde baş harfler gösterilir.)"))
        {
            return false;
        }

        // Passing null makes ResimKaydetAsync delete the stored image.
        return await ResimKaydetAsync(urunId, null);
    }

    /// <summary>Görsel depoya yazar ya da siler.</summary>
    private async Task<bool> ResimKaydetAsync(Guid urunId, byte[]? veri)
    {
        GorselAyarlaSonucu? sonuc = null;
        // When removing, veri is null at run time; the null-forgiving operator only silences the
        // compiler.
        if (!await CalistirAsync(async () => sonuc = await GorselAyarlaAsync(urunId, veri!)) || sonuc is null)
        {
            return false;
        }

        // The form is updated only if the same product is still being edited.
        if (DuzenlenenUrunId == urunId)
        {
            FormResim = veri;
        }

        Bildir(veri is null ? "Ürün resmi kaldırıldı." : "Ürün resmi kaydedildi. Hızlı satış ekranındaki favori döşemesinde de görünür.",
            MesajTuru.Basari);
        return true;
    }
}
