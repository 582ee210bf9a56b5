using System.Collections.ObjectModel;
using VelnoZo.BulutIstemci;
using VelnoZo.Sunum.MasaSatis;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.Garson;

/// <summary>
/// Son garson bildirimlerini saklar; okunmamış sayısını tutar ve kaydın masasına gitmeyi sağlar.
/// </summary>
public sealed partial class BildirimMerkezi : ObservableObject
{
    public ObservableCollection<BildirimKaydi> Kayitlar { get; } = [];

    public const int AzamiKayit = 30;

    private readonly IGezinmeServisi? _gezinme;
    private readonly IAktifEkranBilgisi? _ekran;
    private readonly TimeProvider _zaman;
    private int? _bekleyenMasa;

    public BildirimMerkezi(IGezinmeServisi? gezinme, IAktifEkranBilgisi? ekran, TimeProvider? zaman = null)
    {
        _gezinme = gezinme;
        _ekran = ekran;
        _zaman = zaman ?? TimeProvider.System;
    }

    [ObservableProperty, NotifyPropertyChangedFor(nameof(OkunmamisVar), nameof(OkunmamisMetni))]
    private int _okunmamisSayisi;

    public bool OkunmamisVar => OkunmamisSayisi > 0;

    /// <summary>99'dan fazla okunmamış kayıt "99+" olarak gösterilir.</summary>
    public string OkunmamisMetni => OkunmamisSayisi <= 99
        ? OkunmamisSayisi.ToString(Bicim.Tr)
        : "99+";

    /// <summary>Masa satış ekranı açıkken masayı doğrudan açan işlem.</summary>
    public Func<int, Task>? MasaAcici { get; set; }

    public bool KayitYok => Kayitlar.Count == 0;

    /// <summary>Bildirimi listenin başına ekler; <see cref="AzamiKayit"/> aşılırsa en eskiler düşer.</summary>
    public BildirimKaydi Ekle(GarsonBildirimViewModel b, int masaNo)
    {
        ArgumentNullException.ThrowIfNull(b);
        var k = new BildirimKaydi(b.Baslik, b.AltBaslik, b.Tur, masaNo, _zaman.GetUtcNow().UtcDateTime);
        // The newest entry goes first; beyond 30, the oldest at the end are removed, and unread
        // ones among them drop out of the count.
        Kayitlar.Insert(0, k);
        while (Kayitlar.Count > AzamiKayit)
        {
            Kayitlar.RemoveAt(Kayitlar.Count - 1);
        }
        Say();
        return k;
    }

    private void Say()
    {
        // The count is recomputed from the whole list rather than adjusted, so trimmed or cleared
        // entries can never leave it stale.
        OkunmamisSayisi = Kayitlar.Count(k => !k.Okundu);
        // KayitYok is computed, so it is raised by hand after every list change.
        OnPropertyChanged(nameof(KayitYok));
    }

    [RelayCommand]
    public void TumunuOkunduYap()
    {
        foreach (BildirimKaydi k in Kayitlar)
        {
            k.Okundu = true;
        }
        Say();
    }

    [RelayCommand]
    public void Temizle()
    {
        Kayitlar.Clear();
        Say();
    }

    /// <summary>Kaydı okundu işaretler; masası belliyse masaya gider. Masası olmayan satır
    /// (ödeme) yalnız okundu işaretlenir.</summary>
    [RelayCommand]
    public async Task KaydiAcAsync(BildirimKaydi? k)
    {
        if (k is null)
        {
            return;
        }
        k.Okundu = true;
        Say();
        if (k.MasayaGidilebilir)
        {
            await MasayaGitAsync(k.MasaNo);
        }
    }

    /// <summary>Masa satış ekranı açıksa masa doğrudan açılır; değilse masa bekletilir ve
    /// masa satış ekranına gidilir. Bekleyen masa <see cref="BekleyenMasayiAl"/> ile alınır.</summary>
    public async Task MasayaGitAsync(int masaNo)
    {
        if (masaNo <= 0)
        {
            return;
        }
        // Without an opener or off the table-sales screen, the table is stored and read once by
        // the table-sales screen through BekleyenMasayiAl; a later call overwrites an unread
        // pending table.
        if (_ekran?.AktifEkran == Ekran.MasaSatis && MasaAcici is { } acici)
        {
            await acici(masaNo);
            return;
        }
        _bekleyenMasa = masaNo;
        // With no navigation service the table stays pending until someone takes it.
        if (_gezinme is not null)
        {
            await _gezinme.GitAsync(Ekran.MasaSatis);
        }
    }

    /// <summary>Bekleyen masayı döndürür ve temizler.</summary>
    public int? BekleyenMasayiAl()
    {
        int? m = _bekleyenMasa;
        _bekleyenMasa = null;
        return m;
    }
}
