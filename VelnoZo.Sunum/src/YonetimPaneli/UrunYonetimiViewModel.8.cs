/*
 * Backs the product management panel: observable list, filter, form, QR, recipe and barcode state,
 * plus the commands the view binds to. Changes to list fields rerun Filtrele. Form fields
 * recompute profit or raise the cafe and QR change flags. The recipe and category-filter handlers
 * check loading flags so that programmatic refills do not count as user edits. Commands follow a
 * common pattern: open a dialog or check the selection, call a service obtained from _yonetici
 * through Hizmet or Ornek, write the outcome or the exception message to Durum, and reload with
 * YenileAsync after bulk changes. The save commands first pass a critical-operation token check
 * from VersiyonYoneticisi and stop without a message if it fails.
 */
using System.Collections;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text.Json;
using System.Windows;
using VelnoZo.Donanim;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Servisler.Stok;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Win32;
using QRCoder;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed partial class UrunYonetimiViewModel : YonetimBolumu
{
    /// <summary>
    /// Looked up once and held statically, so every instance shares the same tr-TR CultureInfo.
    /// </summary>
    private static readonly CultureInfo TrKultur = CultureInfo.GetCultureInfo("tr-TR");

    // ==================================================================
    // Liste + filtre durumu
    // ==================================================================

    [ObservableProperty]
    private string _aramaMetni = string.Empty;

    /// <summary>
    /// Every change to the search text reruns Filtrele straight away; nothing here delays or
    /// batches keystrokes.
    /// </summary>
    partial void OnAramaMetniChanged(string value) => Filtrele();

    [ObservableProperty]
    private bool _pasifleriGoster;

    /// <summary>
    /// Showing or hiding passive products filters the same list again, so the view updates without
    /// a reload.
    /// </summary>
    partial void OnPasifleriGosterChanged(bool value) => Filtrele();

    [ObservableProperty]
    private UrunListeSatiri? _seciliUrun;

    /// <summary>
    /// Picking a row loads that product into the form. The returned task is discarded, so the
    /// handler returns before loading finishes.
    /// </summary>
    partial void OnSeciliUrunChanged(UrunListeSatiri? value)
    {
        // The _formYukleniyor check keeps selection changes made during a form load from starting
        // a second load of the same or another product.
        if (value is not null && !_formYukleniyor)
            _ = UrunAcAsync(value.UrunId);
    }

    // ==================================================================
    // Form alanları
    // ==================================================================

    [ObservableProperty]
    private Guid? _duzenlenenUrunId;

    /// <summary>
    /// A null id means a new product is being entered.
    /// </summary>
    partial void OnDuzenlenenUrunIdChanged(Guid? value)
    {
        // Clears the photo so the previous product's image does not carry into the new form.
        if (value is null) FormResim = null;
        // ResimBekliyor depends on the edited id as well as the image, so its binding is refreshed
        // here when only the id changes.
        OnPropertyChanged(nameof(ResimBekliyor));
    }

    /// <summary>
    /// Bindings on the two derived image properties are re-read whenever the image bytes are
    /// replaced or cleared.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(FormResimVar))]
    [NotifyPropertyChangedFor(nameof(ResimBekliyor))]
    private byte[]? _formResim;

    [ObservableProperty]
    private string _formHizliTusMetni = string.Empty;

    /// <summary>
    /// FormFavori is derived from the hotkey text, so each edit refreshes it.
    /// </summary>
    partial void OnFormHizliTusMetniChanged(string value) => OnPropertyChanged(nameof(FormFavori));

    /// <summary>
    /// Prices are held as text so the user can type partial values. Each edit to the sale or
    /// purchase price recomputes the profit display through KarBilgisiniYenile.
    /// </summary>
    [ObservableProperty]
    private string _formSatisFiyatiMetni = "0";

    partial void OnFormSatisFiyatiMetniChanged(string value) => KarBilgisiniYenile();

    [ObservableProperty]
    private string _formAlisFiyatiMetni = "0";

    partial void OnFormAlisFiyatiMetniChanged(string value) => KarBilgisiniYenile();

    [ObservableProperty]
    private bool _formKafeGoster;

    /// <summary>
    /// All four cafe fields (visibility, category, colour, order) funnel into KafeDegistiIsaretle,
    /// so any one of them marks the cafe settings as changed.
    /// </summary>
    partial void OnFormKafeGosterChanged(bool value) => KafeDegistiIsaretle();

    [ObservableProperty]
    private KatalogSecenegi? _formKafeKategori;

    partial void OnFormKafeKategoriChanged(KatalogSecenegi? value) => KafeDegistiIsaretle();

    /// <summary>
    /// Hex colour string used as the default cafe tile colour until the user picks another.
    /// </summary>
    [ObservableProperty]
    private string _formKafeRengi = "#1976D2";

    partial void OnFormKafeRengiChanged(string value) => KafeDegistiIsaretle();

    [ObservableProperty]
    private string _formKafeSiraMetni = "0";

    partial void OnFormKafeSiraMetniChanged(string value) => KafeDegistiIsaretle();

    // ==================================================================
    // Kategori filtresi (liste üstü) + sıralama + toplu seçim
    // ==================================================================

    /// <summary>Filtre kutusundaki aktif değer (boş = filtre yok).</summary>
    [ObservableProperty]
    private string? _seciliKategoriFiltresi;

    /// <summary>
    /// The selected value can change while the filter options are being refilled. This handler is
    /// the only one in this group guarded that way.
    /// </summary>
    partial void OnSeciliKategoriFiltresiChanged(string? value)
    {
        // Skipping Filtrele while _kategoriFiltreleriDolduruluyor is set avoids filtering against
        // a half-built option list.
        if (!_kategoriFiltreleriDolduruluyor) Filtrele();
    }

    [ObservableProperty]
    private SecimOgesi<UrunSiralamasi>? _seciliSiralama;

    partial void OnSeciliSiralamaChanged(SecimOgesi<UrunSiralamasi>? value) => Filtrele();

    /// <summary>
    /// A static list shared by all instances. Each entry pairs the Turkish label shown in the combo
    /// box with the UrunSiralamasi value that Filtrele receives.
    /// </summary>
    public static IReadOnlyList<SecimOgesi<UrunSiralamasi>> SiralamaSecenekleri { get; } =
    [
        new("Kategori → Ürün adı", UrunSiralamasi.KategoriVeAd),
        new("Ürün adı (A–Z)", UrunSiralamasi.Ad),
        new("Fiyat (artan)", UrunSiralamasi.FiyatArtan),
        new("Fiyat (azalan)", UrunSiralamasi.FiyatAzalan),
        new("Stok (azdan çoğa)", UrunSiralamasi.StokAzdanCoga),
        new("Stok (çoktan aza)", UrunSiralamasi.StokCoktanAza)
    ];

    // ==================================================================
    // QR (etiket) önizleme
    // ==================================================================

    [ObservableProperty] private bool _formQrGoster;
    /// <summary>
    /// Every QR-related field, including the contents and calorie text hooked below, calls
    /// QrDegistiIsaretle so the label preview knows to refresh.
    /// </summary>
    partial void OnFormQrGosterChanged(bool value) => QrDegistiIsaretle();

    [ObservableProperty] private string? _formQrAciklama;
    partial void OnFormQrAciklamaChanged(string? value) => QrDegistiIsaretle();

    [ObservableProperty] private string? _formQrEtiketler;
    partial void OnFormQrEtiketlerChanged(string? value) => QrDegistiIsaretle();

    [ObservableProperty] private bool _formTukendi;
    partial void OnFormTukendiChanged(bool value) => QrDegistiIsaretle();
    partial void OnFormIcindekilerChanged(string? value) => QrDegistiIsaretle();
    partial void OnFormKaloriMetniChanged(string? value) => QrDegistiIsaretle();

    // ==================================================================
    // Reçete
    // ==================================================================

    [ObservableProperty]
    private SecimOgesi<ReceteStokModu>? _seciliReceteModu;

    /// <summary>
    /// Loading a product's recipe sets the mode programmatically.
    /// </summary>
    partial void OnSeciliReceteModuChanged(SecimOgesi<ReceteStokModu>? value)
    {
        // The _receteYukleniyor check keeps that load from marking the recipe as unsaved. Only
        // user changes set ReceteDegisti.
        if (!_receteYukleniyor) ReceteDegisti = true;
    }

    [ObservableProperty]
    private string _malzemeAramaMetni = string.Empty;

    /// <summary>
    /// Ingredient search text filters the ingredient picker list on each change.
    /// </summary>
    partial void OnMalzemeAramaMetniChanged(string value) => MalzemeleriFiltrele();

    // ==================================================================
    // Excel / PDF dışa aktarma + Excel şablonu

    [RelayCommand]
    public Task ExcelAktarAsync(System.Collections.IList? secili) =>
        ListeyiAktarAsync(secili, ListeyiAktar.Excel, $"Ürünler_{DateTime.Now:yyyyMMdd_HHmm}.xlsx", "Excel Dosyası|*.xlsx");

    /// <summary>
    /// Same path as the Excel export but with the PDF writer and filter. The proposed name carries
    /// local time to the minute, so two exports in the same minute suggest the same file name.
    /// </summary>
    [RelayCommand]
    public Task PdfAktarAsync(System.Collections.IList? secili) =>
        ListeyiAktarAsync(secili, ListeyiAktar.Pdf, $"Ürünler_{DateTime.Now:yyyyMMdd_HHmm}.pdf", "PDF Dosyası|*.pdf");

    /// <summary>
    /// Writes an Excel template pre-filled with existing products that match the current category
    /// filter, so the user can edit it and import it back.
    /// </summary>
    [RelayCommand]
    private async Task SablonIndirAsync()
    {
        var dlg = new SaveFileDialog
        {
            FileName = $"Urun_Sablonu_{DateTime.Now:yyyyMMdd}.xlsx",
            Filter = "Excel Dosyası|*.xlsx",
            InitialDirectory = DosyaDialogu.SonKlasor("urunSablonu")
        };
        // Cancelling returns before the folder is remembered, so the last folder under
        // "urunSablonu" stays unchanged.
        if (dlg.ShowDialog() != true) return;
        // Stores the chosen folder so the next template dialog opens there.
        DosyaDialogu.Hatirla("urunSablonu", dlg.FileName);
        try
        {
            // The database read and the file write run off the UI thread. Durum is set only after
            // the await, back on the calling context.
            await Task.Run(() =>
            {
                // Only the category filter from the list is applied here; a blank filter becomes
                // null rather than an empty string. The other arguments are fixed: 0, 500 and
                // KategoriVeAd ordering.
                var istek = new UrunListeFiltresi(
                    null, null, string.IsNullOrWhiteSpace(SeciliKategoriFiltresi) ? null : SeciliKategoriFiltresi.Trim(),
                    null, 0, 500, UrunSiralamasi.KategoriVeAd);
                // CancellationToken.None, so once started the fetch cannot be cancelled from the
                // UI.
                var satirlar = Yardimci.UrunleriGetir(_yonetici, istek, false, CancellationToken.None);
                ListeyiAktar.ExcelSablonuKaydet(dlg.FileName, satirlar);
            });
            Durum = "Excel şablonu kaydedildi.";
        }
        catch (Exception ex) { Durum = $"Şablon hazırlanamadı: {ex.Message}"; }
    }

    // ==================================================================
    // Excel şablonu ile toplu içe aktarım — dosyayı otomatik algılar (ürün/malzeme)

    [RelayCommand]
    private async Task AkilliYukleAsync()
    {
        // Lets one file picker handle both product and material sheets by reading the file with
        // both importers and comparing how many rows each recognises.
        var dlg = new OpenFileDialog
        {
            Filter = "Excel Dosyaları|*.xlsx;*.xls",
            Title = "Ürün veya malzeme listesi içeren Excel dosyasını seçin",
            InitialDirectory = DosyaDialogu.SonKlasor("yonetimExcel")
        };
        // On cancel nothing is read and the remembered "yonetimExcel" folder stays as it was.
        if (dlg.ShowDialog() != true) return;
        DosyaDialogu.Hatirla("yonetimExcel", dlg.FileName);

        try
        {
            Durum = "Dosya okunuyor...";
            var (urunler, malzemeler, tur) = await Task.Run(() =>
            {
                // If the file is gone by the time the background task runs, both lists are empty
                // and the file is reported as unrecognised instead of throwing.
                var u = File.Exists(dlg.FileName) ? UrunExcelAktarim.DosyadanOku(dlg.FileName) : [];
                var m = File.Exists(dlg.FileName) ? StokExcelAktarim.DosyadanOku(dlg.FileName) : [];
                // Ties favour products. For example, u=3 and m=3 gives "Urun", u=2 and m=5 gives
                // "Malzeme", and u=0 and m=0 gives "Bilinmiyor" because the product branch needs
                // at least one row.
                string t = u.Count >= m.Count && u.Count > 0 ? "Urun"
                         : m.Count > u.Count ? "Malzeme"
                         : "Bilinmiyor";
                return (u, m, t);
            });

            // The detected kind is a plain string, so these literals must match the ones produced
            // above exactly.
            if (tur == "Urun")
            {
                Durum = $"Ürün şablonu algılandı: {urunler.Count} satır.";
                // Product rows are handed to Aktar2Servis.UrunHazirlaAsync together with
                // _yonetici; what happens to them next is up to that call.
                await Aktar2Servis.UrunHazirlaAsync(_yonetici, urunler);
            }
            else if (tur == "Malzeme")
            {
                Durum = $"Malzeme şablonu algılandı: {malzemeler.Count} satır.";
                await Aktar2Servis.MalzemeHazirlaAsync(_yonetici, malzemeler);
            }
            else
            {
                Durum = $"Şablon tanınmadı: {urunler.Count} ürün, {malzemeler.Count} malzeme bulundu.";
                // An unrecognised file gets a modal warning on top of the status text, showing
                // both row counts so the user can see what was found.
                MessageBox.Show(
                    $"Dosya şablonu tanınmadı.\nÜrün satırı: {urunler.Count}, Malzeme satırı: {malzemeler.Count}",
                    "Şablon Algılanamadı", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        catch (Exception ex) { Durum = $"Akıllı içe aktarım başarısız: {ex.Message}"; }
    }

    // ==================================================================

    [RelayCommand]
    private async Task ExcelYukleAsync()
    {
        // Product-only import with no detection. It uses its own remembered folder key,
        // "urunExcel", separate from the smart import.
        var dlg = new OpenFileDialog
        {
            Filter = "Excel Dosyaları|*.xlsx;*.xls",
            Title = "Ürün şablonu ile hazırlanmış Excel dosyasını seçin",
            InitialDirectory = DosyaDialogu.SonKlasor("urunExcel")
        };
        if (dlg.ShowDialog() != true) return;
        DosyaDialogu.Hatirla("urunExcel", dlg.FileName);
        try
        {
            Durum = "Dosya okunuyor...";
            // A missing file yields an empty list, which is still passed on to UrunHazirlaAsync.
            var satirlar = await Task.Run(() =>
                File.Exists(dlg.FileName) ? UrunExcelAktarim.DosyadanOku(dlg.FileName) : []);
            await Aktar2Servis.UrunHazirlaAsync(_yonetici, satirlar);
        }
        catch (Exception ex) { Durum = $"İçe aktarım başarısız: {ex.Message}"; }
    }

    // ==================================================================
    // Toplu işlemler

    [RelayCommand]
    private async Task TopluFiyatAsync(System.Collections.IList? secili)
    {
        // SeciliIdler turns the grid's selected items into product ids. An empty result stops the
        // command before any dialog opens.
        var idler = SeciliIdler(secili);
        if (idler.Count == 0) { Durum = "Toplu işlem için en az 1 ürün seçin."; return; }
        // The dialog receives the selected count and is owned by the main window, so it stays on
        // top of it.
        var dialog = new TopluFiyatDialog(idler.Count) { Owner = Application.Current.MainWindow };
        if (dialog.ShowDialog() != true) return;
        try
        {
            // Captures the service method as a delegate so TopluIslemUygula can call it with the
            // ids and the dialog's supplier, percentage, KDV rate and rounding choice.
            var islem = _yonetici.Hizmet<UrunAktarimServisi>().TopluFiyatGuncelleAsync;
            // When BitmisGuncellemeOnayi returns true for this count, the update is not run and
            // the status reports 0 products.
            var sayi = BitmisGuncellemeOnayi(idler.Count)
                ? 0
                : await TopluIslemUygula(idler, islem, dialog.TedarikciId, dialog.PerakendeYuzde,
                    dialog.KdvOran, dialog.Yuvarla10);
            Durum = $"{sayi} üründe fiyat / KDV güncellendi.";
            // The list is reloaded only after success; a failure jumps to the catch and leaves the
            // grid as it was.
            await YenileAsync();
        }
        catch (Exception ex) { Durum = $"Toplu fiyat güncelleme başarısız: {ex.Message}"; }
    }

    /// <summary>
    /// Uses the same dialog as the bulk price command; the only difference is that
    /// TopluKdvGuncelleAsync is passed as the operation.
    /// </summary>
    [RelayCommand]
    private async Task TopluKdvAsync(System.Collections.IList? secili)
    {
        var idler = SeciliIdler(secili);
        if (idler.Count == 0) { Durum = "Toplu işlem için en az 1 ürün seçin."; return; }
        var dialog = new TopluFiyatDialog(idler.Count) { Owner = Application.Current.MainWindow };
        if (dialog.ShowDialog() != true) return;
        try
        {
            var islem = _yonetici.Hizmet<UrunAktarimServisi>().TopluKdvGuncelleAsync;
            var sayi = BitmisGuncellemeOnayi(idler.Count)
                ? 0
                : await TopluIslemUygula(idler, islem, dialog.TedarikciId, dialog.PerakendeYuzde,
                    dialog.KdvOran, dialog.Yuvarla10);
            Durum = $"{sayi} üründe KDV güncellendi.";
            await YenileAsync();
        }
        catch (Exception ex) { Durum = $"Toplu KDV güncelleme başarısız: {ex.Message}"; }
    }

    /// <summary>
    /// KatalogSecimpenceresiAcAsync returns null when the picker is closed, and the command then
    /// ends silently.
    /// </summary>
    [RelayCommand]
    private async Task TopluKategoriAsync(System.Collections.IList? secili)
    {
        var idler = SeciliIdler(secili);
        if (idler.Count == 0) { Durum = "Toplu işlem için en az 1 ürün seçin."; return; }
        var hedef = await KatalogSecimpenceresiAcAsync(KatalogSecimTuru.Kategori);
        if (hedef is null) return;
        try
        {
            var islem = _yonetici.Hizmet<UrunAktarimServisi>().TopluKategoriAtaAsync;
            // Only the chosen category's Id goes to the service along with the product ids.
            var sayi = await TopluIslemUygula(idler, islem, hedef.Id);
            Durum = $"{sayi} ürünün kategorisi değiştirildi.";
            await YenileAsync();
        }
        catch (Exception ex) { Durum = $"Toplu kategori değiştirme başarısız: {ex.Message}"; }
    }

    /// <summary>
    /// Same flow as the bulk category command, with the picker opened for brands and
    /// TopluMarkaAtaAsync as the operation.
    /// </summary>
    [RelayCommand]
    private async Task TopluMarkaAsync(System.Collections.IList? secili)
    {
        var idler = SeciliIdler(secili);
        if (idler.Count == 0) { Durum = "Toplu işlem için en az 1 ürün seçin."; return; }
        var hedef = await KatalogSecimpenceresiAcAsync(KatalogSecimTuru.Marka);
        if (hedef is null) return;
        try
        {
            var islem = _yonetici.Hizmet<UrunAktarimServisi>().TopluMarkaAtaAsync;
            var sayi = await TopluIslemUygula(idler, islem, hedef.Id);
            Durum = $"{sayi} ürünün markası değiştirildi.";
            await YenileAsync();
        }
        catch (Exception ex) { Durum = $"Toplu marka değiştirme başarısız: {ex.Message}"; }
    }

    /// <summary>
    /// Switches the selected products between active and passive in one call, based on the dialog's
    /// choice.
    /// </summary>
    [RelayCommand]
    private async Task TopluPasifAsync(System.Collections.IList? secili)
    {
        var idler = SeciliIdler(secili);
        if (idler.Count == 0) { Durum = "Toplu işlem için en az 1 ürün seçin."; return; }
        var dialog = new TopluPasiflikDialog(idler.Count) { Owner = Application.Current.MainWindow };
        if (dialog.ShowDialog() != true) return;
        try
        {
            // Builds one request per id. Besides the id, each gets a fresh Guid, and the other
            // fields are fixed values (zeros, Adet unit, retail KDV, Ekle mode).
            var istekler = idler.Select(id => new UrunKaydetIstegi(
                    id, Guid.NewGuid(), null, null, null, null, 0, 0, 0, AnaBirimIdleri.Adet,
                    KdvOrani.PerakendeKdvYuzde, AktarimModu.Ekle, null))
                .ToList();
            // The dialog reports the active state, so it is negated to give the passive flag the
            // service takes.
            var sayi = await _yonetici.Hizmet<UrunAktarimServisi>().TopluPasiflikGuncelleAsync(istekler, !dialog.Aktif);
            Durum = $"{sayi} ürün {(dialog.Aktif ? "aktif" : "pasif")} yapıldı.";
            await YenileAsync();
        }
        catch (Exception ex) { Durum = $"Toplu pasiflik güncelleme başarısız: {ex.Message}"; }
    }

    [RelayCommand]
    private async Task TopluSilAsync(System.Collections.IList? secili)
    {
        var idler = SeciliIdler(secili);
        if (idler.Count == 0) { Durum = "Toplu işlem için en az 1 ürün seçin."; return; }
        // Anything other than OK, including closing the box, cancels the deletion.
        if (MessageBox.Show(
                $"Seçili {idler.Count} ürün kalıcı olarak silinecek.\nFaturalarda, sipariş kayıtlarında, reçetelerde veya fiyat listelerinde kullanılan ürünler korunur (pasife alınır).\n\nPlanlanmış toplu fiyat/KDV değişikliği olan ürünler de korunur.\n\nDevam edilsin mi?",
                "Ürünleri Sil (Toplu Silme)", MessageBoxButton.OKCancel,
                MessageBoxImage.Warning) != MessageBoxResult.OK)
            return;
        try
        {
            // Operator.Kim is passed as the user performing the deletion. The returned count is
            // what the status reports.
            var sayi = await _yonetici.Hizmet<UrunAktarimServisi>().TopluSilAsync(Operator.Kim, idler);
            Durum = $"{sayi} ürün silindi (kullanılanlar korunup pasife alındı).";
            await YenileAsync();
        }
        catch (Exception ex) { Durum = $"Toplu silme başarısız: {ex.Message}"; }
    }

    /// <summary>
    /// Produces an internal barcode for the form. It starts an id sequence under the data path and
    /// derives the code from it with BarkodTohumu.Uret.
    /// </summary>
    [RelayCommand]
    private async Task DahiliBarkodUretAsync()
    {
        try
        {
            var idTemposu = await _yonetici.Ornek<VersiyonYoneticisi>().IdAkisiBaslatAsync(_yonetici.VeriYolu);
            // On failure DahiliBarkod keeps its previous value and only the status changes.
            DahiliBarkod = BarkodTohumu.Uret(idTemposu);
        }
        catch (Exception ex) { Durum = $"Dahili barkod üretilemedi: {ex.Message}"; }
    }

    /// <summary>
    /// Prepares an empty form without awaiting it, so the command returns at once.
    /// </summary>
    [RelayCommand]
    private void YeniUrun() => _ = FormuHazirlaAsync();

    /// <summary>
    /// Reads the "UrunKaydedildiOlaylariAcik" parameter (defaulting to true) to choose which label
    /// the token check shows.
    /// </summary>
    [RelayCommand]
    private async Task KaydetAsync()
    {
        var fiyatVeOlaylar = await _yonetici.Ornek<ParametreAyarlari>().Belirtilmisse(
            Operator.Kim, "UrunKaydedildiOlaylariAcik", true);
        // If the token check fails, nothing is saved and no status is written.
        if (!await _yonetici.Ornek<VersiyonYoneticisi>().KritikIslemTokenKontroluAsync(
                _yonetici.VeriYolu,
                "UrunKaydedildiOlaylariAcik",
                fiyatVeOlaylar ? "Ürün Fiyat Değiştirme" : "Ürün Olayları",
                true,
                "Ürünleri kaydet"))
            return;
        // The false argument saves and keeps the current product in the form; the sibling command
        // below passes true.
        await KaydetAsync(false);
    }

    /// <summary>
    /// Same token check as KaydetAsync, then saves with true so a new product form follows.
    /// </summary>
    [RelayCommand]
    private async Task KaydetVeYeniAsync()
    {
        var fiyatVeOlaylar = await _yonetici.Ornek<ParametreAyarlari>().Belirtilmisse(
            Operator.Kim, "UrunKaydedildiOlaylariAcik", true);
        if (!await _yonetici.Ornek<VersiyonYoneticisi>().KritikIslemTokenKontroluAsync(
                _yonetici.VeriYolu,
                "UrunKaydedildiOlaylariAcik",
                fiyatVeOlaylar ? "Ürün Fiyat Değiştirme" : "Ürün Olayları",
                true,
                "Ürünleri kaydet"))
            return;
        await KaydetAsync(true);
    }

    // ==================================================================
    [RelayCommand]
    private async Task FiyatGuncelleAsync()
    {
        // The dialog is built for a single product and opens before the selection is checked, so
        // with nothing selected the user fills it in and then sees the status message.
        var dialog = new TopluFiyatDialog(1) { Owner = Application.Current.MainWindow };
        if (dialog.ShowDialog() != true) return;
        var idler = SeciliIdler();
        if (idler.Count == 0)
        {
            Durum = "Güncellenecek ürün seçili değil — listeden bir ürün seçin.";
            return;
        }

        // The lambda adapts TopluFiyatGuncelleAsync to the delegate shape TopluIslemUygula
        // expects, pairing the results with a null BekleyenAktarimIstegi.
        await TopluIslemUygula(
            idler,
            async (servis, urunIdleri, islemYapan, dosya) =>
            {
                var sonuclar = await servis.TopluFiyatGuncelleAsync(urunIdleri, islemYapan, dialog.TedarikciId, dialog.PerakendeYuzde, dialog.KdvOran, dialog.Yuvarla10);
                return (sonuclar, (BekleyenAktarimIstegi?)null);
            });
    }

    /// <summary>
    /// Adds a typed or scanned barcode to the product's barcode list. It can split composite
    /// barcodes into rows and defers a same-barcode, different-price copy until it is confirmed.
    /// </summary>
    [RelayCommand]
    private async Task BarkodEkleAsync()
    {
        // Barcode text is trimmed, and whitespace-only input is treated as empty.
        var barkod = (BarkodMetni ?? string.Empty).Trim();
        if (barkod.Length == 0)
        {
            Durum = "Eklemek için bir barkod yazın.";
            return;
        }

        // A failed parse leaves 0, which is raised to 1. For example, "abc" gives 1, "-3" gives 1
        // and "4" gives 4.
        int.TryParse((BarkodCarpanMetni ?? "1").Trim(), out var carpan);
        if (carpan < 1) carpan = 1;

        // A special price is kept only when it parses and is above zero; blank, "0" or invalid
        // text leaves it null.
        decimal? ozelFiyat = null;
        var fiyatMetni = (BarkodOzelFiyatMetni ?? string.Empty).Trim();
        if (fiyatMetni.Length > 0 && Yardimci.DecimalAyristir(fiyatMetni, out var fiyatDegeri) && fiyatDegeri > 0)
            ozelFiyat = fiyatDegeri;

        // A barcode already in the list, compared without price, is rejected here before any other
        // check.
        if (KirpmaVarligi.AyniBarkodVarMi(Barkodlar, barkod, fiyatKarsilastir: false, null))
        {
            Durum = $"Barkod zaten ekli: {barkod}";
            return;
        }

        // True when a price-aware match exists and that exact barcode, price and multiplier
        // combination is not in _fiyatliKopyaOnaylananBarkodlar. A null approval list counts as
        // not approved.
        var fiyatliKopyaBekleniyor =
            KirpmaVarligi.AyniBarkodVarMi(Barkodlar, barkod, fiyatKarsilastir: true, ozelFiyat)
            && !(_fiyatliKopyaOnaylananBarkodlar?.Any(o =>
                    o.barkod == barkod && o.ozelFiyat == ozelFiyat && o.carpan == carpan) ?? false);

        // Composite parsing runs only when fast reading is on and KirpmaVarligi recognises the
        // text as a composite barcode. Otherwise the text is added as one row.
        if (HizliBarkodOku && KirpmaVarligi.BilesimBarkodMu(barkod))
        {
            // BilesimAyristir receives the quantity cache by ref, so parsing can update
            // _miktarKirpmaOnbellegi for later scans.
            var satirlar = KirpmaVarligi.BilesimAyristir(barkod, ref _miktarKirpmaOnbellegi);
            // No rows parsed: the scan is logged as HataliBoyut, and execution falls through to
            // clear the inputs.
            if (satirlar.Count == 0)
            {
                if (fiyatliKopyaBekleniyor)
                    Durum = "Bileşim barkod okundu; aynı barkoddan farklı fiyatlı iki ayrı satır olmasın diye el girişlisi beklemede. Eklemek için yeniden okutun ya da Ekle'ye basın.";
                else
                    Durum = "Bileşim barkod okundu; toplamı tamsayı ürün eder bir satır üretmedi — yalnız çarpan kadar.";
                BarkodOkumaNotuYaz(barkod, BarkodOkumaSonucu.HataliBoyut);
            }
            else
            {
                // Rows with a special price come first, then shorter barcodes, then ordinal order.
                // The first row not already listed is added and the method returns, so each scan
                // adds at most one row.
                foreach (var satir in satirlar.OrderByDescending(s => s.OzelFiyat.HasValue)
                                              .ThenBy(s => s.Barkod.Length)
                                              .ThenBy(s => s.Barkod, StringComparer.Ordinal))
                {
                    if (KirpmaVarligi.AyniBarkodVarMi(Barkodlar, satir.Barkod, fiyatKarsilastir: false, null))
                        continue;
                    var fiyatliKopyaYeni =
                        KirpmaVarligi.AyniBarkodVarMi(Barkodlar, satir.Barkod, fiyatKarsilastir: true, satir.OzelFiyat)
                        && !(_fiyatliKopyaOnaylananBarkodlar?.Any(o =>
                                o.barkod == satir.Barkod && o.ozelFiyat == satir.OzelFiyat && o.carpan == satir.Carpan) ?? false);
                    // EkleVeTemizle adds the row with its own parsed multiplier and price, not the
                    // values typed in the form.
                    EkleVeTemizle(new BarkodSatiri(Guid.NewGuid(), satir.Barkod, satir.Carpan, satir.OzelFiyat));
                    Durum = fiyatliKopyaYeni
                        ? "Bileşim barkod okundu; el girişlisi kaydet'te onaylanacak."
                        : $"Bileşim barkod okundu: {barkod}";
                    BarkodOkumaNotuYaz(barkod, BarkodOkumaSonucu.Eklendi);
                    // This early return skips the input reset at the end of the method.
                    return;
                }
                // Reached when every parsed row was already present.
                Durum = fiyatliKopyaBekleniyor
                    ? "Bileşim barkod okundu; aynı barkoddan farklı fiyatlı iki ayrı satır olmasın diye el girişlisi beklemede. Eklemek için yeniden okutun ya da Ekle'ye basın."
                    : $"Bileşim barkod zaten ekli: {barkod}";
                // A pending priced copy is logged as Eklendi; otherwise the scan is logged as
                // Yinelenen.
                BarkodOkumaNotuYaz(barkod, fiyatliKopyaBekleniyor ? BarkodOkumaSonucu.Eklendi : BarkodOkumaSonucu.Yinelenen);
            }
        }
        else
        {
            // The status is set before the row is added, and the pending-copy text is chosen from
            // the check made above.
            Durum = fiyatliKopyaBekleniyor
                ? "Aynı barkoddan farklı fiyatlı iki ayrı satır olmasın diye el girişlisi beklemede. Eklemek için yeniden okutun ya da Ekle'ye basın."
                : $"Barkod eklendi: {barkod}";
            // The non-composite row carries the typed multiplier and the special price, which is
            // null when none was given.
            AyrimYazilmadanOnceEkle(new BarkodSatiri(Guid.NewGuid(), barkod, carpan, ozelFiyat));
        }

        // Resets the inputs for the next scan, with the multiplier back to its default of "1".
        BarkodMetni = string.Empty;
        BarkodOzelFiyatMetni = string.Empty;
        BarkodCarpanMetni = "1";
    }

    /// <summary>
    /// A null row is ignored. The barcode text is taken before removal so the status can still name
    /// it.
    /// </summary>
    [RelayCommand]
    private async Task BarkodKaldirAsync(BarkodSatiri? satir)
    {
        if (satir is null) return;
        var eskiBarkod = satir.Barkod;

        // Status is written only when the row was actually in Barkodlar and got removed.
        if (Barkodlar.Remove(satir))
            Durum = $"Barkod kaldırıldı: {eskiBarkod}";
    }

    [RelayCommand]
    private void KafeRenkSec(string? renk)
    {
        // A blank or null colour leaves FormKafeRengi unchanged.
        if (!string.IsNullOrWhiteSpace(renk)) FormKafeRengi = renk;
    }

    /// <summary>
    /// Sends the selected products to the cafe menu through the cafe output window, then optionally
    /// queues label printing. There is no catch in this method, so failures are not turned into
    /// status text.
    /// </summary>
    [RelayCommand]
    private async Task SeciliUrunleriKafeyeAktarAsync(System.Collections.IList? secili)
    {
        var idler = SeciliIdler(secili);
        if (idler.Count == 0)
        {
            Durum = "Önce kafe menüsüne aktarılacak ürünleri seçin.";
            return;
        }

        // Reads the notification percentage for cafe menu transfers, defaulting to 0; any value
        // above zero means the menu files will be updated.
        var bildirimYuzdesi = await _yonetici.Ornek<ParametreAyarlari>().Belirtilmisse(
            Operator.Kim, "KafeMenuAktarimBildirimYuzdesi", 0);
        var kafeMenusuDegisecek = bildirimYuzdesi > 0;

        // At 0% the user must confirm before the window opens; cancelling ends the command with no
        // status change.
        if (!kafeMenusuDegisecek)
        {
            if (MessageBox.Show(
                    "Seçilen üründe otomatik kafe menüsü bildirimi %0 olarak ayarlı.\nYine de konum alınacaksa kafeye ekleme pencereyi açılsın mı?",
                    "Kafe Bildirimi Kapalı", MessageBoxButton.OKCancel,
                    MessageBoxImage.Information) != MessageBoxResult.OK)
                return;
        }

        // Passed into the window so it can fill in Karsilik, which is read after the window
        // returns.
        var kafeCtx = new KafeMenuBildirimDialog.KarsiliklyiAyir();
        // A new KafeMenuUrun with only a fresh Id is passed along with all the selected ids, and
        // toplu marks this as a bulk transfer.
        var (servis, katalog) = await KafeCiktiPenceresiAcAsync(new Persistans.KafeMenuUrun
        {
            Id = Guid.NewGuid()
        }, idler, toplu: true, karsilikCtx: kafeCtx);
        // Either result being null means the window was closed without completing.
        if (servis is null || katalog is null)
        {
            Durum = "Toplu kafeye aktarma kapatıldı.";
            return;
        }

        // When Ayrilsin is set, both the places and positions tasks are awaited before printing is
        // queued, and printing is queued only if a Baslatici was supplied.
        if (kafeCtx.Karsilik.Ayrilsin)
        {
            await Task.WhenAll(kafeCtx.Karsilik.YerlerTamam, kafeCtx.Karsilik.KonumlarTamam);
            if (kafeCtx.Karsilik.Baslatici is not null)
                await _yonetici.Ornek<EtiketYazdirmaServisi>().EtiketTopluYazdirKuyrugaAsync(
                    kafeCtx.Karsilik.Baslatici,
                    kafeCtx.Karsilik.SablonAdlari,
                    kafeCtx.Karsilik.YazicilariAl());
        }

        // The first status text is replaced by the next assignment right away; the final text
        // depends on whether the menu files were to change.
        Durum = kafeMenusuDegisecek ? "Bildirim dosyaları güncelleniyor..." : "Kafe ayarları kaydediliyor...";
        Durum = kafeMenusuDegisecek
            ? "Seçilen ürünler kafe bildirim dosyalarına gönderildi."
            : "Seçilen ürünlerin kafe ayarları kaydedildi.";
        await YenileAsync();
    }

    [RelayCommand]
    private async Task YeniKategoriAsync()
    {
        // Only the ad part of the returned tuple is used; a blank name cancels without a message.
        var ad = Yardimci.MetniIste("Yeni Kategori / Grup", "Yeni kategori adı:").ad;
        if (string.IsNullOrWhiteSpace(ad)) return;
        try
        {
            await _yonetici.Ornek<KatalogServisi<KatalogKategori, PtKategori>>().OlusturAsync(ad);
            // Looks the new category up by name, taking at most one result, so the refreshed list
            // can preselect it. With no match, null is passed and nothing is preselected.
            var kayitlar = await _yonetici.Ornek<KatalogServisi<KatalogKategori, PtKategori>>().AraAsync(ad, false, 0, 1);
            await KategorileriDoldurAsync(kayitlar.FirstOrDefault()?.Id);
            Durum = $"Kategori eklendi: {ad}";
        }
        catch (Exception ex) { Durum = $"Kategori eklenemedi: {ex.Message}"; }
    }

    [RelayCommand]
    private async Task OzellikleriKaydetAsync()
    {
        // Options apply only to these two product types, compared as exact strings.
        if (FormUrunTipi != "Paket" && FormUrunTipi != "Üretim Siparişli")
        {
            Durum = "Önce ürün tipini Paket veya Üretim Siparişli seçin; sonra müşteri seçimlerini tanımlayın.";
            return;
        }

        // Same parameter and token check as the product save, with its own action label.
        var fiyatVeOlaylar = await _yonetici.Ornek<ParametreAyarlari>().Belirtilmisse(
            Operator.Kim, "UrunKaydedildiOlaylariAcik", true);
        if (!await _yonetici.Ornek<VersiyonYoneticisi>().KritikIslemTokenKontroluAsync(
                _yonetici.VeriYolu,
                "UrunKaydedildiOlaylariAcik",
                fiyatVeOlaylar ? "Ürün Fiyat Değiştirme" : "Ürün Olayları",
                true,
                "Ürün özelliklerini kaydet"))
            return;

        try
        {
            var servis = _yonetici.Hizmet<UrunOzellikServisi>();
            // Maps each option row including Malzemesiz and PorsiyonKatsayisi, which are set after
            // construction.
            var kayitlar = Ozellikler.Select(o => new OzellikSatiri(o.Id, o.GrupAdi, o.Ad, o.EkFiyat, o.Aktif)
            {
                Malzemesiz = o.Malzemesiz,
                PorsiyonKatsayisi = o.PorsiyonKatsayisi
            }).ToList();
            // The product name is used as the option group's name.
            var sonuc = await servis.GrubuKaydetAsync(Operator.Kim, FormUrunAdi, kayitlar);
            // Reports the counts of added, updated and passivated options returned by the service,
            // then reloads the options.
            Durum = $"{sonuc.Grup.Ad}: {sonuc.EklenenSeceneksayisi} yeni seçenek eklendi, {sonuc.GuncellenenSeceneksayisi} seçenek güncellendi, {sonuc.PasifEdilenSeceneksayisi} eski seçenek pasife alındı.";
            await OzellikleriYenileAsync();
        }
        catch (Exception ex) { Durum = $"Ürün özellikleri kaydedilemedi: {ex.Message}"; }
    }

    [RelayCommand]
    private void ReceteSatirEkle()
    {
        if (SeciliReceteMalzemesi is null) return;
        // Contains stops the same ingredient from being added twice; a repeat pick is ignored
        // without a status message.
        if (ReceteMalzemeListesi.Contains(SeciliReceteMalzemesi)) return;
        ReceteMalzemeListesi.Add(SeciliReceteMalzemesi);
        ReceteDegisti = true;
        Durum = $"Reçeteye eklendi: {SeciliReceteMalzemesi.Ad}";
    }

    [RelayCommand]
    private void ReceteSatirSil(ReceteSatirGorunumu? satir)
    {
        if (satir is null) return;
        // ReceteDegisti is set even when the row was not in the list, because the Remove result is
        // not checked.
        ReceteMalzemeListesi.Remove(satir);
        ReceteDegisti = true;
    }

    [RelayCommand]
    private async Task ReceteKaydetAsync()
    {
        // Needs both a product in the form and a selected mode; the pattern also extracts the mode
        // value into mod.
        if (DuzenlenenUrunId is null || SeciliReceteModu?.Deger is not { } mod)
        {
            Durum = "Önce reçetesi düzenlenecek ürünü seçin.";
            return;
        }

        // Takes a snapshot of the recipe items so the saved list and the count in the status
        // match.
        var kalemler = ReceteMalzemeListesi.Select(g => g.Kalem).ToList();

        try
        {
            await _yonetici.Hizmet<ReceteServisi>().KaydetAsync(new ReceteKaydetIstegi(
                Operator.Kim, DuzenlenenUrunId.Value, mod, kalemler));
            // The unsaved flag is cleared only after the service call succeeds.
            ReceteDegisti = false;
            // The mode suffix appears only for DogrudanFinisSatar.
            Durum = $"'{FormUrunAdi}' reçetesi kaydedildi ({kalemler.Count} hammadde/malzeme{(mod == ReceteStokModu.DogrudanFinisSatar ? ", dolaylı hammadde anlık düşüm modu" : "")}).";
            await RecetelileriYenileAsync();
        }
        catch (Exception ex) { Durum = $"Reçete kaydedilemedi: {ex.Message}"; }
    }

    [RelayCommand]
    private async Task ResimSecAsync()
    {
        // Only JPEG files are offered, and only a single file can be picked.
        var dlg = new OpenFileDialog
        {
            Title = "Ürün Fotoğrafı Seç",
            Filter = "JPEG (*.jpg, *.jpeg)|*.jpg;*.jpeg",
            InitialDirectory = DosyaDialogu.SonKlasor("urunResim"),
            Multiselect = false
        };
        if (dlg.ShowDialog() != true) return;
        DosyaDialogu.Hatirla("urunResim", dlg.FileName);

        try
        {
            var resimHostu = _yonetici.Ornek<Persistans.ResimHostingServisi>();
            byte[] icerik;
            // If optimisation throws for any reason, the raw file bytes are used instead; a failed
            // raw read then falls to the outer catch.
            try
            {
                icerik = await resimHostu.DosyaOkuVeOptimizeEtAsync(dlg.FileName);
            }
            catch
            {
                icerik = await File.ReadAllBytesAsync(dlg.FileName);
            }
            // The image is only held in the form here; nothing in this method writes it to
            // storage.
            FormResim = icerik;
            // Size is shown with integer division, so 1500 bytes shows as 1 KB and anything under
            // 1024 bytes shows as 0 KB.
            Durum = $"'{Path.GetFileName(dlg.FileName)}' ({icerik.Length / 1024} KB) ürün resmi olarak eklendi.";
        }
        catch (Exception ex) { Durum = $"Fotoğraf seçilemedi: {ex.Message}"; }
    }

    [RelayCommand]
    private async Task ResimKaldirAsync()
    {
        // For an unsaved product or a form without an image, the picture is just cleared locally
        // and no service is called.
        if (DuzenlenenUrunId is not { } id || FormResim is null) { FormResim = null; return; }
        try
        {
            // On failure the catch leaves FormResim as it was, so the form still shows the image
            // that could not be deleted.
            await _yonetici.Hizmet<ResimServisi>().SilAsync(Operator.Kim, id);
            FormResim = null;
            Durum = $"'{FormUrunAdi}' adlı ürünün fotoğrafı silindi.";
        }
        catch (Exception ex) { Durum = $"Fotoğraf silinemedi: {ex.Message}"; }
    }
}
