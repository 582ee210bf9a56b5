/*
 * Holds one basket line for quick sale as an observable view model. Product data is fixed at
 * construction, either directly or through Olustur from a barcode lookup. Quantity, selected
 * properties, campaign, comp flag and totals are toolkit-generated observable properties, and the
 * NotifyPropertyChangedFor attributes pass their changes on to the computed properties that read
 * them. Brut and the display texts are worked out again on every read. Indirim, Tutar and Kdv are
 * not calculated here; they are only stored and announced. SepetOzellikCocugu wraps each selected
 * property as a child row that reads its parent line.
 */
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Data.Ortak;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;

namespace VelnoZo.Sunum.HizliSatis;

/// <summary>
/// Sepet satırı görünüm modeli.
/// </summary>
public sealed partial class SepetSatiriViewModel : ObservableObject
{
    public SepetSatiriViewModel(Guid urunId, string urunAdi, string? barkod,
        long miktar, long birimFiyat, long carpan, long? paketFiyati, int kdvOrani, string birimKisaAd,
        bool ondalikliMi, bool teraziliMi, long mevcutStok, bool ozellikSecilebilir = false,
        IReadOnlyList<Ozellikler.SepetOzelligi>? ozellikler = null)
    {
        UrunId = urunId;
        UrunAdi = urunAdi;
        Barkod = barkod;
        // Setting the backing field directly sets the starting quantity without raising
        // PropertyChanged during construction.
        _miktar = miktar;
        ListeFiyati = birimFiyat;
        OzellikSecilebilir = ozellikSecilebilir;
        // A null list becomes an empty array, so Sum, Count and Select on Ozellikler always have a
        // list to work on.
        _ozellikler = ozellikler ?? Array.Empty<Ozellikler.SepetOzelligi>();
        // Carpan 0 = belirsiz → 1.000.
        Carpan = carpan <= 0 ? Olcekler.Miktar : carpan;
        PaketFiyati = paketFiyati;
        KdvOrani = kdvOrani;
        BirimKisaAd = birimKisaAd;
        OndalikliMi = ondalikliMi;
        TeraziliMi = teraziliMi;
        MevcutStok = mevcutStok;
    }

    /// <summary>Barkod çözümünden sepet satırı kurar.</summary>
    public static SepetSatiriViewModel Olustur(BarkodCozumu c, long miktar,
        IReadOnlyList<Ozellikler.SepetOzelligi>? ozellikler = null) =>
        new(c.UrunId, c.UrunAdi, string.IsNullOrWhiteSpace(c.Barkod) ? null : c.Barkod,
            miktar, c.BirimFiyat, c.Carpan, c.PaketFiyati, c.KdvOrani, c.BirimKisaAd,
            c.OndalikliMi, c.Tur is BarkodTuru.TeraziAgirlik or BarkodTuru.TeraziFiyat, c.MevcutStok,
            c.OzellikAktifMi, ozellikler) { KategoriId = c.KategoriId };

    public Guid UrunId { get; }
    public string UrunAdi { get; }

    /// <summary>
    /// Depends only on Ikram; the attribute on _ikram refreshes this text.
    /// </summary>
    public string IkramMetni => Ikram ? "İKRAM" : string.Empty;

    /// <summary>İkram satırında brütün tamamı, aksi halde kampanya indirimi.</summary>
    public long SatirIndirimi => Ikram ? Brut : KampanyaIndirimi;

    public Guid? KategoriId { get; set; }

    public DateTime EklenmeYerel { get; set; }

    /// <summary>
    /// A comp line hides its campaign even when a KampanyaId is set.
    /// </summary>
    public bool KampanyaVar => KampanyaId.HasValue && !Ikram;

    /// <summary>
    /// Text appears only when a campaign name is present and its discount is non-zero.
    /// </summary>
    public string KampanyaMetni =>
        KampanyaAdi != null && KampanyaIndirimi != 0
            ? $"Kampanya: {KampanyaAdi} (−{Bicim.Para(KampanyaIndirimi)})"
            : string.Empty;

    public string? Barkod { get; }
    public long ListeFiyati { get; }
    /// <summary>Liste fiyatı + seçili özelliklerin ek fiyatı. Brüt hesabı bunun üzerinden yapılır.</summary>
    public long BirimFiyat => ListeFiyati + OzellikEkFiyati;
    public bool OzellikSecilebilir { get; }
    /// <summary>Bu satıra atanan özelliklerin toplam ek fiyatı.</summary>
    public long OzellikEkFiyati => Ozellikler.Sum(o => o.EkFiyat);
    public bool OzellikVar => Ozellikler.Count > 0;

