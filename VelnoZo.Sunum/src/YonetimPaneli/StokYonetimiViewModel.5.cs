/*
 * Holds the bindable state and commands for the stock update, goods receipt, correction and
 * critical-stock tabs. Most commands hand off to the panel objects (KabulPaneli, DuzeltmePaneli,
 * GuncellePaneli) or to async helpers. Toolkit-generated change hooks re-run the matching filter
 * whenever a search text, category filter or critical-only flag changes. The category hooks skip
 * filtering while _stokKategorileriDolduruluyor is set, so refilling the category lists does not
 * trigger a filter pass for each intermediate value.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Win32;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Mal kabul, düzeltme ve stok güncelleme sekmelerinin durumunu taşıyan ViewModel.
/// </summary>
public sealed partial class StokYonetimiViewModel : YonetimBolumu
{
    // Stok/Fiyat Güncelle.
    [ObservableProperty]
    private string _stokAramaMetni = "";

    [ObservableProperty]
    private string _stokKategoriFiltresi = TumKategoriler;

    [ObservableProperty]
    private bool _yalnizKritikler;

    [ObservableProperty]
    private StokGuncelleSatiri? _seciliStokSatiri;

    [ObservableProperty]
    private string _topluMiktarMetni = "0";

    [ObservableProperty]
    private string _topluGerekce = "";

    [ObservableProperty]
    private string _seciliSayisiMetni = "Seçili ürün yok";

    [ObservableProperty]
    private string _hizliMiktarAyarMetni = "";

    [ObservableProperty]
    private bool _yeniTedarikciAcik;

    [ObservableProperty]
    private string _yeniTedarikciAdi = "";

    [ObservableProperty]
    private string _yeniTedarikciTelefon = "";

    [ObservableProperty]
    private string _yeniTedarikciVergiNo = "";

    /// <summary>
    /// Changing the open document also raises a change for BelgeAcik, so bindings that depend on it
    /// refresh together with AcikBelge.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(BelgeAcik))]
    private MalKabulBelgesiGorunumu? _acikBelge;

    // Kritik stok.
    [ObservableProperty]
    private string _kritikAramaMetni = "";

    [ObservableProperty]
    private string? _kritikKategoriFiltresi = TumKategoriler;

    [ObservableProperty]
    private string _kritikOzetMetni = "";

    [RelayCommand]
    private Task AlisExcelAktarAsync() => ExceleAktarAsync("Alış listesi.xlsx",
        alan => ExcelRaporlari.AlisListesiOlustur(alan.Satirlar, alan.KalinlastirilanSayfa));

    [RelayCommand]
    private void KabulTumunuIsaretle()
    {
        // Sets BasildiMi on every row of the receipt input; the next command clears it the same
        // way.
        foreach (var satir in KabulPaneli.Girdi.Satirlar) satir.BasildiMi = true;
    }

    [RelayCommand]
    private void KabulIsaretleriTemizle()
    {
        foreach (var satir in KabulPaneli.Girdi.Satirlar) satir.BasildiMi = false;
    }

    partial void OnUrunAramaMetniChanged(string value) => AdaylariFiltrele();
    partial void OnSeciliAdayChanged(UrunOzeti? value)
    {
        if (value is not null)
        {
            KabulPaneli.Urun = value;
        }

        // Prefills the price only while the price box is blank and the product has a positive
        // purchase price, so a price the user already typed is never overwritten.
        if (value is not null && string.IsNullOrWhiteSpace(KabulFiyatMetni) && value.AlisFiyati > 0)
        {
            // Takes the rate off the purchase price with 10000 as the whole, then divides by 100
            // for two decimals in Turkish format; e.g. AlisFiyati 12000 and KdvOrani 2000 give
            // 12000*10000/12000 = 10000, shown as 100,00.
            var satisKalemi = value.AlisFiyati * 10000 / (10000 + value.KdvOrani);
            KabulFiyatMetni = (satisKalemi / 100m).ToString("0.00", Bicim.Tr);
        }
    }

    [RelayCommand]
    private void SatirEkle() => KabulPaneli.SatirEkle();

    [RelayCommand]
    private void SatirSil(MalKabulSatiriGorunumu? satir)
    {
        // The command parameter can be null, for example when no row is bound, so it is ignored.
        if (satir is not null) KabulPaneli.SatirSil(satir);
    }

    [RelayCommand]
    private Task MalKabulKaydetAsync() => KabulPaneli.KaydetAsync();

    [RelayCommand]
    private Task HareketleriGetirAsync() => HareketleriYukleAsync();

    [RelayCommand]
    private Task KritikStoklariYenileAsync() => KritikStoklariYukleAsync();

    [RelayCommand]
    private Task DuzeltAsync() => DuzeltmePaneli.DuzeltAsync();

    [RelayCommand]
    private Task FireZararRaporuAsync() => FireZararRaporuOlusturAsync();

    [RelayCommand]
    private Task FireZararPdfAsync() => PdfDisariAktarAsync("Fire-zarar kaydı.pdf",
        yol => PdfRaporlari.FireZararRaporuKaydet(Hareketler, yol));

    partial void OnDuzeltmeAramaMetniChanged(string value) => DuzeltmeAdaylariniFiltrele();
    partial void OnDuzeltmeKategoriFiltresiChanged(string value) => DuzeltmeAdaylariniFiltrele();

    [RelayCommand]
    private void TumunuSec()
    {
        // The count text is refreshed once after the loop rather than per row.
        foreach (var satir in StokSatirlari) satir.Secili = true;

        SeciliSayisiniGuncelle();
    }

    [RelayCommand]
    private void SecimiTemizle()
    {
        foreach (var satir in StokSatirlari) satir.Secili = false;

        SeciliSayisiniGuncelle();
    }

    [RelayCommand]
    private Task StokArtirAsync() => TopluHareketAsync(StokHareketTuru.Artir, ToplulukAraligi.Secili);

    [RelayCommand]
    private Task StokAzaltAsync() => TopluHareketAsync(StokHareketTuru.Azalt, ToplulukAraligi.Secili);

    [RelayCommand]
    private Task StokAyarlaAsync() => TopluHareketAsync(StokHareketTuru.Ayarla, ToplulukAraligi.Secili);

    [RelayCommand]
    private Task HizliMiktarlariKaydet() => HizliMiktarlariKaydetAsync();

    [RelayCommand]
    private Task HizliMiktarlariVarsayilanaDon() => HizliMiktarlariVarsayilanaDonAsync();

    partial void OnStokAramaMetniChanged(string value) => StokListesiniFiltrele();
    partial void OnStokKategoriFiltresiChanged(string value)
    {
        // Skips filtering while the category list is being refilled; the fill code is expected to
        // filter afterwards.
        if (!_stokKategorileriDolduruluyor) StokListesiniFiltrele();
    }

    partial void OnYalnizKritiklerChanged(bool value) => StokListesiniFiltrele();

    partial void OnSeciliStokSatiriChanged(StokGuncelleSatiri? value)
    {
        // The count text is updated even when the selection becomes null; the product is only
        // pushed to GuncellePaneli for a real row.
        SeciliSayisiniGuncelle();

        if (value is not null) GuncellePaneli.Urun = value.Urun;
    }

    partial void OnKritikAramaMetniChanged(string value) => KritikStoklariFiltrele();
    partial void OnKritikKategoriFiltresiChanged(string? value)
    {
        if (!_stokKategorileriDolduruluyor) KritikStoklariFiltrele();
    }

    [RelayCommand]
    private void YeniTedarikciAc()
    {
        // Starts the new-supplier form from the supplier name already typed in the update panel,
        // and clears phone and tax number so values from a previous open do not carry over.
        YeniTedarikciAdi = GuncellePaneli.TedarikciAdiMetni;
        YeniTedarikciTelefon = "";
        YeniTedarikciVergiNo = "";
        YeniTedarikciAcik = true;
    }

    [RelayCommand]
    private void YeniTedarikciVazgec() => YeniTedarikciAcik = false;

    [RelayCommand]
    private Task YeniTedarikciKaydetAsync() => YeniTedarikciKaydetClickAsync();
}
