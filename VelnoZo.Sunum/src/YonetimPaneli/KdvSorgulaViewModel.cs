using System.Collections.ObjectModel;
using VelnoZo.BulutIstemci;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// KDV Asistanı'nın liste üzerinden kullanılan yolu: bir ürün seçersiniz, asistan öneri
/// yürütür, oranı yönetici onayıyla ürüne uygularsınız.
/// </summary>
public sealed partial class KdvSorgulaViewModel : YonetimBolumu
{
    public const int AzamiSecenek = 50;

    public override string Baslik => "KDV Sorgula";

    public KdvAsistaniViewModel Asistan { get; }

    public KdvSorgulaViewModel(YonetimBaglami baglam) : base(baglam)
    {
        Asistan = new KdvAsistaniViewModel(
            baglam.KdvAsistani,
            baglam.Zaman,
            () => new KdvUrunBilgisi(UrunAdi, Kategori, Barkod),
            UrunuGuncelleAsync,
            baglam.Sistem is { } s ? s.DisAdresAc : null,
            "Sorgula",
            "Ürüne uygula");
    }

    private List<UrunOzeti> _tumUrunler = new();
    private List<KatalogSecenegi> _kdvSecenekleri = new();

    /// <summary>Listede gösterilen, arama metnine göre süzülmüş ürünler.</summary>
    public ObservableCollection<UrunOzeti> UrunSecenekleri { get; } = new();

    [ObservableProperty, NotifyPropertyChangedFor(nameof(SeciliUrunMetni), nameof(UrunSecili))]
    private UrunOzeti? _seciliUrun;

    /// <summary>
    /// Listeyi süzen arama metni; değiştiğinde liste yeniden süzülür.
    /// </summary>
    [ObservableProperty]
    private string _aramaMetni = string.Empty;

    /// <summary>
    /// Asistana gönderilen ürün adı. Listeden seçimde <see cref="OnSeciliUrunChanged"/> ile
    /// doldurulur; elle seçili ürünün adından farklı yazılırsa <see cref="OnUrunAdiChanged"/>
    /// seçimi kaldırır.
    /// </summary>
    [ObservableProperty]
    private string _urunAdi = string.Empty;

    [ObservableProperty] private string _kategori = string.Empty;

    /// <summary>Asistana gönderilen barkod.</summary>
    [ObservableProperty] private string _barkod = string.Empty;

    public bool UrunSecili => SeciliUrun is not null;

    public string SeciliUrunMetni =>
        SeciliUrun is { } u
            ? $"Seçili ürün: {u.Ad} (şu an KDV %{u.KdvOrani / 100m:0.##})"
            : "Ürün seçilmedi: sonuç yalnız bilgi amaçlıdır.";

