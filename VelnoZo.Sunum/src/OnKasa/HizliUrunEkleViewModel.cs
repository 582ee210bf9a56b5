/*
 * Lets the cashier define a product for a barcode with no match without leaving the checkout
 * screen. YukleAsync fills the unit, VAT and category choice lists and picks defaults. The view
 * binds the inputs, and KaydetAsync checks them before TanimlaAsync passes a request to
 * UrunServisi on a fresh DbContext. If the service demands manager approval, the approver's id is
 * kept in a field and the same request is sent again. On success the view is asked to close
 * through KapatmaIstendi.
 */
using System.Collections.ObjectModel;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.OnKasa;

/// <summary>
/// Kasada okunan barkod sistemde yoksa ekranı kapatmadan ürünü tanımlamaya yarar. Okunan barkod (<see cref="Barkod"/>)
/// ad/fiyat/birim/KDV/kategoriyle birlikte kaydedilir.
/// </summary>
public sealed partial class HizliUrunEkleViewModel : ObservableObject
{
    private readonly IDbContextFactory<PosDbContext> _fabrika;
    private readonly KasaOturumu _oturum;
    private readonly IYoneticiOnayiSaglayici _onay;
    private readonly TimeProvider _zaman;
    /// <summary>
    /// Holds the approver's id only between a granted approval and the retry. Every outcome of
    /// KaydetAsync clears it, so a later save never reuses an old approval.
    /// </summary>
    private Guid? _onaylayanId;
    /// <summary>
    /// Re-entry guard: while a save is running, another KaydetAsync call returns false at once.
    /// This matters when Enter is pressed twice.
    /// </summary>
    private bool _kaydediliyor;

    public ObservableCollection<SecenekSatiri> Birimler { get; } = [];
    public ObservableCollection<SecenekSatiri> KdvOranlari { get; } = [];
    public ObservableCollection<SecenekSatiri> Kategoriler { get; } = [];

    [ObservableProperty] private string _ad = string.Empty;
    [ObservableProperty] private string _satisFiyatiMetni = string.Empty;
    [ObservableProperty] private SecenekSatiri? _seciliBirim;
    [ObservableProperty] private SecenekSatiri? _seciliKdv;
    [ObservableProperty] private SecenekSatiri? _seciliKategori;
    [ObservableProperty] private string _mesaj = "Ürün adını ve satış fiyatını girip Enter'a basın.";
    [ObservableProperty] private bool _hataVar;
    [ObservableProperty] private bool _mesgul;
    [ObservableProperty] private Guid? _kaydedilenUrunId;

    public HizliUrunEkleViewModel(IDbContextFactory<PosDbContext> fabrika, KasaOturumu oturum,
        IYoneticiOnayiSaglayici onay, string barkod, TimeProvider? zaman = null)
    {
        _fabrika = fabrika ?? throw new ArgumentNullException(nameof(fabrika));
        _oturum = oturum ?? throw new ArgumentNullException(nameof(oturum));
        _onay = onay ?? throw new ArgumentNullException(nameof(onay));
        _zaman = zaman ?? TimeProvider.System;
        Barkod = (barkod ?? string.Empty).Trim();
        // Created once per instance and sent with every TanimlaAsync call, including the retry
        // after approval.
        IstekId = UuidV7.Yeni();
    }

    /// <summary>Tarayıcıdan okunan barkod (salt okunur, kırpılmış).</summary>
    public string Barkod { get; }

    public Guid IstekId { get; }

    /// <summary>Görünüm bu olayı dinler; pencereyi kapatmak ViewModel'in işi değildir.</summary>
    public event EventHandler? KapatmaIstendi;

    /// <summary>Birim/KDV/kategori listelerini ve varsayılanları kendi DbContext'i ile yükler.</summary>
    public async Task YukleAsync()
    {
        try
        {
            // Each load opens its own context and disposes it when the method ends.
            await using PosDbContext baglam = await _fabrika.CreateDbContextAsync();

            var birimler = await baglam.Birimler.AsNoTracking()
                .Select(b => new { b.Id, b.Ad, b.KisaAd })
                .ToListAsync();
            var kdvler = await baglam.KdvOranlari.AsNoTracking()
                .Where(k => k.Aktif)
                .Select(k => new { k.Id, k.Ad, k.Oran })
                .ToListAsync();
            var kategoriler = await baglam.Kategoriler.AsNoTracking()
                .Select(k => new { k.Id, k.Ad, k.SiraNo })
                .ToListAsync();

            // The lists are cleared only after all three queries succeed, so a failed read leaves
            // the previous contents as they were.
            Birimler.Clear();
            foreach (var b in birimler.OrderBy(b => b.Ad, TurkceArama.Siralayici))
                Birimler.Add(new SecenekSatiri(b.Id, $"{b.Ad} ({b.KisaAd})"));

            KdvOranlari.Clear();
            foreach (var k in kdvler.OrderBy(k => k.Oran))
                KdvOranlari.Add(new SecenekSatiri(k.Id, k.Ad));

            Kategoriler.Clear();
            // The null-Id entry is kept at index 0, so "no category" is always selectable. It
            // reaches the request as a null KategoriId.
            Kategoriler.Add(new SecenekSatiri(null, "(Kategorisiz)"));
            foreach (var k in kategoriler.OrderBy(k => k.SiraNo).ThenBy(k => k.Ad, TurkceArama.Siralayici))
                Kategoriler.Add(new SecenekSatiri(k.Id, k.Ad));

            // Varsayılanlar: adet ve %20 KDV; yoksa ilk birim ve en yüksek KDV oranı.
            var adet = birimler.FirstOrDefault(b => TurkceArama.Normallestir(b.Ad) == "adet");
            // If no unit normalizes to "adet", the first unit in sorted order is used. The
            // selection is null when there are no units.
            SeciliBirim = Birimler.FirstOrDefault(b => adet is not null && b.Id == adet.Id) ?? Birimler.FirstOrDefault();
            // The rate 2000 is matched as the 20% default named in the comment above. Otherwise
            // the highest active rate is used: for rates 0, 100 and 1000, the 1000 row is chosen.
            // With no active rates the result is null.
            var kdv20 = kdvler.FirstOrDefault(k => k.Oran == 2000)
                ?? kdvler.OrderByDescending(k => k.Oran).FirstOrDefault();
            SeciliKdv = KdvOranlari.FirstOrDefault(k => kdv20 is not null && k.Id == kdv20.Id);
            SeciliKategori = Kategoriler[0];

            // With an empty list the matching selection stays null, so KaydetAsync stops at its
            // selection checks.
            if (Birimler.Count == 0 || KdvOranlari.Count == 0)
                MesajVer("Tanımlı birim ya da etkin KDV oranı yok; ürün yönetim panelinden tanımlanmalı.", hata: true);
        }
        catch (Exception ex)
        {
            MesajVer($"Tanım bilgileri okunamadı: {ex.Message}", hata: true);
        }
    }

