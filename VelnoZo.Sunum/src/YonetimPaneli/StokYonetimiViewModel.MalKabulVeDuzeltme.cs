/*
 * Holds the goods-receipt, stock-adjustment, movement, critical-stock and FireZarar report logic
 * of the stock admin view model. Each database step opens its own PosDbContext inside
 * CalistirAsync, writes its result into a captured local, and the caller stops when CalistirAsync
 * returns false or the local stays null. Ticked receipt candidates live in _kabulIsaretliler keyed
 * by UrunId, so ticks survive re-filtering while KabulAdaylari is rebuilt. Receipt and adjustment
 * requests carry _malKabulIstekId or _duzeltmeIstekId, and a new id is made only after a
 * successful save, so a failed attempt is retried with the same id.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.Cariler;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Servisler.Stok;
using VelnoZo.Sunum.Ortak;
using DateTime = System.DateTime;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Stok bölümü: mal kabul, kritik stok ve düzeltme.
/// Sayımda kalem ekleme gibi, malda da arayıp tablodan sil / ekle.
/// </summary>
public sealed partial class StokYonetimiViewModel : YonetimBolumu
{
    /// <summary>Fire Sebepleri ayarından kaynaklanan açılan liste.</summary>
    public ObservableCollection<string> FireSebepleri => _fireSebepleri ??= new ObservableCollection<string>(
        SebepListeleri.Ayristir(Baglam.Ayarlar?.Guncel.Metin("Stok.FireSebepleri")
                                ?? AyarKatalogu.Bul("Stok.FireSebepleri").Varsayilan));

    /// <summary>Son üretilen fire zararı raporu; FireZararPdfAsync aynı dönemin PDF'ini üretir.</summary>
    public FireZararRaporuSonucu? SonFireRaporu { get; private set; }

    // A changed range makes the last report belong to other dates, so the PDF builds it again.
    partial void OnFireRaporBaslangicChanged(DateTime value) => SonFireRaporu = null;
    partial void OnFireRaporBitisChanged(DateTime value) => SonFireRaporu = null;

    [RelayCommand]
    public async Task FireZararRaporuAsync()
    {
        // A reversed range warns and stops before any query; equal dates are allowed and cover one
        // whole day.
        if (FireRaporBitis < FireRaporBaslangic)
        {
            Bildir("Bitiş tarihi başlangıçtan önce olamaz.", MesajTuru.Uyari);
            return;
        }
        // SpecifyKind(Unspecified) lets ConvertTimeToUtc read the picked date as midnight in
        // Baglam.Zaman.LocalTimeZone; a Local or Utc kind that disagrees with the given zone would
        // make ConvertTimeToUtc throw.
        DateTime bas = TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(FireRaporBaslangic.Date, DateTimeKind.Unspecified), Baglam.Zaman.LocalTimeZone);
        // The upper bound is midnight of the day after FireRaporBitis, so picking days 1 to 3
        // gives a bound of day 4 at 00:00 local time, converted to UTC.
        DateTime bit = TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(FireRaporBitis.Date.AddDays(1), DateTimeKind.Unspecified), Baglam.Zaman.LocalTimeZone); // bitiş günü dahil
        FireZararRaporuSonucu? sonuc = null;

        // When CalistirAsync reports failure or the service returns null, SonFireRaporu keeps
        // whatever it held before.
        if (!await CalistirAsync(async () =>
        {
            await using PosDbContext db = await Baglam.Fabrika.CreateDbContextAsync();
            sonuc = await new FireZararRaporuServisi(db).RaporAsync(bas, bit);
        }) || sonuc is null) return;

        // Stored so FireZararPdfAsync can reuse it without another query until one of the range
        // dates changes.
        SonFireRaporu = sonuc;
        // Stored times are marked as UTC and shifted to the local zone, so the report lines show
        // local times.
        IReadOnlyList<string> satirlar = FireZararRaporuServisi.Metin(sonuc,
            u => TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(u, DateTimeKind.Utc), Baglam.Zaman.LocalTimeZone));
        Bildir($"Fire zararı: {Bicim.Para(sonuc.ToplamZarar)} ({sonuc.Satirlar.Count} kayıt).", MesajTuru.Bilgi);
        await Baglam.Diyalog.RaporGosterAsync("Fire Zarar Raporu", satirlar);
    }

    [RelayCommand]
    public async Task FireZararPdfAsync()
    {
        // Without a file service the command does nothing, not even generating the report.
        if (Baglam.Dosya is null) return;
        // The PDF reflects the last generated report; a changed date range clears it, so the
        // report is generated again for the dates in the file name.
        if (SonFireRaporu is null) await FireZararRaporuAsync(); // henüz bakılmadıysa üretilir
        // Still null when generation warned about a reversed range or failed, so no file dialog
        // opens.
        if (SonFireRaporu is null) return;
        IReadOnlyList<string> satirlar = FireZararRaporuServisi.Metin(SonFireRaporu,
            u => TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(u, DateTimeKind.Utc), Baglam.Zaman.LocalTimeZone));
        // The file name uses the currently selected dates, which match SonFireRaporu because any
        // date change clears it; a null path produces no message.
        string? yol = await Baglam.Dosya.KaydetAsync(
            $"Fire-Zarar-{FireRaporBaslangic:yyyyMMdd}-{FireRaporBitis:yyyyMMdd}.pdf",
            "PDF dosyası (*.pdf)|*.pdf", MetinRaporPdfUretici.Olustur("Fire Zarar Raporu", satirlar));
        if (yol is not null) Bildir($"Fire Zarar Raporu kaydedildi: {yol}", MesajTuru.Basari);
    }

    // ---- Stok durumu / kritik / güncelle ----
    public ObservableCollection<StokGuncelleSatiri> StokListesi { get; } = new();
    public ObservableCollection<string> StokKategorileri { get; } = new();
    public ObservableCollection<StokHareketGorunumu> SonGuncellemeler { get; } = new();

    /// <summary>
    /// Rebuilds UrunAdaylari and KabulAdaylari from _tumUrunler with at most 100 matches. Handlers
    /// are detached from the old candidates before clearing so discarded objects stop writing to
    /// _kabulIsaretliler. Each new candidate takes its tick from that set, so a product ticked
    /// under an earlier search stays ticked when it reappears.
    /// </summary>
    public void AdaylariFiltrele()
    {
        string metin = (UrunAramaMetni ?? string.Empty).Trim();
        UrunAdaylari.Clear();
        foreach (MalKabulAdayi eski in KabulAdaylari)
            eski.PropertyChanged -= KabulAdayiDegisti;
        KabulAdaylari.Clear();
        foreach (UrunOzeti urun in _tumUrunler.Where(u => StokAramasiEslesir(u, metin)).Take(100))
        {
            UrunAdaylari.Add(urun);
            var aday = new MalKabulAdayi(urun) { Isaretli = _kabulIsaretliler.Contains(urun.UrunId) };
            aday.PropertyChanged += KabulAdayiDegisti;
            KabulAdaylari.Add(aday);
        }
        // The current selection is kept if it is still listed; otherwise the first match is
        // chosen, or null when nothing matches.
        if (SeciliAday is null || !UrunAdaylari.Contains(SeciliAday)) SeciliAday = UrunAdaylari.FirstOrDefault();
        KabulIsaretleriniSay();
    }

    private void KabulAdayiDegisti(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only changes to Isaretli matter; other property changes on a candidate leave the set
        // untouched.
        if (e.PropertyName != nameof(MalKabulAdayi.Isaretli) || sender is not MalKabulAdayi aday) return;
        if (aday.Isaretli) _kabulIsaretliler.Add(aday.UrunId);
        else _kabulIsaretliler.Remove(aday.UrunId);
        KabulIsaretleriniSay();
    }

    private void KabulIsaretleriniSay()
    {
        // Drops ids of products no longer in _tumUrunler, so the count and KabulIsaretliUrunler
        // only cover loaded products.
        _kabulIsaretliler.IntersectWith(_tumUrunler.Select(u => u.UrunId));
        int sayi = _kabulIsaretliler.Count;
        KabulIsaretliMetni = sayi == 0 ? "İşaretli ürün yok" : $"{sayi} ürün işaretli";
        // The panel receives the same count as the message text.
        KabulPaneli.IsaretliSayisi = sayi;
    }

    /// <summary>
    /// Returns products in _tumUrunler order, not the order in which they were ticked.
    /// </summary>
    private List<UrunOzeti> KabulIsaretliUrunler()
        => _tumUrunler.Where(u => _kabulIsaretliler.Contains(u.UrunId)).ToList();

    [RelayCommand]
    public void KabulTumunuIsaretle()
    {
        // Each setter raises KabulAdayiDegisti, which adds the id; only candidates in the current
        // filtered list get ticked.
        foreach (MalKabulAdayi aday in KabulAdaylari) aday.Isaretli = true;
    }

    [RelayCommand]
    public void KabulIsaretleriTemizle()
    {
        foreach (MalKabulAdayi aday in KabulAdaylari) aday.Isaretli = false;
        // Unticking the visible candidates removes only their ids; Clear also drops ticked
        // products hidden by the current search.
        _kabulIsaretliler.Clear();
        KabulIsaretleriniSay();
    }

    [RelayCommand]
    public void SatirEkle()
    {
        // Ticked products take precedence over the selected candidate; any tick switches to bulk
        // mode with one shared quantity.
        List<UrunOzeti> hedefler = KabulIsaretliUrunler();
        bool toplu = hedefler.Count > 0;
        if (!toplu)
        {
            if (SeciliAday is null) { Bildir("Listeden bir ürün seçin ya da ürünleri işaretleyin.", MesajTuru.Uyari); return; }
            hedefler = [SeciliAday];
        }

        // Doğrula: hepsi tam sonuna kadar geçerli olmadan hiçbiri eklenmez.
        var yeni = new List<MalKabulSatiriGorunumu>();
        foreach (UrunOzeti u in hedefler)
        {
            // Parsed per product because OndalikliMi differs, so "12,5" passes for a fractional
            // product but aborts the whole batch when a whole-unit product is ticked.
            long? miktar = Bicim.MiktarCoz(KabulMiktarMetni, u.OndalikliMi);
            if (miktar is null) { Bildir(u.OndalikliMi ? $"Miktar geçersiz ({u.Ad}: ör. 12,5)." : $"Miktar geçersiz ({u.Ad} adetle tutulur: tam sayı girin).", MesajTuru.Uyari); return; }
            // Toplu eklemede miktar ortak, fiyat ürüne göredir (fiyat boşsa kendi listesi).
            long? fiyat = !string.IsNullOrWhiteSpace(KabulFiyatMetni) ? Bicim.TutarCoz(KabulFiyatMetni)
                : toplu && u.AlisFiyati > 0 ? KdvHaricAlis(u)
                : toplu ? 0 : Bicim.TutarCoz(KabulFiyatMetni);
            // Typed price text always wins. In bulk mode a blank price falls back to KdvHaricAlis
            // when AlisFiyati is positive, otherwise 0. In single mode a blank price is still
            // passed to TutarCoz, and a null result stops here.
            if (fiyat is null) { Bildir("Alış fiyatı geçersiz (KDV hariç birim fiyat, ör. 20,00).", MesajTuru.Uyari); return; }
            yeni.Add(new MalKabulSatiriGorunumu(u.UrunId, u.Ad, u.BirimKisaAd, u.OndalikliMi, miktar.Value, fiyat.Value));
        }
        // Rows are appended only after every target has passed validation, so a warning never
        // leaves a half-added batch.
        foreach (MalKabulSatiriGorunumu satir in yeni) MalKabulSatirlari.Add(satir);

        KabulMiktarMetni = string.Empty;
        KabulFiyatMetni = string.Empty;
        // After a bulk add every tick is cleared; a single add leaves ticks and the selection as
        // they were.
        if (toplu) KabulIsaretleriTemizle();
        ToplamiGuncelle();
        Bildir(yeni.Count == 1 ? $"{yeni[0].UrunAdi} eklendi." : $"{yeni.Count} ürün belgeye eklendi (aynı miktarla).", MesajTuru.Bilgi);
    }

    /// <summary>
    /// Removes VAT with 10000 as the whole: AlisFiyati 12000 with KdvOrani 2000 gives 12000 * 10000
    /// / 12000 = 10000. Integer division truncates any remainder.
    /// </summary>
    private static long KdvHaricAlis(UrunOzeti u) => u.AlisFiyati * 10000 / (10000 + u.KdvOrani);

    [RelayCommand]
    public void SatirSil(MalKabulSatiriGorunumu? satir)
    {
        // The command parameter wins; without one, the selected grid row is removed.
        satir ??= SeciliKabulSatiri;
        if (satir is null) return;
        MalKabulSatirlari.Remove(satir);
        ToplamiGuncelle();
    }

    [RelayCommand]
    public async Task MalKabulKaydetAsync()
    {
        // All three checks run before any database work.
        TedarikciOzeti? tedarikci = SeciliTedarikci;
        if (tedarikci is null) { Bildir("Tedarikçi seçin.", MesajTuru.Uyari); return; }
        if (string.IsNullOrWhiteSpace(BelgeNo)) { Bildir("Fatura / irsaliye numarasını girin.", MesajTuru.Uyari); return; }
        if (MalKabulSatirlari.Count == 0) { Bildir("Belgeye en az bir ürün ekleyin.", MesajTuru.Uyari); return; }

        Guid personel = Baglam.PersonelId;
        // The same id is sent again if this save fails, because _malKabulIstekId is replaced only
        // after success.
        Guid istekId = _malKabulIstekId;
        DateTime belgeTarihi = TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(BelgeTarihi.Date, DateTimeKind.Unspecified), TimeZoneInfo.Local); // seçilen yerel gün; kayıt UTC
        // Rows are copied before the async work, so edits to MalKabulSatirlari during saving do
        // not change the request.
        List<MalKabulSatiri> satirlar = MalKabulSatirlari.Select(s => new MalKabulSatiri
        {
            UrunId = s.UrunId, Miktar = s.Miktar, BirimFiyat = s.BirimFiyat
        }).ToList();

        MalKabulSonucu? sonuc = null;
        if (!await CalistirAsync(async () =>
        {
            await using PosDbContext db = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new UrunServisi(db, Baglam.Zaman);
            sonuc = await servis.MalKabulAsync(new MalKabulIstegi
            {
                TedarikciId = tedarikci.TedarikciId, BelgeNo = BelgeNo.Trim(),
                BelgeTarihi = belgeTarihi, PersonelId = personel,
                Satirlar = satirlar, IstekId = istekId
            });
        }) || sonuc is null) return;

        // Captured before BelgeNo is cleared, for the success message.
        string belgeNo = BelgeNo.Trim();
        MalKabulSatirlari.Clear();
        BelgeNo = string.Empty;
        ToplamiGuncelle();
        // A new id only after success, so the next document is not mistaken for a retry of this
        // one.
        _malKabulIstekId = UuidV7.Yeni();
        await YukleAsync(); // yeni stoklar ve güncel borç
        Bildir($"{tedarikci.Ad} · {belgeNo}: {sonuc.SatirSayisi} kalem stoğa girdi, tedarikçiye {Bicim.Para(sonuc.GenelToplam)} borç yazıldı (KDV dahil).", MesajTuru.Basari);
    }

    [RelayCommand]
    public async Task HareketleriGetirAsync()
    {
        (DateTime bas, DateTime bit) = RaporServisi.YerelGunAraligi(HareketBaslangic, HareketBitis);
        // The result of CalistirAsync is ignored; Hareketler is replaced only after the query
        // returns, so a failed query leaves the previous list.
        await CalistirAsync(async () =>
        {
            await using PosDbContext db = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new StokServisi(db, Baglam.Zaman);
            IReadOnlyList<StokHareketSatiri> satirlar = await servis.HareketleriGetirAsync(new StokHareketSorgusu
            {
                UrunId = HareketUrunu?.UrunId, Tur = HareketTuru?.Deger, Baslangic = bas, Bitis = bit
            });

            Hareketler.Clear();
            foreach (StokHareketSatiri satir in satirlar) Hareketler.Add(new StokHareketGorunumu(satir));
            Bildir($"{satirlar.Count} hareket listelendi.", MesajTuru.Bilgi);
        });
    }

    [RelayCommand]
    public async Task KritikStoklariYenileAsync()
    {
        await CalistirAsync(async () =>
        {
            await using PosDbContext db = await Baglam.Fabrika.CreateDbContextAsync();
            // Reuses this context for the critical-stock query.
            await KritikStoklariYukleAsync(db);
        });
    }

    private async Task KritikStoklariYukleAsync(PosDbContext db)
    {
        var servis = new StokServisi(db, Baglam.Zaman);
        IReadOnlyList<KritikStokSatiri> satirlar = await servis.KritikStoklariGetirAsync();

        // Ürün kartından birim bilgisini eşleyerek kritik listeyi hazırla.
        Dictionary<Guid, UrunOzeti> urunler = _tumUrunler.ToDictionary(u => u.UrunId);
        // ToDictionary needs a unique UrunId in _tumUrunler and throws on duplicates;
        // GetValueOrDefault passes null for products that are not loaded.
        _kritikTumu = satirlar.Select(k => new KritikStokGorunumu(k, urunler.GetValueOrDefault(k.UrunId))).ToList();
        // The full list is kept in _kritikTumu so the category filter can be reapplied without
        // another query.
        KritikStoklariFiltrele();
    }

    [RelayCommand]
    public async Task DuzeltAsync()
    {
        UrunOzeti? urun = DuzeltmeUrunu;
        if (urun is null) { Bildir("Düzeltilecek ürünü seçin.", MesajTuru.Uyari); return; }

        // With no type selected the request uses Duzeltme.
        StokHareketTuru tur = DuzeltmeTuru?.Deger ?? StokHareketTuru.Duzeltme;
        // Only Duzeltme accepts a signed quantity such as -2; every other type goes through
        // MiktarCoz.
        long? miktar = tur == StokHareketTuru.Duzeltme ? YonetimBicim.IsaretliMiktarCoz(DuzeltmeMiktarMetni, urun.OndalikliMi) : Bicim.MiktarCoz(DuzeltmeMiktarMetni, urun.OndalikliMi);
        if (miktar is null) { Bildir("Miktar geçersiz. Düzeltmede çıkış için eksi işareti kullanın (ör. -2).", MesajTuru.Uyari); return; }
        // A blank reason blocks the request before any database work.
        if (string.IsNullOrWhiteSpace(DuzeltmeAciklama)) { Bildir("Gerekçe yazın (denetim kaydına girer).", MesajTuru.Uyari); return; }

        Guid personel = Baglam.PersonelId;
        Guid istekId = _duzeltmeIstekId;
        StokDuzeltmeSonucu? sonuc = null;
        if (!await CalistirAsync(async () =>
        {
            await using PosDbContext db = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new StokServisi(db, Baglam.Zaman);
            sonuc = await servis.StokDuzeltAsync(new StokDuzeltmeIstegi
            {
                UrunId = urun.UrunId, Tur = tur, Miktar = miktar.Value,
                PersonelId = personel, Aciklama = DuzeltmeAciklama, IstekId = istekId
            });
        }) || sonuc is null) return;

        // The id is renewed only after success, so a failed adjustment is retried with the same
        // id.
        _duzeltmeIstekId = UuidV7.Yeni();
        DuzeltmeMiktarMetni = string.Empty;
        DuzeltmeAciklama = string.Empty;
        // Reloading refreshes products and stock before the message reports the new stock.
        await YukleAsync();
        Bildir($"{urun.Ad}: {Bicim.Miktar(sonuc.Miktar, urun.OndalikliMi)} {urun.BirimKisaAd} işlendi. Yeni stok: {Bicim.Miktar(sonuc.YeniStok, urun.OndalikliMi)} {urun.BirimKisaAd}.", MesajTuru.Basari);
    }

    // ---- Yardımcılar ----
    private void ToplamiGuncelle()
        => KabulToplamMetni = Bicim.Para(MalKabulSatirlari.Sum(s => s.Tutar)) + " + KDV";

    /// <summary>
    /// Reloads the product list and rebuilds the category list while restoring both filter
    /// selections where they still exist.
    /// </summary>
    private async Task StokGuncelleYukleAsync(PosDbContext db)
    {
        UrunServisi urunServisi = new(db, Baglam.Zaman);
        _guncelleUrunleri = (await urunServisi.UrunleriListeleAsync()).ToList();
        // Both selections are read before the list is cleared so they can be restored afterwards.
        string stokSecimi = SeciliStokKategorisi();
        string? kritikSecimi = KritikKategoriFiltresi;
        // The flag stays true while the list is refilled and is reset in finally even if refilling
        // throws.
        _stokKategorileriDolduruluyor = true;
        try
        {
            StokKategorileri.Clear();
            StokKategorileri.Add("Tüm kategoriler");
            // Duplicates differing only in letter case collapse to one entry, and the rest are
            // sorted with TurkceArama.Siralayici.
            foreach (string kategori in _guncelleUrunleri
                         .Where(u => !string.IsNullOrWhiteSpace(u.KategoriAdi))
                         .Select(u => u.KategoriAdi!)
                         .Distinct(StringComparer.CurrentCultureIgnoreCase)
                         .OrderBy(k => k, TurkceArama.Siralayici))
                StokKategorileri.Add(kategori);
            // "Kategorisiz" is added last, and only when at least one product has a blank
            // category.
            if (_guncelleUrunleri.Any(u => string.IsNullOrWhiteSpace(u.KategoriAdi)))
                StokKategorileri.Add("Kategorisiz");
            // A selection that vanished falls back to "Tüm kategoriler".
            StokKategoriFiltresi = StokKategorileri.Contains(stokSecimi) ? stokSecimi : "Tüm kategoriler";
            KritikKategoriFiltresi = kritikSecimi is not null && StokKategorileri.Contains(kritikSecimi) ? kritikSecimi : "Tüm kategoriler";
        }
        finally
        {
            _stokKategorileriDolduruluyor = false;
        }
        // Filtering and the recent-updates load run only after the flag is cleared.
        KritikStoklariFiltrele();
        await SonGuncellemeleriYukleAsync(db);
    }

    public static bool StokAramasiEslesir(UrunOzeti u, string metin)
    {
        // An empty or blank search matches every product. Otherwise a product matches when all
        // words occur in its name, short name, category and stock code; when the text is a
        // case-sensitive substring of any barcode; or when it is a case-insensitive substring of
        // the stock code.
        string m = (metin ?? string.Empty).Trim();
        return m.Length == 0
            || TurkceArama.TumKelimelerIcinde($"{u.Ad} {u.KisaAd} {u.KategoriAdi} {u.StokKodu}", m)
            || u.Barkodlar.Any(b => b.Contains(m, StringComparison.Ordinal))
            || (u.StokKodu?.Contains(m, StringComparison.OrdinalIgnoreCase) ?? false);
    }

    public static bool KategoriEslesir(UrunOzeti u, string? kategori)
    {
        // Null, empty or "Tüm kategoriler" matches every product.
        if (string.IsNullOrEmpty(kategori) || kategori == "Tüm kategoriler")
            return true;
        // "Kategorisiz" matches products with a blank category; any other name is compared
        // ignoring case under the current culture.
        return kategori == "Kategorisiz"
            ? string.IsNullOrWhiteSpace(u.KategoriAdi)
            : string.Equals(u.KategoriAdi, kategori, StringComparison.CurrentCultureIgnoreCase);
    }

    private string SeciliStokKategorisi()
    {
        // A null or empty filter is read as "Tüm kategoriler".
        if (!string.IsNullOrEmpty(StokKategoriFiltresi))
            return StokKategoriFiltresi;
        return "Tüm kategoriler";
    }
}
