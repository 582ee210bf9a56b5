/*
 * Holds the state of a feature-picking dialog for one product. The constructor turns the product's
 * active features into ordered groups with minimum and maximum rules. Sec toggles options while
 * enforcing group limits and keeping portion options mutually exclusive. The three finishing
 * commands store a result in Sonuc and then raise KapatIstendi. Totals and counts are recomputed
 * from the options on every read, so Sec raises their change notifications by hand. An optional
 * delegate lets the user create a missing feature on the spot, which is then added to a matching
 * or new group and selected.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.Ozellikler;

/// <summary>Özellik Seçimi ekranının durumu. Seçenek işaretlenince gruptaki diğerleri otomatik
/// düşer (tek seçimli gruplar); zorunlu grubun en az sayısı sağlanmadan sepete eklenemez.</summary>
public sealed partial class OzellikSecimViewModel : ObservableObject
{
    /// <summary>
    /// Optional callback taking group, name and extra price; when null the quick-add area is hidden
    /// and its command is disabled.
    /// </summary>
    private readonly Func<string, string, long, Task<OzellikKarti?>>? _hizliEkle;

    public OzellikSecimViewModel(UrunOzellikleri secim, long tabanFiyat,
        IEnumerable<Guid>? seciliIdler = null, bool duzenleme = false,
        Func<string, string, long, Task<OzellikKarti?>>? hizliEkle = null)
    {
        _hizliEkle = hizliEkle;
        ArgumentNullException.ThrowIfNull(secim);
        UrunAdi = secim.UrunAdi;
        TabanFiyat = tabanFiyat;
        ZorunluMu = secim.ZorunluMu;
        Duzenleme = duzenleme;
        // A null list means nothing starts selected; the set makes each feature's pre-selection
        // check a hash lookup.
        var secili = (seciliIdler ?? []).ToHashSet();
        // Taban: ürünün SatisFiyati (varsa); yoksa üründen yola çıkan geriye dönük fiyat.
        var tabanUrunFiyati = secim.SatisFiyati > 0 ? secim.SatisFiyati : tabanFiyat;
        // Only active features are kept, sorted by SiraNo before grouping, so options inside each
        // group keep that order; trimming merges group names that differ only by surrounding
        // spaces.
        Gruplar = new ObservableCollection<OzellikGrubuSecimi>(secim.Ozellikler
            .Where(o => o.Aktif)
            .OrderBy(o => o.SiraNo)
            .GroupBy(o => o.GrupAdi.Trim())
            .Select(g =>
            {
                // The rule is matched case-insensitively on the trimmed name; a group without a
                // rule gets EnAz and EnCok of 0, which Sec treats as no upper limit.
                var kural = secim.Gruplar.FirstOrDefault(k => k.GrupAdi.Trim().Equals(g.Key, StringComparison.CurrentCultureIgnoreCase));
                return new OzellikGrubuSecimi(g.Key, new ObservableCollection<OzellikSecenegi>(g
                    .Select(o => new OzellikSecenegi(o, secili.Contains(o.Id), tabanUrunFiyati))))
                {
                    EnAz = kural?.EnAz ?? 0,
                    EnCok = kural?.EnCok ?? 0,
                };
            }));
    }

    public bool HizliEkleGorunur => _hizliEkle is not null;

    /// <summary>Listede olmayan bir özelliği sepet anında ekle; "Özellikler"e ve listeye düşer.</summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(HizliOzellikEkleCommand))]
    private string _hizliAd = string.Empty;

    [ObservableProperty]
    private string _hizliEkFiyat = string.Empty;

    [ObservableProperty]
    private string _hizliGrup = string.Empty;

    [ObservableProperty]
    private string? _hizliMesaj;

    private bool HizliEklenebilirMi() => _hizliEkle is not null && !string.IsNullOrWhiteSpace(HizliAd);

    [RelayCommand(CanExecute = nameof(HizliEklenebilirMi))]
    private async Task HizliOzellikEkleAsync()
    {
        if (_hizliEkle is null)
        {
            return;
        }

        var ad = (HizliAd ?? string.Empty).Trim();
        var grup = (HizliGrup ?? string.Empty).Trim();
        if (ad.Length == 0)
        {
            return;
        }

        // An empty field means no surcharge; text that does not parse, or parses as negative,
        // stops here with a message and leaves the inputs as typed.
        var ek = string.IsNullOrWhiteSpace(HizliEkFiyat) ? 0 : Bicim.TutarCoz(HizliEkFiyat);
        if (ek is null or < 0)
        {
            HizliMesaj = "Ek fiyat geçersiz (ör. 5,00 ya da boş).";
            return;
        }

        // Ada göre seç/ekle (aynı grupta aynı ada bir özellik varsa yenisini açma; listedekini seç).
        var mevcut = Gruplar.SelectMany(g => g.Secenekler).FirstOrDefault(s =>
            s.Ad.Trim().Equals(ad, StringComparison.CurrentCultureIgnoreCase)
            && s.GrupAdi.Trim().Equals(grup, StringComparison.CurrentCultureIgnoreCase));
        if (mevcut is not null)
        {
            if (!mevcut.Secili)
            {
                Sec(mevcut);
            }

            HizliMesaj = $"'{mevcut.Ad}' zaten listede; seçildi.";
            HizliAd = string.Empty;
            HizliEkFiyat = string.Empty;
            return;
        }

        OzellikKarti? kart;
        try
        {
            // A null result means the callback declined to create the feature; cancellation is not
            // caught and propagates out of the command.
            kart = await _hizliEkle(grup, ad, ek.Value);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            HizliMesaj = "Özellik eklenemedi: " + ex.Message;
            return;
        }

        if (kart is null)
        {
            HizliMesaj = "Özellik eklenmedi (onay verilmedi).";
            return;
        }

        var secenek = new OzellikSecenegi(kart, secili: false, TabanFiyat);
        // The new option joins the group whose name matches the card's trimmed group name, or else
        // a new group with no rule appended at the end.
        var grupSecimi = Gruplar.FirstOrDefault(g => g.Ad.Equals(kart.GrupAdi.Trim(), StringComparison.CurrentCultureIgnoreCase));
        if (grupSecimi is null)
        {
            grupSecimi = new OzellikGrubuSecimi(kart.GrupAdi.Trim(), []);
            Gruplar.Add(grupSecimi);
        }

        grupSecimi.Secenekler.Add(secenek);
        // Going through Sec applies group limits, portion exclusivity and notifications; in a
        // group already holding EnCok options with EnCok above 1, the option is added but stays
        // unselected.
        Sec(secenek);
        HizliMesaj = $"'{kart.Ad}' eklendi ve kaydedildi (Ayarlar → Ürün Özellikleri).";
        HizliAd = string.Empty;
        HizliEkFiyat = string.Empty;
    }

    public string UrunAdi { get; }

    public long TabanFiyat { get; }

    public bool ZorunluMu { get; }

    public bool Duzenleme { get; }

    public ObservableCollection<OzellikGrubuSecimi> Gruplar { get; }

    /// <summary>
    /// Computed on each read rather than cached, so the dependent properties below refresh in the
    /// view only when Sec raises their change events.
    /// </summary>
    private IEnumerable<OzellikSecenegi> Secilenler => Gruplar.SelectMany(g => g.Secenekler).Where(s => s.Secili);

    public int SeciliSayisi => Secilenler.Count();

    /// <summary>
    /// Example: TabanFiyat 2000 with selected options of EkFiyat 500 and 250 gives 2750.
    /// </summary>
    public long BirimToplam => TabanFiyat + Secilenler.Sum(s => s.EkFiyat);

    public string TabanFiyatMetni => Bicim.Para(TabanFiyat);

    public string BirimToplamMetni => Bicim.Para(BirimToplam);

    public string Baslik => Duzenleme ? $"{UrunAdi} · Özellikleri Düzenle" : $"{UrunAdi} · Özellik Seçimi";

    public string EkleMetni => (Duzenleme ? "Uygula" : "Sepete Ekle") + (SeciliSayisi > 0 ? $" ({SeciliSayisi} özellik)" : string.Empty);

    /// <summary>Zorunlu ürün (Türk çayı gibi): özelliksiz eklenemez, buton gizlenir.</summary>
    public bool OzelliksizGorunur => !ZorunluMu;

    public string Bilgi
    {
        get
        {
            var eksik = EksikGrup;
            // The missing-group hint appears only once something is selected; with nothing
            // selected the general prompt is shown even if a group is short.
            if (eksik is not null && SeciliSayisi > 0)
            {
                return $"{eksik.Ad}: en az {eksik.EnAz} seçim yapın.";
            }

            return SeciliSayisi == 0
                ? (ZorunluMu ? "Bu üründe en az bir özellik seçilmelidir." : "Özellik seçin ya da Sade Ekle (F2) ile özelliksiz ekleyin.")
                : $"{SeciliSayisi} özellik seçildi.";
        }
    }

    /// <summary>Tamam ise seçim; null: Sade Ekle (özelliksiz) ya da Vazgeç.</summary>
    public IReadOnlyList<SepetOzelligi>? Sonuc { get; private set; }

    public event EventHandler? KapatIstendi;

    /// <summary>
    /// First group whose minimum is not met; while it is non-null, SepeteEkle stays disabled.
    /// </summary>
    public OzellikGrubuSecimi? EksikGrup => Gruplar.FirstOrDefault(g => !g.EnAzSaglandi);

    [RelayCommand]
    private void Sec(OzellikSecenegi? secenek)
    {
        if (secenek is null)
        {
            return;
        }

        // Limits are checked only when selecting; deselecting always succeeds, even if it drops a
        // group below EnAz.
        if (!secenek.Secili)
        {
            var grup = Gruplar.FirstOrDefault(g => g.Secenekler.Contains(secenek));
            // Example: with EnCok 1 and one option chosen, picking another clears the group first
            // so the new one replaces it; with EnCok 2 and two chosen, a third click is ignored.
            if (grup is not null && grup.EnCok > 0 && grup.SeciliSayisi >= grup.EnCok)
            {
                if (grup.EnCok == 1)
                {
                    // Tek seçimli grup: öbeği düşür.
                    foreach (var diger in grup.Secenekler)
                    {
                        diger.Secili = false;
                    }
                }
                else
                {
                    return;
                }
            }

            // The clicked option is cleared here too, but the toggle below runs afterwards, so it
            // ends up selected whichever group it is in.
            if (secenek.PorsiyonMu)
            {
                // Porsiyon seçenekleri birbirini dışlar: tüm gruplardaki porsiyonları düşür.
                foreach (var diger in Gruplar.SelectMany(g => g.Secenekler).Where(s => s.PorsiyonMu))
                {
                    diger.Secili = false;
                }
            }
        }

        secenek.Secili = !secenek.Secili;
        OnPropertyChanged(nameof(SeciliSayisi));
        OnPropertyChanged(nameof(BirimToplam));
        OnPropertyChanged(nameof(BirimToplamMetni));
        OnPropertyChanged(nameof(EkleMetni));
        OnPropertyChanged(nameof(Bilgi));
        // CanExecute depends on SeciliSayisi and EksikGrup, so the add button is re-evaluated
        // after each toggle.
        SepeteEkleCommand.NotifyCanExecuteChanged();
    }

    /// <summary>
    /// A mandatory product needs at least one option, and every group must meet its minimum.
    /// </summary>
    private bool EklenebilirMi() => (!ZorunluMu || SeciliSayisi > 0) && EksikGrup is null;

    [RelayCommand(CanExecute = nameof(EklenebilirMi))]
    private void SepeteEkle()
    {
        Bitir(Secilenler.Select(s => new SepetOzelligi(s.Id, s.GrupAdi, s.Ad, s.EkFiyat)).ToList());
    }

    /// <summary>
    /// An empty list, unlike the null from Vazgec, tells the caller to add the product without
    /// features.
    /// </summary>
    [RelayCommand(CanExecute = nameof(OzelliksizGorunur))]
    private void OzelliksizEkle() => Bitir(Array.Empty<SepetOzelligi>());

    [RelayCommand]
    private void Vazgec() => Bitir(null);

    /// <summary>
    /// Sonuc is set before the close event so handlers reading it see the final choice.
    /// </summary>
    private void Bitir(IReadOnlyList<SepetOzelligi>? sonuc)
    {
        Sonuc = sonuc;
        KapatIstendi?.Invoke(this, EventArgs.Empty);
    }
}
