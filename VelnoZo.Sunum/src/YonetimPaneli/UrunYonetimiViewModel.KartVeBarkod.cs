/*
 * Drives the product card form: it loads a product's details from UrunServisi into the form
 * fields, resets them for a new product, and sends price updates and barcode changes to the
 * service. Each operation opens and disposes its own PosDbContext; after a successful write the
 * product list is reloaded and the card is reopened, so the form shows saved data and fresh
 * request ids. Each field has its own error property, which is cleared when that field changes
 * once HataTakibiniBagla has subscribed to PropertyChanged. _formYukleniyor is held true while
 * fields are filled in bulk. KafeDegisti marks unsaved cafe settings until KafeYazAsync writes
 * them successfully.
 */
using System.Collections;
using System.Collections.ObjectModel;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Ürün yönetimi: ürün kartı açma, yeni ürün kaydı, fiyat değişikliği ve barkod işlemleri.
/// Kayıt: <see cref="UrunServisi"/>.
/// </summary>
public sealed partial class UrunYonetimiViewModel : YonetimBolumu
{
    /// <summary>Favori anahtarı: <see cref="FormHizliTusMetni"/> dolu ↔ true. Açılınca en büyük sıranın bir fazlası verilir.</summary>
    public bool FormFavori
    {
        // No separate flag is stored: the product counts as a favorite whenever the quick-key text
        // is not blank.
        get => !string.IsNullOrWhiteSpace(FormHizliTusMetni);
        set
        {
            // Setting true again on a favorite returns here, so an existing order such as "5" is
            // not replaced by a new number.
            if (value == FormFavori) return;
            // Example: with _enBuyukHizliTus at 12, turning the switch on writes "13". Turning it
            // off clears the text, which also clears HizliTusHatasi through AlanDegisti.
            FormHizliTusMetni = value ? (_enBuyukHizliTus + 1).ToString(Bicim.Tr) : string.Empty;
        }
    }

    public bool FormHatasiVar => BarkodHatasi is not null || AdHatasi is not null
        || SatisFiyatiHatasi is not null || AlisFiyatiHatasi is not null
        || AcilisStoguHatasi is not null || KritikStokHatasi is not null
        || HizliTusHatasi is not null || FormHatasi is not null;

    private void HataTakibiniBagla()
    {
        // The guard keeps the handler attached only once; a second subscription would run
        // AlanDegisti twice for every change.
        if (_hataTakibiBagli) return;
        _hataTakibiBagli = true;
        PropertyChanged += AlanDegisti;
    }

    private void AlanDegisti(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Editing a field clears only its own error. Name and barcode edits also clear FormHatasi,
        // where KayitHatasiniFormaYaz can place a save message. Changes to the error properties
        // themselves fall through the switch.
        switch (e.PropertyName)
        {
            case nameof(FormBarkodMetni): BarkodHatasi = null; FormHatasi = null; break;
            case nameof(FormAd): AdHatasi = null; FormHatasi = null; break;
            case nameof(FormSatisFiyatiMetni): SatisFiyatiHatasi = null; break;
            case nameof(FormAlisFiyatiMetni): AlisFiyatiHatasi = null; break;
            case nameof(FormAcilisStoguMetni): AcilisStoguHatasi = null; break;
            case nameof(FormKritikStokMetni): KritikStokHatasi = null; break;
            case nameof(FormHizliTusMetni): HizliTusHatasi = null; break;
        }
    }

    /// <summary>
    /// A chained assignment sets all eight error properties to null in one statement.
    /// </summary>
    private void HatalariTemizle() => BarkodHatasi = AdHatasi = SatisFiyatiHatasi = AlisFiyatiHatasi
        = AcilisStoguHatasi = KritikStokHatasi = HizliTusHatasi = FormHatasi = null;
    /// <summary>Alan hatasını yazar ve uyarı olarak bildirir; her zaman false döner.</summary>
    private bool AlanHatasi(Action<string> ata, string mesaj) { ata(mesaj); Bildir(mesaj, MesajTuru.Uyari); return false; }

