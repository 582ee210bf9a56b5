/*
 * Loads, checks and saves a product card's extra fields (brand, SKU, shipping data, preparation
 * section, course) and its option rows, and keeps the product list's category filter, sort order
 * and summary text up to date. The load methods fill form properties from short-lived database
 * contexts and turn failures into warnings. Each check step must run before its write step:
 * KartOnDogrula parses the form text into _kartEk, which KartYazAsync persists, and
 * OzellikleriOnDogrula validates the rows that OzellikleriYazAsync then saves and reloads. The
 * duplicate check and category creation ask the user through dialogs.
 */
using VelnoZo.BulutIstemci;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Ozellikler;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.KatalogVeCari;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Ürün Yönetimi bölümü — ürün kartı & stok / özellikler.</summary>
public sealed partial class UrunYonetimiViewModel : YonetimBolumu
{
    // Kart ek alanları & kaydet
    private async Task KartYukleAsync(Guid? urunId)
    {
        try
        {
            // Each load opens its own context from the factory, and the context is disposed when
            // the try block ends.
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var s = new UrunKartiServisi(db);
            var markalar = await s.MarkalariListeleAsync();
            // The collection is cleared before it is refilled, so repeated loads do not duplicate
            // brand options.
            MarkaSecenekleri.Clear();
            foreach (var m in markalar)
                MarkaSecenekleri.Add(new KatalogSecenegi(m.Id, m.Ad, 0, false));
            // The max over the nullable HizliTusSirasi is null when no product has a value, so it
            // falls back to 0.
            _enBuyukHizliTus = await db.Urunler.MaxAsync(u => u.HizliTusSirasi) ?? 0;

            // For a new product (null id), an all-null, false and zero record is used, so every
            // field below is cleared.
            var ek = urunId is { } id ? await s.GetirAsync(id) : new UrunEkBilgileri(null, null, null, false, false, null, null, 0, 0, 0);
            // This is null when the stored brand id is null or not among the listed brands, which
            // leaves the brand unselected.
            FormMarka = MarkaSecenekleri.FirstOrDefault(m => m.Id == ek.MarkaId);
            FormSku = ek.Sku ?? string.Empty;
            FormGrupKodu = ek.GrupKodu ?? string.Empty;
            FormSatisaKapali = ek.SatisaKapali;
            FormVergiHaric = ek.VergiHaricFiyat;
            FormKargoSirketi = ek.KargoSirketi ?? string.Empty;
            FormPaketBirimi = ek.PaketBirimi ?? string.Empty;
            // A stored 0 is shown as empty text, and KartOnDogrula reads empty text back as 0, so
            // the two round-trip to the same value.
            FormDesiMetni = ek.Desi == 0 ? string.Empty : Bicim.Miktar(ek.Desi, true);
            FormAgirlikMetni = ek.AgirlikGram == 0 ? string.Empty : ek.AgirlikGram.ToString(Bicim.Tr);
            FormPaketMiktariMetni = ek.PaketMiktari == 0 ? string.Empty : Bicim.Miktar(ek.PaketMiktari, true);
            // Hazırlanma bölümü: boş seçenek + ayardaki ortak liste.
            HazirlanmaBolumuSecenekleri.Clear();
            // The empty first entry lets the user choose no preparation section.
            HazirlanmaBolumuSecenekleri.Add(string.Empty);
            foreach (var bolum in SiparisBolumleri.Listele(Baglam.Ayarlar.Guncel.Metin("Siparis.Bolumler")))
                HazirlanmaBolumuSecenekleri.Add(bolum);
            FormHazirlanmaBolumu = urunId is { } huId ? (await s.HazirlanmaBolumuGetirAsync(huId) ?? string.Empty) : string.Empty;
            // A saved value that is missing from the settings list is appended, so the selector
            // can still show it.
            if (FormHazirlanmaBolumu.Length > 0 && !HazirlanmaBolumuSecenekleri.Contains(FormHazirlanmaBolumu))
                HazirlanmaBolumuSecenekleri.Add(FormHazirlanmaBolumu); // eski/elle girilmiş değer listede görünsün
            // Kurs: boş seçenek + ayardaki kurs listesi.
            KursSecenekleri.Clear();
            KursSecenekleri.Add(string.Empty);
            foreach (var kursAd in SiparisBolumleri.Listele(Baglam.Ayarlar.Guncel.Metin("Mars.Kurslar")))
                KursSecenekleri.Add(kursAd);
            // Course options follow the same pattern as preparation sections: an empty entry, the
            // settings list, then the saved value appended if it is not already present.
            FormKurs = urunId is { } kuId ? (await s.KursGetirAsync(kuId) ?? string.Empty) : string.Empty;
            if (FormKurs.Length > 0 && !KursSecenekleri.Contains(FormKurs))
                KursSecenekleri.Add(FormKurs);
            KarBilgisiniYenile();
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // The filter lets cancellation propagate. Any other failure leaves the form partly
            // filled and becomes a warning.
            Bildir("Ürün kartı ek bilgileri okunamadı: " + ex.Message, MesajTuru.Uyari);
        }
    }

