/*
 * Reacts to changes of the product screen's generated observable properties. The list inputs
 * (search text, passive toggle, category filter and sort) re-run Filtrele, and choosing a row
 * opens that product. The price texts refresh the profit figures, and the kafe, QR and recipe
 * fields mark their section as changed. The flags _formYukleniyor, _kategoriFiltreleriDolduruluyor
 * and _receteYukleniyor keep programmatic fills from triggering the guarded reactions.
 */
using System.Collections;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text.Json;
using VelnoZo.Donanim;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Servisler.Stok;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QRCoder;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed partial class UrunYonetimiViewModel : YonetimBolumu
{
    private static readonly CultureInfo TrKultur = CultureInfo.GetCultureInfo("tr-TR");

    // ==================================================================
    // Liste + filtre durumu
    // ==================================================================

    partial void OnAramaMetniChanged(string value) => Filtrele();

    partial void OnPasifleriGosterChanged(bool value) => Filtrele();

    partial void OnSeciliUrunChanged(UrunListeSatiri? value)
    {
        // While the form is being filled the selection change is ignored, so loading a product
        // does not reopen it. The returned task is discarded, so the setter returns before
        // UrunAcAsync finishes.
        if (value is not null && !_formYukleniyor)
            _ = UrunAcAsync(value.UrunId);
    }

    // ==================================================================
    // Form alanları
    // ==================================================================

    partial void OnDuzenlenenUrunIdChanged(Guid? value)
    {
        // Clearing the edited id drops the form image, and ResimBekliyor is re-announced on every
        // id change so its bindings re-read it.
        if (value is null) FormResim = null;
        OnPropertyChanged(nameof(ResimBekliyor));
    }

    partial void OnFormHizliTusMetniChanged(string value) => OnPropertyChanged(nameof(FormFavori));

    partial void OnFormSatisFiyatiMetniChanged(string value) => KarBilgisiniYenile();

    partial void OnFormAlisFiyatiMetniChanged(string value) => KarBilgisiniYenile();

    /// <summary>
    /// Kafe fields mark the kafe section as changed, and KafeAyariniYukleAsync resets KafeDegisti
    /// to false after filling them.
    /// </summary>
    partial void OnFormKafeGosterChanged(bool value) => KafeDegistiIsaretle();

    partial void OnFormKafeKategoriChanged(KatalogSecenegi? value) => KafeDegistiIsaretle();

    partial void OnFormKafeRengiChanged(string value) => KafeDegistiIsaretle();

    partial void OnFormKafeSiraMetniChanged(string value) => KafeDegistiIsaretle();

    // ==================================================================
    // Kategori filtresi (liste üstü) + sıralama + toplu seçim
    // ==================================================================

    partial void OnSeciliKategoriFiltresiChanged(string? value)
    {
        // Skipped while the filter options are being refilled, so filling them does not filter the
        // list.
        if (!_kategoriFiltreleriDolduruluyor) Filtrele();
    }

    partial void OnSeciliSiralamaChanged(SecimOgesi<UrunSiralamasi>? value) => Filtrele();

    /// <summary>
    /// Static, so every instance shares one list of six label and value pairs.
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

    partial void OnFormQrGosterChanged(bool value) => QrDegistiIsaretle();

    partial void OnFormQrAciklamaChanged(string? value) => QrDegistiIsaretle();

    partial void OnFormQrEtiketlerChanged(string? value) => QrDegistiIsaretle();

    partial void OnFormTukendiChanged(bool value) => QrDegistiIsaretle();
    partial void OnFormIcindekilerChanged(string? value) => QrDegistiIsaretle();
    partial void OnFormKaloriMetniChanged(string? value) => QrDegistiIsaretle();

    // ==================================================================
    // Reçete
    // ==================================================================

    partial void OnSeciliReceteModuChanged(SecimOgesi<ReceteStokModu>? value)
    {
        // Loading a recipe changes the mode without marking the recipe as changed.
        if (!_receteYukleniyor) ReceteDegisti = true;
    }

    partial void OnMalzemeAramaMetniChanged(string value) => MalzemeleriFiltrele();
}