    /// <summary>Sunucu/kural hatasını form üzerinde gösterir (barkod ya da genel form hatası).</summary>
    private void KayitHatasiniFormaYaz()
    {
        // Only warning or error messages with non-blank text are copied to the form; info and
        // success messages leave it unchanged.
        if (MesajTuru is not (MesajTuru.Hata or MesajTuru.Uyari) || string.IsNullOrWhiteSpace(Mesaj)) return;
        // A message containing "barkod" in any letter case goes to the barcode field only in
        // new-product mode; otherwise, including when editing, it becomes the general form error.
        if (Mesaj.Contains("barkod", StringComparison.CurrentCultureIgnoreCase) && YeniMi) BarkodHatasi = Mesaj;
        else FormHatasi = Mesaj;
    }

    /// <summary>Kafe rengi boşsa null.</summary>
    public string? FormKafeRengiGorunen => string.IsNullOrWhiteSpace(FormKafeRengi) ? null : FormKafeRengi;

    public async Task UrunAcAsync(Guid urunId)
    {
        // detay stays null if the call inside CalistirAsync does not complete or the service finds
        // no product; both cases stop at the check below.
        UrunDetayi? detay = null;
        await CalistirAsync(async () =>
        {
            await using PosDbContext db = await Baglam.Fabrika.CreateDbContextAsync();
            detay = await new UrunServisi(db, Baglam.Zaman).UrunDetayiGetirAsync(urunId);
        });
        if (detay is null)
        {
            // An error message that is already showing is kept instead of being replaced by the
            // not-found warning.
            if (MesajTuru is not MesajTuru.Hata)
                Bildir("Ürün bulunamadı; liste yenileniyor.", MesajTuru.Uyari);
            return;
        }

        // The flag stays true for the whole block of assignments and is reset in finally, even if
        // an assignment throws.
        _formYukleniyor = true;
        try
        {
            YeniMi = false;
            DuzenlenenUrunId = detay.UrunId;
            Surum = detay.Surum;
            FormAd = detay.Ad;
            FormKisaAd = detay.KisaAd ?? string.Empty;
            // Options are matched by id. If an id is not among the loaded options, the field
            // becomes null.
            FormKategori = KategoriSecenekleri.FirstOrDefault(k => k.Id == detay.KategoriId);
            FormKdv = KdvSecenekleri.FirstOrDefault(k => k.Id == detay.KdvOraniId);
            FormBirim = BirimSecenekleri.FirstOrDefault(b => b.Id == detay.BirimId);
            FormKritikStokMetni = Bicim.Miktar(detay.KritikStok, detay.OndalikliMi);
            FormAktif = detay.Aktif;
            FormHizliTusMetni = detay.HizliTusSirasi?.ToString(Bicim.Tr) ?? string.Empty;
            FormTeraziliMi = detay.TeraziliMi;
            FormTeraziKodu = detay.TeraziUrunKodu ?? string.Empty;
            // Prices are stored as whole hundredths. Example: 3490 / 100m = 34.90, formatted with
            // two decimals using Bicim.Tr.
            FormSatisFiyatiMetni = (detay.SatisFiyati / 100m).ToString("0.00", Bicim.Tr);
            FormAlisFiyatiMetni = (detay.AlisFiyati / 100m).ToString("0.00", Bicim.Tr);
            FormAcilisStoguMetni = string.Empty; // düzenlemede kullanılmaz
            MevcutFiyatMetni = Bicim.Para(detay.SatisFiyati);
            MevcutStokMetni = $"{Bicim.Miktar(detay.MevcutStok, detay.OndalikliMi)} {detay.BirimAdi}";
            KartStokAciklamasi = StokAciklamasiOlustur(detay.MevcutStok, detay.KritikStok,
                detay.OndalikliMi, detay.BirimAdi) ?? string.Empty;
            YeniFiyatMetni = string.Empty;

            // Rows are rebuilt from the detail with their saved ids. BarkodKaldirAsync uses a
            // non-null id to tell a saved row from an unsaved one.
            Barkodlar.Clear();
            foreach (BarkodDetayi b in detay.Barkodlar)
                Barkodlar.Add(new BarkodSatiri(b.BarkodId, b.Barkod, b.Carpan, b.OzelFiyat, detay.OndalikliMi));
            BarkodFormunuTemizle();
            // Both request ids are renewed only when a card is opened. Until then, a repeated save
            // or price update sends the same id.
            _kaydetIstekId = UuidV7.Yeni();
            _fiyatIstekId = UuidV7.Yeni();
            HatalariTemizle();
            _kdvAsistani?.Temizle();
            if (MesajTuru is not MesajTuru.Hata)
                Bildir($"'{detay.Ad}' kartı açıldı.", MesajTuru.Bilgi);
        }
        finally
        {
            _formYukleniyor = false;
        }

        // The related sections load after the finally block, so _formYukleniyor is already false.
        // They load one at a time in this fixed order, each awaited before the next.
        await ResimYukleAsync(detay.UrunId);
        await OzellikYukleAsync(detay.UrunId);
        await KafeAyariniYukleAsync(detay.UrunId);
        await QrAlanlariYukleAsync(detay.UrunId);
        await KartYukleAsync(detay.UrunId);
        await ReceteYukleAsync(detay.UrunId);
    }