    /// <summary>
    /// On success this stores the parsed values in _kartEk for KartYazAsync and returns true. On
    /// failure it shows a warning and leaves _kartEk unchanged.
    /// </summary>
    private bool KartOnDogrula()
    {
        // Empty text means 0. Text that MiktarCoz cannot parse gives null, which becomes -1, so
        // for example "abc" fails the check below.
        static long Miktar(string m) => string.IsNullOrWhiteSpace(m) ? 0 : Bicim.MiktarCoz(m, true) ?? -1;
        var desi = Miktar(FormDesiMetni);
        var paket = Miktar(FormPaketMiktariMetni);
        var agirlik = 0L;
        // Weight must be whole grams. Text such as "12,5" fails long.TryParse and becomes -1.
        if (!string.IsNullOrWhiteSpace(FormAgirlikMetni)) agirlik = long.TryParse(FormAgirlikMetni.Trim(), out var g) ? g : -1;
        // Any negative value fails here, whether it is the -1 parse marker or a real negative
        // amount.
        if (desi < 0 || paket < 0 || agirlik < 0)
        {
            Bildir("Desi, ağırlık (gram) ve paket miktarı sayı olmalıdır.", MesajTuru.Uyari);
            return false;
        }
        _kartEk = new UrunEkBilgileri(FormMarka?.Id, NullIfBos(FormSku), NullIfBos(FormGrupKodu),
            FormSatisaKapali, FormVergiHaric, NullIfBos(FormKargoSirketi), NullIfBos(FormPaketBirimi),
            desi, agirlik, paket);
        return true;
    }

    /// <summary>Mükerrer ürün denetimi: engeller kaydı durdurur; uyarılar onaylanırsa devam edilir.
    /// True = kaydetmeye devam (engel yok, uyarı onaylandı).</summary>
    private async Task<bool> MukerrerKontrolAsync()
    {
        // Both lists start empty and are replaced only if the check inside CalistirAsync
        // completes. Otherwise both counts stay 0 below.
        IReadOnlyList<string> engeller = [], uyarilar = [];
        await CalistirAsync(async () => (engeller, uyarilar) = await MukerrerKontrolEtAsync());
        if (engeller.Count > 0)
        {
            Bildir("Mükerrer kayıt: " + string.Join(" ", engeller), MesajTuru.Hata);
            return false;
        }
        // With no warnings the method returns true without a dialog. Otherwise the user's answer
        // decides whether saving goes on.
        return uyarilar.Count == 0 || await Baglam.Diyalog.OnaylaAsync("Mükerrer kayıt", string.Join("\n", uyarilar) + "\n\nYine de kaydedilsin mi?");
    }