    public IReadOnlyList<string> OzellikSatirlari =>
        Ozellikler.Select(o => $"+ {o.Etiket}").ToList();

    /// <summary>Ana satırın altında gösterilen özellik alt satırları.</summary>
    public IReadOnlyList<SepetOzellikCocugu> OzellikCocuklari =>
        Ozellikler.Select(o => new SepetOzellikCocugu(this, o)).ToList();

    /// <summary>Seçili özellik Id'leri, sıralı ve virgülle birleşik.</summary>
    public string OzellikAnahtari => string.Join(",", Ozellikler.Select(o => o.Id).OrderBy(i => i));

    public long Carpan { get; }
    public long? PaketFiyati { get; }
    public int KdvOrani { get; }
    public string BirimKisaAd { get; }
    public bool OndalikliMi { get; }
    public bool TeraziliMi { get; }
    public long MevcutStok { get; }

    public long Brut
    {
        // The package price is passed only when the selected properties add no positive extra
        // price; otherwise it is replaced by null and the line is priced from BirimFiyat.
        get { return SepetHesabi.SatirBrutu(Miktar, BirimFiyat, Carpan, OzellikEkFiyati > 0 ? null : PaketFiyati); }
    }

    public string MiktarMetni => $"{Bicim.Miktar(Miktar, OndalikliMi)} {BirimKisaAd}";
    public string BirimFiyatMetni => Bicim.Para(BirimFiyat);
    /// <summary>
    /// This uses Indirim, not SatirIndirimi, so comp lines show text only when Indirim itself is
    /// non-zero.
    /// </summary>
    public string IndirimMetni => Indirim != 0 ? $"-{Bicim.Para(Indirim)}" : string.Empty;
    public string TutarMetni => Bicim.Para(Tutar);

    [ObservableProperty, NotifyPropertyChangedFor(nameof(IkramMetni))] private bool _ikram;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(KampanyaVar))] private Guid? _kampanyaId;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(KampanyaMetni))] private string? _kampanyaAdi;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(KampanyaMetni))] private long _kampanyaIndirimi;
    /// <summary>
    /// Each change to the property list refreshes the price, gross and property texts. Reading
    /// OzellikCocuklari again builds new child records.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(BirimFiyat)), NotifyPropertyChangedFor(nameof(BirimFiyatMetni)), NotifyPropertyChangedFor(nameof(Brut)), NotifyPropertyChangedFor(nameof(OzellikVar)), NotifyPropertyChangedFor(nameof(OzellikSatirlari)), NotifyPropertyChangedFor(nameof(OzellikAnahtari)), NotifyPropertyChangedFor(nameof(OzellikCocuklari))] private IReadOnlyList<Ozellikler.SepetOzelligi> _ozellikler;
    /// <summary>
    /// Children are refreshed on quantity changes because their quantity text reads the parent's
    /// Miktar.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(MiktarMetni)), NotifyPropertyChangedFor(nameof(Brut)), NotifyPropertyChangedFor(nameof(OzellikCocuklari))] private long _miktar;
    [ObservableProperty] private bool _stokUyarisi;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(IndirimMetni))] private long _indirim;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(TutarMetni))] private long _tutar;
    /// <summary>
    /// Kdv has no derived display property to refresh.
    /// </summary>
    [ObservableProperty] private long _kdv;
    [ObservableProperty] private int _siraNo;
}

/// <summary>
/// Ana ürün satırı altında görünen özellik alt satırı.
/// Ana satırın BirimFiyat'ı özellik ek fiyatını içerdiğinden, satır tutarı
/// zaten toplamda hesaba dahildir.
/// </summary>
public sealed record SepetOzellikCocugu(SepetSatiriViewModel Satir, Ozellikler.SepetOzelligi Ozellik)
{
    /// <summary>
    /// The child's quantity text, just below, shows only for whole-unit lines whose quantity is not
    /// exactly one unit, Olcekler.Miktar.
    /// </summary>
    public string Etiket => $"+ {Ozellik.Etiket}";
    /// <summary>
    /// Miktar 1 ise veya ondalıklı birimse boş bırakılır.
    /// </summary>
    public string MiktarMetni =>
        Satir.Miktar != Olcekler.Miktar && !Satir.OndalikliMi
            ? $"×{Bicim.Miktar(Satir.Miktar, false)}"
            : string.Empty;
    public string KaldirAdi => $"{Satir.UrunAdi}: {Ozellik.Ad} özelliğini kaldır";
}