    /// <summary>Formu yeni ürün moduna alır.</summary>
    [RelayCommand]
    public void YeniUrun()
    {
        _formYukleniyor = true;
        try
        {
            YeniMi = true;
            DuzenlenenUrunId = null;
            SeciliUrun = null;
            Surum = 0;
            FormAd = string.Empty;
            FormBarkodMetni = string.Empty;
            FormKisaAd = string.Empty;
            FormKategori = null;
            // The VAT option with the highest rate becomes the default; it is null when there are
            // no options.
            FormKdv = KdvSecenekleri.OrderByDescending(k => k.Oran).FirstOrDefault();
            // The first unit without decimals is preferred, then any first unit, then null.
            FormBirim = BirimSecenekleri.FirstOrDefault(b => !b.OndalikliMi) ?? BirimSecenekleri.FirstOrDefault();
            FormKritikStokMetni = "0";
            FormAktif = true;
            FormHizliTusMetni = string.Empty;
            FormSatisFiyatiMetni = string.Empty;
            FormAlisFiyatiMetni = string.Empty;
            FormAcilisStoguMetni = string.Empty;
            FormTeraziliMi = false;
            FormTeraziKodu = string.Empty;
            MevcutFiyatMetni = string.Empty;
            MevcutStokMetni = string.Empty;
            Barkodlar.Clear();
            BarkodFormunuTemizle();
            FormResim = null;
            KartStokAciklamasi = string.Empty;
            // This runs after every field has been reset, so the defaults it applies are not
            // overwritten by those resets.
            YeniUrunVarsayilanlariniUygula();
            // Only the save id is renewed here. A price update needs DuzenlenenUrunId, which is
            // now null.
            _kaydetIstekId = UuidV7.Yeni();

            HatalariTemizle(); _kdvAsistani?.Temizle();
        }
        finally
        {
            _formYukleniyor = false;
        }
        // Unlike UrunAcAsync, the async loaders here are started and discarded: YeniUrun returns
        // before they finish, and their exceptions are not observed here.
        Ozellik.Yukle(null);
        _ = KafeAyariniYukleAsync(null);
        _ = QrAlanlariYukleAsync(null);
        _ = KartYukleAsync(null);
        _ = ReceteYukleAsync(null);
    }

    /// <summary>Oluştur/Güncelle.</summary>
    [RelayCommand]
    public Task KaydetAsync() => KaydetVeSonucAsync();