    private async Task<bool> KartYazAsync(Guid urunId)
    {
        // A null _kartEk means no validated card values are stored, so nothing is written and the
        // step counts as success.
        if (_kartEk == null) return true;
        // The staff id is read once, before the callback runs.
        var personel = Baglam.PersonelId;
        return await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var kart = new UrunKartiServisi(db);
            await kart.KaydetAsync(urunId, _kartEk, personel);
            // The section and course lists are read again from the current settings at save time
            // and passed to the service with the chosen value.
            var bolumler = SiparisBolumleri.Listele(Baglam.Ayarlar.Guncel.Metin("Siparis.Bolumler"));
            await kart.HazirlanmaBolumuKaydetAsync(urunId, FormHazirlanmaBolumu, personel, bolumler);
            var kurslar = SiparisBolumleri.Listele(Baglam.Ayarlar.Guncel.Metin("Mars.Kurslar"));
            await kart.KursKaydetAsync(urunId, FormKurs, personel, kurslar);
        });
    }

    /// <summary>Yeni kategori oluşturur ve kart formunda seçer
    /// (adıyla zaten varsa onu seçer). True = kategori hazır.</summary>
    [RelayCommand]
    public async Task<bool> YeniKategoriAsync()
    {
        // A cancelled or blank prompt becomes an empty name and ends with false.
        var ad = (await Baglam.Diyalog.MetinIsteAsync("Yeni Kategori", "Kategori adı (ör. Kahvaltılık)") ?? string.Empty).Trim();
        if (ad.Length == 0) return false;
        // The match ignores case under the current culture, so "kahvaltılık" selects an existing
        // "Kahvaltılık".
        var mevcut = KategoriSecenekleri.FirstOrDefault(k => k.Ad.Equals(ad, StringComparison.CurrentCultureIgnoreCase));
        if (mevcut != null)
        {
            FormKategori = mevcut;
            Bildir($"'{mevcut.Ad}' kategorisi zaten var; seçildi.", MesajTuru.Bilgi);
            return true;
        }
        // The request id is created once, before the call, and sent along with the name.
        var istekId = UuidV7.Yeni();
        KategoriKarti? kart = null;
        // The method returns false when the call fails or returns no card. In that case the form
        // and option lists stay unchanged.
        if (!await CalistirAsync(async () => kart = await YeniKategoriyiKaydetAsync(istekId, ad)) || kart == null)
            return false;
        KatalogSecenegi secenek = new(kart.KategoriId, kart.Ad, 0, false);
        KategoriSecenekleri.Add(secenek);
        FormKategori = secenek;
        // The filter list is rebuilt so the new category appears in it.
        KategoriFiltreleriniDoldur();
        Bildir($"'{kart.Ad}' kategorisi oluşturuldu ve seçildi.", MesajTuru.Basari);
        return true;
    }

    /// <summary>KDV sorgu asistanı — aç/kapa KdvSorgu modülüne bağlıdır.</summary>
    public bool KdvAsistaniAcik => Baglam.Moduller?.AcikMi("KdvSorgu") ?? true;

    /// <summary>KDV sorgu asistanı; ilk erişimde oluşturulur.</summary>
    public KdvAsistaniViewModel KdvAsistani => _kdvAsistani ??= new KdvAsistaniViewModel(
        Baglam.KdvAsistani,
        Baglam.Zaman,
        () => new KdvUrunBilgisi(FormAd, FormKategori?.Ad, string.IsNullOrWhiteSpace(FormBarkodMetni) ? Barkodlar.FirstOrDefault()?.Barkod : FormBarkodMetni),
        KdvOnerisiniUygulaAsync,
        Baglam.Sistem != null ? Baglam.Sistem.DisAdresAc : null,
        "KDV'yi yapay zekâya sor", "Uygula");

    /// <summary>
    /// The suggested percentage is matched against the defined KDV options. Only the form selection
    /// changes, and nothing is saved here.
    /// </summary>
    private Task<(bool Uygulandi, string Mesaj)> KdvOnerisiniUygulaAsync(KdvOnerisiDto o)
    {
        var secenek = KdvAsistaniViewModel.SecenekBul(KdvSecenekleri, o.OranYuzde);
        // If no defined option has that rate, the user sees a warning and the assistant gets
        // (false, message).
        if (secenek is null)
        {
            var mesaj = KdvAsistaniViewModel.TanimsizOranMesaji(o.OranYuzde);
            Bildir(mesaj, MesajTuru.Uyari);
            return Task.FromResult((false, mesaj));
        }
        FormKdv = secenek;
        var mesajMetni = "KDV " + secenek.Ad + " olarak seçildi; kalıcı olması için Kaydet'e basın.";
        Bildir(mesajMetni, MesajTuru.Bilgi);
        return Task.FromResult((true, mesajMetni));
    }

    /// <summary>Liste sıralama seçenekleri.</summary>
    public IReadOnlyList<SecimOgesi<UrunSiralamasi>> Siralamalar => SiralamaSecenekleri;

    /// <summary>True: sıralama "Kategori + ad" → liste kategori başlıklarıyla gruplanır.</summary>
    public bool KategoriyeGoreGruplu => SeciliSiralama?.Deger is UrunSiralamasi.KategoriVeAd or null;

    /// <summary>
    /// The filter list is built from the categories of loaded products plus the category options.
    /// Names are deduplicated ignoring case and sorted with the Turkish sorter, and the
    /// uncategorized entry is added at the end only if some product has no category.
    /// </summary>
    private void KategoriFiltreleriniDoldur()
    {
        var secili = SeciliKategoriFiltresi;
        var kullanilan = _tumUrunler.Select(u => u.KategoriAdi).Where(k => !string.IsNullOrWhiteSpace(k))!
            .Concat(KategoriSecenekleri.Select(k => k.Ad))
            .Distinct(StringComparer.CurrentCultureIgnoreCase)
            .OrderBy(k => k, Sunum.Ortak.TurkceArama.Siralayici)
            .ToList();
        if (_tumUrunler.Any(u => string.IsNullOrWhiteSpace(u.KategoriAdi)))
            kullanilan.Add(KategorisizAdi);
        // The flag stays true while the collection is cleared and refilled, and the finally block
        // resets it even if refilling throws.
        _kategoriFiltreleriDolduruluyor = true;
        try
        {
            KategoriFiltreleri.Clear();
            KategoriFiltreleri.Add(TumKategorilerAdi);
            foreach (var ad in kullanilan) KategoriFiltreleri.Add(ad);
            // The earlier selection is kept if it still exists. Otherwise the filter falls back to
            // all categories.
            SeciliKategoriFiltresi = KategoriFiltreleri.Contains(secili!) ? secili : TumKategorilerAdi;
        }
        finally { _kategoriFiltreleriDolduruluyor = false; }
    }

    /// <summary>
    /// A null, empty or all-categories selection matches every product. The uncategorized entry
    /// matches products whose category is blank.
    /// </summary>
    private bool KategoriFiltresineUyar(UrunOzeti u)
    {
        var secili = SeciliKategoriFiltresi;
        if (string.IsNullOrEmpty(secili) || secili == TumKategorilerAdi) return true;
        if (secili == KategorisizAdi) return string.IsNullOrWhiteSpace(u.KategoriAdi);
        return string.Equals(u.KategoriAdi, secili, StringComparison.CurrentCultureIgnoreCase);
    }

    /// <summary>
    /// A null sort choice falls back to KategoriVeAd. In that default arm, uncategorized products
    /// come last, because false sorts before true.
    /// </summary>
    private IEnumerable<UrunOzeti> Sirala(IEnumerable<UrunOzeti> q) => (SeciliSiralama?.Deger ?? UrunSiralamasi.KategoriVeAd) switch
    {
        UrunSiralamasi.Ad => q.OrderBy(u => u.Ad, Sunum.Ortak.TurkceArama.Siralayici),
        UrunSiralamasi.FiyatArtan => q.OrderBy(u => u.SatisFiyati).ThenBy(u => u.Ad, Sunum.Ortak.TurkceArama.Siralayici),
        UrunSiralamasi.FiyatAzalan => q.OrderByDescending(u => u.SatisFiyati).ThenBy(u => u.Ad, Sunum.Ortak.TurkceArama.Siralayici),
        UrunSiralamasi.StokAzdanCoga => q.OrderBy(u => u.MevcutStok).ThenBy(u => u.Ad, Sunum.Ortak.TurkceArama.Siralayici),
        UrunSiralamasi.StokCoktanAza => q.OrderByDescending(u => u.MevcutStok).ThenBy(u => u.Ad, Sunum.Ortak.TurkceArama.Siralayici),
        _ => q.OrderBy(u => string.IsNullOrWhiteSpace(u.KategoriAdi)).ThenBy(u => u.KategoriAdi ?? string.Empty, Sunum.Ortak.TurkceArama.Siralayici).ThenBy(u => u.Ad, Sunum.Ortak.TurkceArama.Siralayici),
    };

    /// <summary>Stok satırı için uyarı metni üretir; stok kritik seviyenin üstündeyse null döner.</summary>
    public static string? StokAciklamasiOlustur(long mevcut, long kritik, bool ondalikli, string birim)
    {
        // The limit is inclusive: with mevcut 5 and kritik 5 a message is returned, while mevcut 6
        // returns null.
        if (mevcut > kritik) return null;
        var b = string.IsNullOrWhiteSpace(birim) ? string.Empty : " " + birim;
        // Negative stock, zero stock and positive stock at or below the critical level each get
        // their own message.
        return mevcut < 0
            ? $"Stok eksiye düştü ({Bicim.Miktar(mevcut, ondalikli)}{b}). Stok & Mal Kabul'den stok girin."
            : mevcut == 0
                ? "Stok girilmedi (mevcut stok 0). Satış yapılabilir ama stok eksiye düşer; Stok & Mal Kabul'den stok girin."
                : $"Kritik stok seviyesinde: mevcut {Bicim.Miktar(mevcut, ondalikli)}{b}, kritik {Bicim.Miktar(kritik, ondalikli)}{b}. Sipariş verin.";
    }
    private void ListeOzetiniGuncelle()
    {
        var kritik = Urunler.Count(u => u.KritikMi);
        // This counts only critical rows whose stock is zero or below, so eksik never exceeds
        // kritik.
        var eksik = Urunler.Count(u => u.KritikMi && u.Ozet.MevcutStok <= 0);
        KritikAciklamasi = kritik == 0 ? string.Empty
            : $"Kırmızı satırlar: {kritik} ürünün stoğu kritik seviyede ya da yok"
              + (eksik > 0 ? $" ({eksik} ürüne stok girilmemiş)" : string.Empty)
              + ". Stok & Mal Kabul → Stok Güncelle'den stok girin; ayrıntı için satırın üzerine gelin.";
        var kategoriSayisi = Urunler.Select(u => u.KategoriGrubu).Distinct().Count();
        // When the filter hides some products, the summary shows "shown / total".
        ListeOzeti = Urunler.Count == _tumUrunler.Count
            ? $"{Urunler.Count} ürün · {kategoriSayisi} kategori"
            : $"{Urunler.Count} / {_tumUrunler.Count} ürün gösteriliyor · {kategoriSayisi} kategori";
    }

    /// <summary>Ondalıklı (gramajlı) işaretine göre belirleyici alanları kilitler.</summary>
    public bool OzellikKullanilabilir => !Ondalikli && !FormTeraziliMi;

    /// <summary>
    /// The templates are set before Yukle, and a new product loads null.
    /// </summary>
    private async Task OzellikYukleAsync(Guid? urunId)
    {
        try
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new OzellikServisi(db);
            Ozellik.SablonlariAyarla(await servis.SablonlariListeleAsync());
            Ozellik.Yukle(urunId == null ? null : await servis.UrunGetirAsync(urunId.Value));
        }
        catch (Exception ex)
        {
            // Unlike KartYukleAsync, this catch also turns cancellation into a warning.
            Bildir("Ürün özellikleri okunamadı: " + ex.Message, MesajTuru.Uyari);
        }
    }

    private bool OzellikleriOnDogrula()
    {
        // If the options were not changed, they pass validation without any checks.
        if (!Ozellik.Degisti) return true;
        // Options are blocked for products sold by decimal quantity or by scale.
        if (Ozellik.AktifMi && !OzellikKullanilabilir)
        {
            Bildir("Özellik / ekstra seçimi yalnızca adet ile satılan ürünlerde kullanılabilir.", MesajTuru.Uyari);
            return false;
        }
        var satirlar = Ozellik.Oku();
        // A null result from Oku or OkuGruplar means parsing failed, and the reason is in
        // Ozellik.Hata.
        if (satirlar == null) { Bildir(Ozellik.Hata, MesajTuru.Uyari); return false; }
        if (Ozellik.OkuGruplar() == null) { Bildir(Ozellik.Hata, MesajTuru.Uyari); return false; }
        if (satirlar.Any(s => string.IsNullOrWhiteSpace(s.Ad)))
        {
            Bildir("Adı boş özellik satırı var; doldurun ya da silin.", MesajTuru.Uyari);
            return false;
        }
        // A required choice needs at least one active row.
        if (Ozellik.ZorunluMu && !satirlar.Any(s => s.Aktif))
        {
            Bildir("Zorunlu seçim için en az bir aktif özellik tanımlayın.", MesajTuru.Uyari);
            return false;
        }
        return true;
    }

    private async Task<bool> OzellikleriYazAsync(Guid urunId)
    {
        if (!Ozellik.Degisti) return true;
        // The rows are read again here because this runs as a separate step after validation.
        var liste = Ozellik.Oku();
        if (liste == null) { Bildir(Ozellik.Hata, MesajTuru.Uyari); return false; }
        UrunOzellikleri? sonuc = null;
        var personel = Baglam.PersonelId;
        if (!await CalistirAsync(async () => sonuc = await OzellikleriKaydetAsync(urunId, liste, personel)) || sonuc == null) return false;
        // The editor is reloaded from the saved result returned by the service.
        Ozellik.Yukle(sonuc);
        return true;
    }
}
