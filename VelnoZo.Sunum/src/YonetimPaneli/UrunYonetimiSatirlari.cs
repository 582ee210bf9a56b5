/*
 * Turns product summaries, barcodes and recipe lines into read-only display rows whose properties
 * return ready-formatted text for the management screens. BayrakSecenegi is the one mutable type:
 * each instance holds a single bit value that can be ticked, calls back its owner whenever the
 * tick changes, and Topla merges the ticked bits into one mask.
 */
using System.Linq;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed record UrunListeSatiri(UrunOzeti Ozet)
{
    public System.Guid UrunId => Ozet.UrunId;
    public string Ad => Ozet.Ad;
    public string? KategoriAdi => Ozet.KategoriAdi;
    /// <summary>
    /// Names that are null, empty or only whitespace all land in the same "Kategorisiz" group, so
    /// grouping never sees a blank key.
    /// </summary>
    public string KategoriGrubu => string.IsNullOrWhiteSpace(Ozet.KategoriAdi) ? "Kategorisiz" : Ozet.KategoriAdi!;
    public string BarkodMetni => Ozet.Barkodlar.Count == 0 ? "—" : string.Join(", ", Ozet.Barkodlar);
    public string FiyatMetni => Bicim.Para(Ozet.SatisFiyati);
    public string StokMetni => Bicim.Miktar(Ozet.MevcutStok, Ozet.OndalikliMi) + " " + Ozet.BirimKisaAd;
    /// <summary>
    /// The rate is stored in hundredths: 1800 becomes 18 and prints as "%18", and the "0.##" format
    /// drops trailing zeros.
    /// </summary>
    public string KdvMetni => "%" + (Ozet.KdvOrani / 100m).ToString("0.##");
    public bool KritikMi => Ozet.KritikMi;
    /// <summary>
    /// Rows that are not critical return null, so only critical stock gets an explanation built by
    /// the view model's shared helper.
    /// </summary>
    public string? StokAciklamasi => !KritikMi ? null
        : UrunYonetimiViewModel.StokAciklamasiOlustur(Ozet.MevcutStok, Ozet.KritikStok, Ozet.OndalikliMi, Ozet.BirimKisaAd);
    public bool Aktif => Ozet.Aktif;
    public string DurumMetni => Ozet.Aktif ? "Aktif" : "Pasif";
}

public sealed partial record BarkodSatiri(System.Guid? BarkodId, string Barkod, long Carpan, long? OzelFiyat, bool OndalikliMi)
{
    public string CarpanMetni => Bicim.Miktar(Carpan, OndalikliMi);
    /// <summary>Çarpanı bir birimden (1000) büyük barkod koli/paket barkodudur.</summary>
    public bool KoliMi => Carpan > 1000;
    public string TurMetni => KoliMi ? "Koli / paket" : "Tekil";
    public string OzelFiyatMetni => OzelFiyat is { } fiyat ? Bicim.Para(fiyat) : "—";
}

/// <summary>QR menü alerjen ve filtre bayrağı seçimi.</summary>
public sealed partial class BayrakSecenegi : ObservableObject
{
    private readonly System.Action _degisti;
    public BayrakSecenegi(int deger, string ad, string ipucu, System.Action degisti)
    { Deger = deger; Ad = ad; Ipucu = ipucu; _degisti = degisti; }
    public int Deger { get; } public string Ad { get; } public string Ipucu { get; }
    [ObservableProperty] private bool _secili;
    /// <summary>
    /// Any tick or untick runs the owner's callback, so the owner can recompute the combined mask
    /// at once.
    /// </summary>
    partial void OnSeciliChanged(bool value) => _degisti();
    public static int Topla(System.Collections.Generic.IEnumerable<BayrakSecenegi> liste)
        => liste.Where(b => b.Secili).Aggregate(0, (t, b) => t | b.Deger);
}

public sealed record ReceteSatirGorunumu(System.Guid MalzemeUrunId, string MalzemeAdi, string BirimKisaAd,
    bool OndalikliMi, long Miktar, long Maliyet)
{
    public string MiktarMetni => Bicim.Miktar(Miktar, OndalikliMi) + " " + BirimKisaAd;
    /// <summary>
    /// A cost of zero or below prints as "maliyet yok" instead of a money amount.
    /// </summary>
    public string MaliyetMetni => Maliyet <= 0 ? "maliyet yok" : Bicim.Para(Maliyet);
}