    /// <summary>Kaydeder ve yeni ürün formuna geçer.</summary>
    [RelayCommand]
    public async Task KaydetVeYeniAsync()
    {
        // When the save fails, the form is left as it is so the user can correct it.
        if (!await KaydetVeSonucAsync())
            return;

        // The name is captured first because YeniUrun clears FormAd.
        string kaydedilenAd = FormAd;
        YeniUrun();
        Bildir($"'{kaydedilenAd}' kaydedildi. Sıradaki ürünün barkodunu okutun.", MesajTuru.Basari);
        // The event is raised after the reset, so listeners see the empty new-product form.
        BarkodaOdaklanIstendi?.Invoke(this, EventArgs.Empty);
    }

    public event EventHandler? BarkodaOdaklanIstendi;

    /// <summary>Formdaki (kaydedilmemiş) barkod; tabloda yoksa döner, aksi halde null.</summary>
    private string? UstBarkod()
    {
        // The trimmed form barcode is returned only if the table does not already hold it.
        // Example: " 869 " with "869" already in the table gives null, so the barcode is not
        // listed twice.
        string barkod = (FormBarkodMetni ?? string.Empty).Trim();
        return barkod.Length > 0 && Barkodlar.All(b => b.Barkod != barkod) ? barkod : null;
    }

    /// <summary>Tablodaki barkodlar + varsa formdaki üst barkod.</summary>
    private IEnumerable<string> KayitBarkodlari()
    {
        string? ust = UstBarkod();
        // Table barcodes come first and the form barcode, if any, is added last.
        return ust is null ? Barkodlar.Select(b => b.Barkod) : Barkodlar.Select(b => b.Barkod).Append(ust);
    }

    /// <summary>Satış fiyatını ayrı, denetimli akışla değiştirir.</summary>
    [RelayCommand]
    public async Task FiyatGuncelleAsync()
    {
        // A price change applies only to a product that has already been saved and opened.
        if (DuzenlenenUrunId is not { } urunId)
        {
            Bildir("Önce bir ürün seçin.", MesajTuru.Uyari);
            return;
        }

        // Text that cannot be parsed and a zero amount are both rejected before any database work.
        long? yeni = Bicim.TutarCoz(YeniFiyatMetni);
        if (yeni is null or 0)
        {
            Bildir("Yeni satış fiyatı geçersiz (ör. 34,90).", MesajTuru.Uyari);
            return;
        }

        // The entered amount is converted with KdvDahilFiyat, and that converted value is what
        // gets sent.
        yeni = KdvDahilFiyat(yeni.Value);

        Guid personel = Baglam.PersonelId;
        // Values are copied into locals before the lambda. The id is _fiyatIstekId, which stays
        // the same until the card is reopened.
        Guid istekId = _fiyatIstekId;
        FiyatGuncellemeSonucu? sonuc = null;
        // The method stops when CalistirAsync reports failure or the service returns no result.
        if (!await CalistirAsync(async () =>
            {
                await using PosDbContext db = await Baglam.Fabrika.CreateDbContextAsync();
                sonuc = await new UrunServisi(db, Baglam.Zaman).FiyatGuncelleAsync(new FiyatGuncelleIstegi
                    { IstekId = istekId, UrunId = urunId, PersonelId = personel, YeniFiyat = yeni.Value });
            })
            || sonuc is null)
            return;

        // The list is refreshed, then the card is reopened, so the form shows the new price and
        // gets new request ids.
        await ListeyiYenileAsync();
        await UrunAcAsync(urunId);
        Bildir($"Satış fiyatı {Bicim.Para(sonuc.EskiFiyat)} → {Bicim.Para(sonuc.YeniFiyat)} olarak güncellendi.", MesajTuru.Basari);
    }

