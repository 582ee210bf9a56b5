/*
 * Builds the view models behind a platform connection card. Each card copies a
 * PlatformBaglantiOzeti summary into observable properties and wraps every field of the platform
 * definition in its own editable item. The constructor creates the field items once, then calls
 * Yukle. Yukle can run again with a fresh summary to overwrite the state and field values without
 * rebuilding the collection. Secret fields read from the mask dictionary and other fields from the
 * open-field dictionary, with missing keys becoming empty strings.
 */
using System.Collections.ObjectModel;
using System.Linq;
using VelnoZo.Ortak.Platform;
using VelnoZo.Servisler.Platform;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Bir alanın ListView'daki görünüm modeli. <see cref="Deger"/> alanın düzenlenen değeridir.
/// </summary>
public sealed partial class PlatformAlanGorunumu : ObservableObject
{
    /// <summary>
    /// The generated property raises change notifications, so values rewritten by Yukle reach a
    /// bound editor.
    /// </summary>
    [ObservableProperty] private string _deger;

    public PlatformAlanGorunumu(PlatformAlani alan, string deger)
    {
        Alan = alan;
        _deger = deger;
    }

    public PlatformAlani Alan { get; }
    public string Anahtar => Alan.Anahtar;
    /// <summary>
    /// Required fields get " *" appended, so "X" becomes "X *".
    /// </summary>
    public string Etiket => Alan.Etiket + (Alan.Zorunlu ? " *" : string.Empty);
    /// <summary>
    /// The definition's own hint wins, and only secret fields without one fall back to the masking
    /// note.
    /// </summary>
    public string? Ipucu => Alan.Ipucu ?? (Alan.Gizli
        ? "Gizli: şifreli saklanır, yalnız son 4 karakter gösterilir. Boş bırakılırsa silinir."
        : null);
    public bool Gizli => Alan.Gizli;
    /// <summary>
    /// Only the field keyed "EkAlanlar" is treated as multi-line.
    /// </summary>
    public bool CokSatir => Alan.Anahtar == "EkAlanlar";

    public override string ToString() => Etiket;
}

/// <summary>Bir platformun kartı: alanlar, durum, webhook adresi, test sonucu.</summary>
public sealed partial class PlatformKartGorunumu : ObservableObject
{
    [ObservableProperty] private bool _aktif;
    [ObservableProperty] private bool _testModu;
    [ObservableProperty] private bool _otomatikKabul;
    [ObservableProperty] private string _hazirlikDakika = "20";
    /// <summary>
    /// Changing the address also notifies WebhookVar, which is true only while the address is
    /// non-null.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(WebhookVar))]
    private string? _webhookAdresi;
    [ObservableProperty] private string _tabanAdres = string.Empty;
    [ObservableProperty] private string _sonTemasMetni = "—";
    [ObservableProperty] private string _testSonucu = string.Empty;

    public PlatformKartGorunumu(PlatformBaglantiOzeti o)
    {
        Tanim = o.Tanim;
        Alanlar = new ObservableCollection<PlatformAlanGorunumu>(
            Tanim.Alanlar.Select(a => new PlatformAlanGorunumu(
                a, a.Gizli ? o.GizliMaskeler.GetValueOrDefault(a.Anahtar) ?? string.Empty
                           : o.AcikAlanlar.GetValueOrDefault(a.Anahtar) ?? string.Empty)));
        Yukle(o);
    }

    public PlatformTanimi Tanim { get; }
    public string Platform => Tanim.Kod;
    public string Ad => Tanim.Ad;
    public string? DokumanNotu => Tanim.DokumanNotu;
    /// <summary>
    /// When the definition supplies a default address, the hint shows it after "Boş: ". Otherwise
    /// it says the address is required.
    /// </summary>
    public string TabanAdresIpucu => string.IsNullOrEmpty(Tanim.TabanAdres)
        ? "Partner dokümanındaki taban adres (zorunlu)"
        : "Boş: " + Tanim.TabanAdres;
    public ObservableCollection<PlatformAlanGorunumu> Alanlar { get; }
    public bool WebhookVar => WebhookAdresi is not null;

    public void Yukle(PlatformBaglantiOzeti o)
    {
        Aktif = o.Aktif;
        TestModu = o.TestModu;
        OtomatikKabul = o.OtomatikKabul;
        HazirlikDakika = o.HazirlikDakika.ToString(Bicim.Tr);
        TabanAdres = o.TabanAdres ?? string.Empty;
        SonTemasMetni = o.SonTemasZamani is { } t ? YonetimBicim.Tarih(t) : "Henüz temas yok";
        TestSonucu = o.SonTestSonucu is null ? string.Empty
            : YonetimBicim.Tarih(o.SonTestZamani) + " · " + o.SonTestSonucu;
        WebhookAdresi = o.WebhookAdresi;
        // Existing items are updated in place by key, so the collection instance and its bindings
        // stay intact.
        foreach (var alan in Alanlar)
            alan.Deger = (alan.Gizli
                ? o.GizliMaskeler.GetValueOrDefault(alan.Anahtar)
                : o.AcikAlanlar.GetValueOrDefault(alan.Anahtar)) ?? string.Empty;
    }

    public override string ToString() => Ad;
}
