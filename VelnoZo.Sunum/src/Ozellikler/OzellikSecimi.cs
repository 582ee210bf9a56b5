using System.Collections.ObjectModel;

using CommunityToolkit.Mvvm.ComponentModel;

using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.Ozellikler;

/// <summary>
/// Ürüne tanımlı bir özellik kuralındaki bir seçeneğin ekranda duran hali.
/// <see cref="Secili"/> arayüzün CheckBox'ı ile çift yönlü bağlıdır.
/// </summary>
public sealed partial class OzellikSecenegi : ObservableObject
{
    public OzellikSecenegi(OzellikKarti k, bool secili, long tabanFiyat = 0)
    {
        Id = k.Id;
        GrupAdi = k.GrupAdi;
        // Malzemesiz seçeneğin adı "− " ile başlar; ad zaten "−" ile
        // başlıyorsa ikinci kez eklenmez. EkFiyat tabandan hesaplı.
        Malzemesiz = k.Malzemesiz;
        PorsiyonKatsayisi = k.PorsiyonKatsayisi;
        Ad = k.Malzemesiz && !k.Ad.StartsWith('−') ? "− " + k.Ad : k.Ad;
        // The extra price may depend on the base price, so the same option can show different
        // amounts for different items.
        EkFiyat = k.EtkinEkFiyat(tabanFiyat);
        _secili = secili;
    }

    public Guid Id { get; }
    public string GrupAdi { get; }
    public string Ad { get; }
    public long EkFiyat { get; }
    public bool Malzemesiz { get; }
    public int PorsiyonKatsayisi { get; }
    /// <summary>
    /// A positive PorsiyonKatsayisi marks a portion-size option; zero or less means an ordinary
    /// option.
    /// </summary>
    public bool PorsiyonMu => PorsiyonKatsayisi > 0;

    public bool UcretliMi => EkFiyat > 0;

    /// <summary>Seçenek listesinde fiyat sütununda görünen kısa metin.</summary>
    public string EkFiyatMetni => EkFiyat > 0 ? $"+{Bicim.Para(EkFiyat)}"
        : EkFiyat < 0 ? $"−{Bicim.Para(-EkFiyat)}"
        : Malzemesiz ? "Çıkar" : "Ücretsiz";

    /// <summary>
    /// Sepet/adisyon etiketiyle (<see cref="SepetOzelligi.Etiket"/>) aynı biçim.
    /// </summary>
    public string Etiket => EkFiyat > 0 ? $"{Ad} (+{Bicim.Para(EkFiyat)})"
        : EkFiyat < 0 ? $"{Ad} (−{Bicim.Para(-EkFiyat)})"
        : Ad;

    /// <summary>
    /// The generated Secili property raises change notifications, which keeps the two-way CheckBox
    /// binding in step.
    /// </summary>
    [ObservableProperty]
    private bool _secili;
}

/// <summary>
/// Ekranda duran bir özellik kuralı: başlık + seçenekler + kural
/// (Zorunlu · tek seçim / En çok 2 ...).
/// </summary>
public sealed record OzellikGrubuSecimi(string Ad, ObservableCollection<OzellikSecenegi> Secenekler)
{
    public bool BaslikVar => Ad.Length > 0;
    public int EnAz { get; init; }
    public int EnCok { get; init; }

    /// <summary>
    /// EnCok of 0 means no upper limit, so (EnAz, 0) shows only a minimum; both 0 gives no rule
    /// text and hides the rule line.
    /// </summary>
    public string KuralMetni => (EnAz, EnCok) switch
    {
        (0, 0) => string.Empty,
        (0, 1) => "En çok 1",
        (0, var b) => "En çok " + b,
        (var a, 0) => a == 1 ? "Zorunlu" : "En az " + a,
        (var a, var b) when a == b => a == 1 ? "Zorunlu · tek seçim" : "" + a + " seçim",
        (var a, var b) => "" + a + "–" + b + " seçim",
    };

    public bool KuralVar => KuralMetni.Length > 0;
    /// <summary>
    /// Counted fresh on each read from the current Secili flags; nothing caches it, so callers must
    /// re-read after a toggle.
    /// </summary>
    public int SeciliSayisi => Secenekler.Count(s => s.Secili);
    /// <summary>
    /// Only the minimum is checked here; EnCok is never enforced by this record, so an upper limit
    /// must be held elsewhere.
    /// </summary>
    public bool EnAzSaglandi => SeciliSayisi >= EnAz;
}