    /// <summary>Okutulan barkodu ürüne ekler (mevcut üründe hemen kaydeder).</summary>
    [RelayCommand]
    public async Task BarkodEkleAsync()
    {
        string barkod = (YeniBarkodMetni ?? string.Empty).Trim();
        if (barkod.Length == 0)
        {
            Bildir("Barkodu okutun ya da yazın.", MesajTuru.Uyari);
            return;
        }

        // A blank multiplier means 1 and is parsed with the product's decimal setting.
        long? carpan = Bicim.MiktarCoz(string.IsNullOrWhiteSpace(YeniBarkodCarpanMetni) ? "1" : YeniBarkodCarpanMetni, Ondalikli);
        if (carpan is null)
        {
            Bildir("Barkod çarpanı (paket içi miktar) geçersiz.", MesajTuru.Uyari);
            return;
        }

        long? ozel = null;
        // A special price is optional; when it is entered, unparsable text or zero is rejected.
        if (!string.IsNullOrWhiteSpace(YeniBarkodOzelFiyatMetni))
        {
            ozel = Bicim.TutarCoz(YeniBarkodOzelFiyatMetni);
            if (ozel is null or 0)
            {
                Bildir("Paket (özel) fiyatı geçersiz.", MesajTuru.Uyari);
                return;
            }
        }

        // Barcodes are compared by exact text against the table rows, after the input has been
        // trimmed.
        if (Barkodlar.Any(b => b.Barkod == barkod))
        {
            Bildir($"'{barkod}' bu üründe zaten var.", MesajTuru.Uyari);
            return;
        }

        // For a new product the row is kept only locally, with a null id, until the product is
        // saved.
        if (YeniMi)
        {
            Barkodlar.Add(new BarkodSatiri(null, barkod, carpan.Value, ozel, Ondalikli));
            BarkodFormunuTemizle();
            Bildir($"'{barkod}' eklendi; ürünü kaydedince yazılacak.", MesajTuru.Bilgi);
            return;
        }

        // When YeniMi is false, UrunAcAsync has set DuzenlenenUrunId, which is read here without a
        // check.
        Guid urunId = DuzenlenenUrunId!.Value;
        Guid personel = Baglam.PersonelId;
        // Each add attempt gets a new request id, unlike the save and price ids that are kept per
        // card.
        Guid istekId = UuidV7.Yeni();
        BarkodEklemeSonucu? sonuc = null;
        if (!await CalistirAsync(async () =>
            {
                await using PosDbContext db = await Baglam.Fabrika.CreateDbContextAsync();
                var girdi = new BarkodGirdisi { Barkod = barkod, Carpan = carpan.Value, OzelFiyat = ozel };
                sonuc = await new UrunServisi(db, Baglam.Zaman).BarkodEkleAsync(new BarkodEkleIstegi
                    { IstekId = istekId, UrunId = urunId, PersonelId = personel, Barkod = girdi });
            })
            || sonuc is null)
            return;

        await ListeyiYenileAsync();
        await UrunAcAsync(urunId);
        Bildir($"'{barkod}' barkodu eklendi.", MesajTuru.Basari);
    }

    /// <summary>Barkodu üründen kaldırır (hemen kaydeder).</summary>
    [RelayCommand]
    public async Task BarkodKaldirAsync(BarkodSatiri? satir)
    {
        // When no row is passed, the selected barcode row is used.
        satir ??= SeciliBarkod;
        if (satir is null)
        {
            Bildir("Kaldırılacak barkodu seçin.", MesajTuru.Uyari);
            return;
        }

        // A row with no id was never saved, so it is removed from the table without confirmation
        // or a service call.
        if (satir.BarkodId is not { } barkodId)
        {
            Barkodlar.Remove(satir); // henüz kaydedilmemiş satır
            return;
        }

        // A saved barcode is removed only after the user confirms; cancelling leaves everything
        // unchanged.
        if (!await Baglam.Diyalog.OnaylaAsync("Barkod Kaldır",
                $"'{satir.Barkod}' barkodu kaldırılsın mı? Bu barkod artık okutulamaz."))
            return;

        Guid urunId = DuzenlenenUrunId!.Value;
        Guid personel = Baglam.PersonelId;
        Guid istekId = UuidV7.Yeni();
        BarkodKaldirmaSonucu? sonuc = null;
        if (!await CalistirAsync(async () =>
            {
                await using PosDbContext db = await Baglam.Fabrika.CreateDbContextAsync();
                sonuc = await new UrunServisi(db, Baglam.Zaman).BarkodKaldirAsync(new BarkodKaldirIstegi
                    { IstekId = istekId, BarkodId = barkodId, PersonelId = personel });
            })
            || sonuc is null)
            return;

        await ListeyiYenileAsync();
        await UrunAcAsync(urunId);
        Bildir($"'{satir.Barkod}' barkodu kaldırıldı.", MesajTuru.Basari);
    }