    /// <summary>Girdileri doğrulayıp ürünü tanımlar; hata kullanıcıya mesaj olarak verilir.</summary>
    public async Task<bool> KaydetAsync()
    {
        // A save already in progress makes this call return false without changing the message.
        if (_kaydediliyor) return false;
        var ad = Ad?.Trim() ?? string.Empty;
        if (ad.Length == 0) { MesajVer("Ürün adı boş bırakılamaz.", hata: true); return false; }
        if (!SecenekOkuyucu.TamPozitif(SatisFiyatiMetni, out long fiyat))
        { MesajVer("Satış fiyatı TL cinsinden ve pozitif girilmeli (ör. 12,50).", hata: true); return false; }
        // The pattern passes only when a row is selected and its Id is non-null.
        if (SeciliBirim is not { Id: Guid birimId }) { MesajVer("Birim seçilmedi.", hata: true); return false; }
        if (SeciliKdv is not { Id: Guid kdvId }) { MesajVer("KDV oranı seçilmedi.", hata: true); return false; }
        if (Barkod.Length == 0)
        { MesajVer("Barkod okunmadan ürün eklenemez (POS'ta barkodsuz ürün yok).", hata: true); return false; }

        _kaydediliyor = true;
        Mesgul = true;
        try
        {
            UrunTanimlamaSonucu sonuc;
            try
            {
                sonuc = await TanimlaAsync(ad, fiyat, birimId, kdvId);
            }
            catch (KatalogIslemException ex) when (ex.Kod == KatalogHataKodu.YoneticiOnayiGerekli)
            {
                // Yönetici onayı gerekiyorsa onay alınıp istek aynı istek kimliğiyle yeniden gönderilir.
                _onaylayanId = await _onay.OnayIsteAsync(ex.Message, Yetki.UrunYonetimi)
                    ?? throw new KatalogIslemException(ex.Kod, ex.Message + " (onay verilmedi)");
                // The retry carries _onaylayanId through TanimlaAsync. If the retry throws, it is
                // not caught by this filter and goes to the outer handlers. A refused approval
                // (null) throws a KatalogIslemException that the outer handler shows with "(onay
                // verilmedi)" appended.
                sonuc = await TanimlaAsync(ad, fiyat, birimId, kdvId);
            }

            // When the service reports the product as already recorded, no new id is published.
            KaydedilenUrunId = sonuc.ZatenKayitliydi ? null : sonuc.UrunId;
            _onaylayanId = null;
            MesajVer(sonuc.ZatenKayitliydi ? "Bu ürün zaten tanımlanmış (Ö1: Enter iki kez basıldı korunarak tek kayıt)." : $"\"{ad}\" tanımlandı.", hata: false);
            // Only a successful save asks the view to close. Every failure keeps the window open
            // and shows the error instead.
            KapatmaIstendi?.Invoke(this, EventArgs.Empty);
            return true;
        }
        catch (KatalogIslemException ex)
        {
            MesajVer(ex.Message, hata: true);
            _onaylayanId = null;
            return false;
        }
        catch (Exception ex)
        {
            MesajVer($"Ürün tanımlanamadı: {ex.Message}", hata: true);
            _onaylayanId = null;
            return false;
        }
        finally
        {
            // Runs on every path, so the guard and the busy flag are always released.
            _kaydediliyor = false;
            Mesgul = false;
        }
    }

    private async Task<UrunTanimlamaSonucu> TanimlaAsync(string ad, long fiyat, Guid birimId, Guid kdvId)
    {
        await using PosDbContext baglam = await _fabrika.CreateDbContextAsync();
        // The selected category is read at send time, so the retry uses whatever is selected then.
        return await new UrunServisi(baglam, _zaman).UrunTanimlaAsync(new UrunTanimlaIstegi
        {
            IstekId = IstekId,
            PersonelId = _oturum.PersonelId,
            OnaylayanPersonelId = _onaylayanId,
            Ad = ad,
            KategoriId = SeciliKategori?.Id,
            BirimId = birimId,
            KdvOraniId = kdvId,
            SatisFiyati = fiyat,
            Barkodlar = [new BarkodGirdisi { Barkod = Barkod }], // salt okunur, zaten trim'li (Barkod özelliği)
        });
    }

    /// <summary>
    /// Each message also sets HataVar, so the error state always matches the latest text.
    /// </summary>
    private void MesajVer(string mesaj, bool hata)
    {
        Mesaj = mesaj;
        HataVar = hata;
    }
}