    public override async Task YukleAsync()
    {
        await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new UrunServisi(db, Baglam.Zaman);
            var secenekler = await servis.KatalogSecenekleriGetirAsync();
            _kdvSecenekleri = secenekler.KdvOranlari.ToList();
            var urunler = await servis.UrunleriListeleAsync(false);
            _tumUrunler = urunler.ToList();
        });
        // This runs even if loading failed, and it then filters whatever lists were loaded before.
        Filtrele();
        // Asistan kullanılamıyorsa, hata gösterilmiyorsa, kullanıcıya nedeni bildirilir.
        if (!Asistan.Kullanilabilir && MesajTuru != MesajTuru.Hata)
        {
            Bildir("KDV asistanı bu kasada kullanılamıyor (VelnoZo bağlantısı yok).", MesajTuru.Uyari);
        }
    }

    private void Filtrele()
    {
        // A null search text is treated as empty, and an empty text matches every product.
        var metin = (AramaMetni ?? string.Empty).Trim();
        UrunSecenekleri.Clear();
        // Ad, kısa ad ve kategori tüm arama terimleriyle eşleşmeli; barkod yalnız önekle eşleşir.
        foreach (var u in _tumUrunler
                     .Where(u => metin.Length == 0
                                 || TurkceArama.TumKelimelerIcinde($"{u.Ad} {u.KisaAd} {u.KategoriAdi}", metin)
                                 || u.Barkodlar.Any(b => b.StartsWith(metin, StringComparison.Ordinal)))
                     .OrderBy(u => u.Ad, StringComparer.Create(Bicim.Tr, ignoreCase: true))
                     .Take(AzamiSecenek))
        {
            UrunSecenekleri.Add(u);
        }
    }

    /// <summary>Seçili ürünü bırakır ve asistanın sonucunu temizler.</summary>
    [RelayCommand]
    public void SecimiKaldir()
    {
        SeciliUrun = null;
        Asistan.Temizle();
    }

    partial void OnAramaMetniChanged(string value) => Filtrele();

    // Elle yazılan ad seçili ürünün adından farklıysa seçili ürün temizlenir; seçim sırasında
    // programla yazılan ad bu kuralın dışındadır.
    partial void OnUrunAdiChanged(string value)
    {
        if (_secimUygulaniyor)
        {
            return;
        }
        // The value is trimmed but the stored name is not, and the comparison is ordinal, so any
        // case difference drops the selection.
        if (SeciliUrun is not null && !string.Equals(value?.Trim(), SeciliUrun.Ad, StringComparison.Ordinal))
        {
            SeciliUrun = null;
        }
    }

    partial void OnSeciliUrunChanged(UrunOzeti? value)
    {
        if (value is null)
        {
            return;
        }
        // The flag is cleared in finally. An exception while copying fields cannot leave
        // OnUrunAdiChanged permanently disabled.
        _secimUygulaniyor = true;
        try
        {
            UrunAdi = value.Ad;
            Kategori = value.KategoriAdi ?? string.Empty;
            // Only the first barcode is sent to the assistant.
            Barkod = value.Barkodlar.FirstOrDefault() ?? string.Empty;
        }
        finally
        {
            _secimUygulaniyor = false;
        }
        if (!_yenileniyor)
        {
            Asistan.Temizle();
        }
    }

    /// <summary>
    /// Listeden seçili ürünün alanları programla yazılırken
    /// <see cref="OnUrunAdiChanged"/>'nin zorla seçimi silmesini önler (o, kullanıcının elle
    /// yazdığı adlar içindir).
    /// </summary>
    private bool _secimUygulaniyor;
    /// <summary>
    /// Güncellemeden sonra liste yenilenip aynı ürün yeniden seçilirken asistanın sonucunun
    /// temizlenmesini önler.
    /// </summary>
    private bool _yenileniyor;

    private async Task<(bool Tamam, string Mesaj)> UrunuGuncelleAsync(KdvOnerisiDto o)
    {
        // The selection is captured here. The awaited confirmation and authorisation can let
        // SeciliUrun change, but the product shown in the dialog stays the one updated.
        var u = SeciliUrun;
        if (u is null)
        {
            return (false, "Önce listeden kendi ürünlerinizden birini seçin.");
        }

        // A suggested rate with no matching defined option is refused before any confirmation or
        // write.
        var secenek = KdvAsistaniViewModel.SecenekBul(_kdvSecenekleri, o.OranYuzde);
        if (secenek is null)
        {
            var uyari = KdvAsistaniViewModel.TanimsizOranMesaji(o.OranYuzde);
            Bildir(uyari, MesajTuru.Uyari);
            return (false, uyari);
        }
        if (!await Baglam.Diyalog.OnaylaAsync(
                "KDV'yi uygula",
                $"'{u.Ad}' ürününün KDV oranı {secenek.Ad} yapılsın mı?\n\nYapay zekâ önerisidir; kaydetmeden önce kontrol edin."))
        {
            return (false, "Vazgeçildi; ürün değişmedi.");
        }

        var personel = Baglam.PersonelId;
        // The id is created once, before authorisation. If the lambda runs more than once, every
        // run sends the same IstekId.
        var istekId = UuidV7.Yeni();
        UrunGuncellemeSonucu? sonuc = null;
        if (!await CalistirAsync(async () =>
            {
                // Güncelleme yetkiyle çalışır; onaylayan personel isteğe yazılır.
                sonuc = await YetkiyleCalistirAsync(async onaylayan =>
                {
                    await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                    var servis = new UrunServisi(db, Baglam.Zaman);
                    var d = await servis.UrunDetayiGetirAsync(u.UrunId)
                            ?? throw new KatalogIslemException(
                                KatalogHataKodu.KayitBulunamadi, "Ürün bulunamadı.");
                    // The product already has the chosen rate, so nothing is written. Success is
                    // reported with the current version.
                    if (d.KdvOraniId == secenek.Id)
                    {
                        return new UrunGuncellemeSonucu(d.UrunId, d.Surum, true);
                    }
                    return await servis.UrunGuncelleAsync(new UrunGuncelleIstegi
                    {
                        IstekId = istekId,
                        UrunId = d.UrunId,
                        BeklenenSurum = d.Surum,
                        PersonelId = personel,
                        OnaylayanPersonelId = onaylayan,
                        Ad = d.Ad,
                        KisaAd = d.KisaAd,
                        KategoriId = d.KategoriId,
                        KdvOraniId = secenek.Id,
                        KritikStok = d.KritikStok,
                        Aktif = d.Aktif,
                        HizliTusSirasi = d.HizliTusSirasi,
                    });
                }, Yetki.AyarYonetimi);
            }))
        {
            return (false, Mesaj);
        }
        // CalistirAsync succeeded but produced no result, which means authorisation was not
        // obtained.
        if (sonuc is null)
        {
            // Yetki alınamadıysa sonuç boş kalır.
            return (false, "Yönetici onayı alınamadı; ürün değişmedi.");
        }
        // The message is built from the captured product before the reload replaces the list.
        var mesaj = $"'{u.Ad}' ürününün KDV'si {secenek.Ad} yapıldı.";
        // Bayrak finally ile kapanır; yeniden seçimde bir istisna onu açık bırakamaz.
        var secili = u.UrunId;
        await YukleAsync();
        // Set only after the reload. The next line re-triggers OnSeciliUrunChanged, and this flag
        // stops that from clearing the assistant's result that was just applied.
        _yenileniyor = true;
        try
        {
            // If the product is not in the reloaded list, the selection becomes null. The name,
            // category and barcode fields then keep their old values, because OnSeciliUrunChanged
            // returns early on null.
            SeciliUrun = _tumUrunler.FirstOrDefault(x => x.UrunId == secili);
        }
        finally
        {
            _yenileniyor = false;
        }
        Bildir(mesaj, MesajTuru.Basari);
        return (true, mesaj);
    }
}