    private async Task ListeyiYenileAsync()
    {
        await using PosDbContext db = await Baglam.Fabrika.CreateDbContextAsync();
        IReadOnlyList<UrunOzeti> urunler = await new UrunServisi(db, Baglam.Zaman).UrunleriListeleAsync(true);
        // The service result is copied into _tumUrunler, then Filtrele runs with the loading flag
        // raised and reset in finally.
        _tumUrunler = [.. urunler];
        _formYukleniyor = true;
        try { Filtrele(); }
        finally { _formYukleniyor = false; }
    }

    private void BarkodFormunuTemizle()
    {
        YeniBarkodMetni = string.Empty;
        // The multiplier goes back to "1", the same value BarkodEkleAsync uses for blank input.
        YeniBarkodCarpanMetni = "1";
        YeniBarkodOzelFiyatMetni = string.Empty;
    }

    /// <summary>
    /// Blank or whitespace text becomes null; any other text is returned trimmed.
    /// </summary>
    private static string? NullIfBos(string? s) => string.IsNullOrWhiteSpace(s) ? null : s.Trim();
    private static void Doldur<T>(ObservableCollection<T> hedef, IEnumerable<T> kaynak)
    {
        hedef.Clear();
        foreach (T oge in kaynak)
            hedef.Add(oge);
    }

    /// <summary>
    /// Changes made while cafe settings are being loaded do not count as user edits.
    /// </summary>
    private void KafeDegistiIsaretle() { if (!_kafeYukleniyor) KafeDegisti = true; }

    [RelayCommand]
    public void KafeRenkSec(string? renk) => FormKafeRengi = renk ?? string.Empty;

    /// <summary>Form sıra alanını doğrular: boş = sıra yok; dolu ise 0–9999 tam sayı.</summary>
    private bool KafeOnDogrula(out int? sira)
    {
        sira = null;
        // Unchanged cafe settings always pass validation, with sira left null.
        if (!KafeDegisti)
        {
            return true;
        }
        if (!string.IsNullOrWhiteSpace(FormKafeSiraMetni))
        {
            // Examples: " 25 " gives 25, "10000" or "-1" is rejected, and blank text leaves sira
            // null, meaning no order.
            bool gecersiz = !int.TryParse(FormKafeSiraMetni.Trim(), out int v) || v is < 0 or > 9999;
            if (gecersiz)
            {
                Bildir("Kafe sıra no 0 ile 9999 arasında bir tam sayı olmalı.", MesajTuru.Uyari);
                return false;
            }
            sira = v;
        }
        return true;
    }

    private async Task<bool> KafeYazAsync(Guid urunId)
    {
        // Nothing is written when the cafe settings are unchanged, and the call counts as
        // successful.
        if (!KafeDegisti)
        {
            return true;
        }
        if (!KafeOnDogrula(out int? sira))
        {
            return false;
        }

        Guid personel = Baglam.PersonelId;
        KafeUrunAyari? sonuc = null;
        bool ok = await CalistirAsync(async () => sonuc = await KafeUrunAyariKaydetAsync(urunId, sira, personel));
        if (ok && sonuc is not null)
        {
            // The flag is cleared only after a successful write, so after a failure the settings
            // remain marked as changed.
            KafeDegisti = false;
        }

        return ok && sonuc is not null;
    }

    /// <summary>Seçili ürünleri (yoksa açık ürünü) kafe moduna aktarır.</summary>
    [RelayCommand]
    public async Task SeciliUrunleriKafeyeAktarAsync(IList? secililer)
    {
        // Only UrunListeSatiri items are taken from the selection, and other items are ignored. A
        // null list counts as empty.
        List<Guid> idler = [.. (secililer ?? Array.Empty<object>())
            .OfType<UrunListeSatiri>()
            .Select(u => u.UrunId)];

        // With nothing selected in the list, the currently selected product is used instead.
        if (idler.Count == 0 && SeciliUrun is not null)
            idler.Add(SeciliUrun.UrunId);

        if (idler.Count == 0)
        {
            Bildir("Önce listeden ürün seçin (Ctrl / Shift ile birden fazla).", MesajTuru.Uyari);
            return;
        }

        Guid personel = Baglam.PersonelId;
        int? sayi = null;
        // sayi is the count returned by KafeyeTopluAktarAsync; the final message reports it as the
        // number of newly added products.
        if (!await CalistirAsync(async () => sayi = (int?)await KafeyeTopluAktarAsync(idler, personel))
            || sayi is null)
            return;

        // The open card's cafe settings are reloaded only when that product was part of the
        // transfer.
        if (DuzenlenenUrunId is { } seciliId && idler.Contains(seciliId))
            await KafeAyariniYukleAsync(seciliId);

        Bildir($"{idler.Count} ürün kafe moduna aktarıldı ({sayi} tanesi yeni).", MesajTuru.Basari);
    }

    /// <summary>Satış (KDV dahil) ve alış fiyatından kâr özetini hesaplar; asgari kâr oranı ayardan okunur.</summary>
    private void KarBilgisiniYenile()
    {
        long? satis = Bicim.TutarCoz(FormSatisFiyatiMetni);
        long? alis = Bicim.TutarCoz(FormAlisFiyatiMetni);
        // Both prices must parse, and the purchase price must be above zero. Otherwise the text is
        // cleared and KarTuru keeps its previous value.
        if (satis is not { } satisTutari || alis is not { } alisTutari || alisTutari <= 0)
        {
            KarMetni = string.Empty;
            return;
        }

        // The setting is cast to int. The message below divides it by 100, so 1500 is shown as
        // %15.
        int asgariOran = (int)Baglam.Ayarlar.Guncel.Sayi("Urun.AsgariKarOrani");
        // The sale price is converted with KdvDahilFiyat before it is compared with the purchase
        // price.
        KarAnalizi analiz = KarAnalizi.Hesapla(KdvDahilFiyat(satisTutari), alisTutari, asgariOran);
        // The ratio is in hundredths of a percent: 2550 is shown as %25.5. The absolute value is
        // used because the loss text adds its own minus sign. The switch checks Zarar before
        // KuralAltinda, so a loss is never reported as merely below the minimum.
        string oran = $"%{Math.Abs(analiz.KarOraniYuzdeYuz) / 100m:0.##}";
        (string metin, MesajTuru tur) = analiz switch
        {
            { Zarar: true } => ($"Zarar: satış alışın altında — {Bicim.Para(-analiz.KarTutari)} (−{oran})", MesajTuru.Hata),
            { KuralAltinda: true } => ($"Kâr {Bicim.Para(analiz.KarTutari)} ({oran}) — belirlediğiniz asgari %{asgariOran / 100m:0.##} kâr oranının altında", MesajTuru.Uyari),
            _ => ($"Kâr: {Bicim.Para(analiz.KarTutari)} ({oran})", MesajTuru.Basari)
        };
        KarMetni = metin;
        KarTuru = tur;
    }
}
