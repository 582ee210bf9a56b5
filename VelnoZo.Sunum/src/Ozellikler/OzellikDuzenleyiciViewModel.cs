/*
 * Edits one product's selectable options, their per-group minimum/maximum rules and template-based
 * additions, holding every value as editable text until it is read back. Yukle fills the
 * collections inside a loading flag, so the change handlers refresh the summary but leave Degisti
 * false. After loading, any row edit, collection change or flag change sets Degisti and refreshes
 * OzetMetni. Oku and OkuGruplar turn the text back into records, stopping at the first invalid
 * value with Hata set. AktifMi and ZorunluMu are coupled, so turning active off clears required
 * and turning required on forces active.
 */
using System.Collections.ObjectModel;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.Ozellikler;

/// <summary>
/// Ürün kartı seçim kutucukları editörü.
/// </summary>
public sealed partial class OzellikDuzenleyiciViewModel : ObservableObject
{
    /// <summary>
    /// True only while Yukle runs, so handlers that fire during loading refresh the summary without
    /// marking the editor as changed.
    /// </summary>
    private bool _yukleniyor;

    public ObservableCollection<OzellikDuzenSatiri> Satirlar { get; } = new();

    /// <summary>Büfe şablonları — seçilip "şablondan ekle" ile mevcut listeye eklenir.</summary>
    public ObservableCollection<OzellikSablonKarti> Sablonlar { get; } = new();

    /// <summary>Grup kuralları — grup başına seçilebilecek en az/en çok.</summary>
    public ObservableCollection<OzellikGrubuDuzenSatiri> GrupKurallari { get; } = new();

    /// <summary>
    /// Toggling this notifies OzetMetni and runs OnAktifMiChanged, which can clear ZorunluMu.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(OzetMetni))]
    private bool _aktifMi;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(OzetMetni))]
    private bool _zorunluMu;

    /// <summary>
    /// A new selection re-evaluates whether SablondanEkleCommand can run.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SablondanEkleCommand))]
    private OzellikSablonKarti? _seciliSablon;

    [ObservableProperty]
    private string _yeniGrup = string.Empty;

    [ObservableProperty]
    private string _yeniAd = string.Empty;

    [ObservableProperty]
    private string _yeniEkFiyat = string.Empty;

    /// <summary>
    /// Set by any row, collection or flag change made outside Yukle, and reset only at the end of
    /// Yukle.
    /// </summary>
    [ObservableProperty]
    private bool _degisti;

    [ObservableProperty]
    private string? _hata;

    /// <summary>
    /// Holds the option ids from the last Yukle. Rows added by SatirEkle or SablondanEkle carry a
    /// null id and are never in it.
    /// </summary>
    private readonly HashSet<Guid> _yuklenenIdler = new();

    public OzellikDuzenleyiciViewModel()
    {
        // Rows added later get their PropertyChanged hooked here, so edits inside a row also set
        // Degisti.
        Satirlar.CollectionChanged += Satirlar_CollectionChanged;
    }

    /// <summary>En az bir grup kuralı girilmiş mi (editörün açık gösterilmesi için).</summary>
    public bool GrupKuraliVar => GrupKurallari.Count > 0;

    /// <summary>
    /// Kural sekmesini açarken çağrılır: mevcut seçeneklerdeki her grup için bir satır bulunsun
    /// (daha önce hiç kural girilmemiş kartlarda da gruplar listelensin diye) ve artık seçenekleri
    /// kalmamış gruplar (silinmiş/adı değişmiş) listeden çıkarılsın.
    /// </summary>
    [RelayCommand]
    public void GrupKurallariniTazele()
    {
        // Collects the trimmed, non-empty group names without case-sensitive duplicates, keeping
        // the first spelling. For example, " Sos", "sos" and "" yield just "Sos".
        var gruplar = Satirlar
            .Select(s => (s.GrupAdi ?? string.Empty).Trim())
            .Where(g => g.Length > 0)
            .Distinct(StringComparer.CurrentCultureIgnoreCase)
            .ToList();

        // The filter is copied with ToList before removal, because removing items from a
        // collection while enumerating it would throw.
        foreach (var kural in GrupKurallari.Where(k =>
                     !gruplar.Contains(k.GrupAdi, StringComparer.CurrentCultureIgnoreCase))
                 .ToList())
        {
            GrupKurallari.Remove(kural);
        }

        foreach (var g in gruplar)
        {
            if (!GrupKurallari.Any(k => string.Equals(k.GrupAdi, g, StringComparison.CurrentCultureIgnoreCase)))
            {
                // Groups that had no rule get one with both limits at 0.
                GrupKurallari.Add(new OzellikGrubuDuzenSatiri(g, 0, 0));
            }
        }

        // GrupKuraliVar is computed, so the binding must be told about it explicitly.
        OnPropertyChanged(nameof(GrupKuraliVar));
    }

    /// <summary>En az bir büfe şablonu var mı (şablon bölümünün açık gösterilmesi için)?</summary>
    public bool SablonVar => Sablonlar.Count > 0;

    /// <summary>Kapı özeti (Kart Ayarları sekmesi başlığı için): "3 özellik · 1 ücretli · en az bir seçim zorunlu".</summary>
    public string OzetMetni
    {
        get
        {
            if (!AktifMi)
            {
                return "Kapalı · ürün kasada tek tıkla eklenir.";
            }

            // A price text that does not parse gives null and is not counted, and neither is zero.
            // For example, "25,00", "0" and "abc" count as one paid option.
            var ucretli = Satirlar.Count(s => Bicim.TutarCoz(s.EkFiyatMetni) is > 0);
            return $"{Satirlar.Count} özellik · {ucretli} ücretli{(ZorunluMu ? " · en az bir seçim zorunlu" : string.Empty)}";
        }
    }

    public void Yukle(UrunOzellikleri? urun)
    {
        // The finally block clears the flag even if loading throws, so later edits are still
        // tracked.
        _yukleniyor = true;
        try
        {
            Satirlar.Clear();
            // AktifMi is set before ZorunluMu because the reverse order could let a false AktifMi
            // clear a loaded ZorunluMu. A null product empties the editor and leaves both flags
            // false.
            AktifMi = urun?.AktifMi ?? false;
            ZorunluMu = urun?.ZorunluMu ?? false;
            _yuklenenIdler.Clear();
            foreach (var o in urun?.Ozellikler ?? Array.Empty<OzellikKarti>())
            {
                Satirlar.Add(new OzellikDuzenSatiri(o.Id, o.GrupAdi, o.Ad, o.EkFiyat, o.Aktif, o.Malzemesiz, o.PorsiyonKatsayisi));
                _yuklenenIdler.Add(o.Id);
            }

            GrupKurallari.Clear();
            foreach (var kural in urun?.Gruplar ?? Array.Empty<OzellikGrubuKurali>())
            {
                GrupKurallari.Add(new OzellikGrubuDuzenSatiri(kural.GrupAdi, kural.EnAz, kural.EnCok));
            }
            // Drops loaded rules whose group has no options and adds 0/0 rules for groups that
            // lack one.
            GrupKurallariniTazele();

            YeniGrup = YeniAd = YeniEkFiyat = string.Empty;
            // Resets Degisti explicitly, since it may have been true from before this load.
            Degisti = false;
        }
        finally
        {
            _yukleniyor = false;
        }

        OnPropertyChanged(nameof(OzetMetni));
    }

    /// <summary>Büfe şablonu editöre yüklenir: şablonun özellik satırları ve grup kuralları.</summary>
    public void SablonYukle(OzellikSablonKarti sablon)
    {
        // Replaces the editor contents, whereas SablondanEkle appends. Because this goes through
        // Yukle, Degisti ends false and YuklenenIdler holds the template's option ids.
        Yukle(new UrunOzellikleri(Guid.Empty, sablon.Ad, 0, true, false, sablon.Ozellikler) { Gruplar = sablon.Gruplar });
    }

    /// <summary>Son yüklemede karttan gelen satırların kimlikleri.</summary>
    public IReadOnlySet<Guid> YuklenenIdler => _yuklenenIdler;

    /// <summary>Büfe şablonları — seçili şablonu korur.</summary>
    public void SablonlariAyarla(IEnumerable<OzellikSablonKarti> sablonlar)
    {
        // Re-selects the template by id. If the id is no longer in the list, or nothing was
        // selected, the selection becomes null and the add command is disabled.
        var secili = SeciliSablon?.Id;
        Sablonlar.Clear();
        foreach (var s in sablonlar)
        {
            Sablonlar.Add(s);
        }
        SeciliSablon = Sablonlar.FirstOrDefault(s => s.Id == secili);
        OnPropertyChanged(nameof(SablonVar));
    }

    [RelayCommand]
    public void SatirEkle()
    {
        var ad = (YeniAd ?? string.Empty).Trim();
        // Blank price text means 0. Text that does not parse rejects the row and leaves the inputs
        // as they are.
        var ekFiyat = string.IsNullOrWhiteSpace(YeniEkFiyat) ? 0L : Bicim.TutarCoz(YeniEkFiyat);
        if (ekFiyat is null)
        {
            Hata = "Ek fiyat geçersiz (ör. 25,00 ya da 0).";
            return;
        }

        Satirlar.Add(new OzellikDuzenSatiri(null, (YeniGrup ?? string.Empty).Trim(), ad, ekFiyat.Value, true, false, 0));
        // YeniGrup is not cleared, so consecutive options land in the same group.
        YeniAd = YeniEkFiyat = string.Empty;
        Hata = null;

        // A row with an empty name is still added but does not switch the card on.
        if (!AktifMi && ad.Length > 0)
        {
            AktifMi = true;
        }
    }

    [RelayCommand]
    public void SatirSil(OzellikDuzenSatiri? satir)
    {
        if (satir is not null)
        {
            // Removal goes through CollectionChanged, which unhooks the row and sets Degisti.
            Satirlar.Remove(satir);
        }
    }

    [RelayCommand]
    public void Yukari(OzellikDuzenSatiri? satir) => Tasi(satir, -1);

    [RelayCommand]
    public void Asagi(OzellikDuzenSatiri? satir) => Tasi(satir, 1);

    /// <summary>
    /// A yon of -1 moves the row up and +1 moves it down. Moves past either end are ignored; for
    /// example, moving the last of 3 rows down gives a target of 3, which is not below Count.
    /// </summary>
    private void Tasi(OzellikDuzenSatiri? satir, int yon)
    {
        if (satir is null)
        {
            return;
        }
        var index = Satirlar.IndexOf(satir);
        var hedef = index + yon;
        if (index < 0 || hedef < 0 || hedef >= Satirlar.Count)
        {
            return;
        }
        Satirlar.Move(index, hedef);
    }

    private bool SablonSeciliMi() => SeciliSablon is not null;

    /// <summary>
    /// Seçili şablonu mevcut listeye ekler (geçersiz kılmaz, üstüne ekler). Aynı grup+ad çifti
    /// zaten varsa atlanır — böylece tekrar tekrar basılınca çift seçenek oluşmaz.
    /// </summary>
    [RelayCommand(CanExecute = nameof(SablonSeciliMi))]
    public void SablondanEkle()
    {
        var s = SeciliSablon;
        if (s is null)
        {
            return;
        }

        // HashSet.Add returns false for a key that is already present, so duplicates inside the
        // template itself are skipped too.
        var mevcutAnahtarlar = Satirlar.Select(x => Anahtar(x.GrupAdi, x.Ad)).ToHashSet();
        var eklenen = 0;
        foreach (var o in s.Ozellikler)
        {
            if (mevcutAnahtarlar.Add(Anahtar(o.GrupAdi, o.Ad)))
            {
                Satirlar.Add(new OzellikDuzenSatiri(null, o.GrupAdi, o.Ad, o.EkFiyat, o.Aktif, o.Malzemesiz, o.PorsiyonKatsayisi));
                eklenen++;
            }
        }

        // Template rules are added only for groups that have no rule yet, so existing limits are
        // kept.
        foreach (var kural in s.Gruplar.Where(k =>
                     !GrupKurallari.Any(g => string.Equals(g.GrupAdi, k.GrupAdi, StringComparison.CurrentCultureIgnoreCase))))
        {
            GrupKurallari.Add(new OzellikGrubuDuzenSatiri(kural.GrupAdi, kural.EnAz, kural.EnCok));
        }
        // Rules for groups that ended up with no options are dropped, and 0/0 rules are added for
        // the remaining groups.
        GrupKurallariniTazele();

        // Turns the card on even when nothing new was added.
        AktifMi = true;
        Hata = eklenen == 0 ? $"'{s.Ad}' şablonundaki özelliklerin hepsi zaten listede." : null;
    }

    /// <summary>Editörün güncel hâli; geçersiz ek fiyatta null + Hata.</summary>
    public IReadOnlyList<OzellikSatiri>? Oku()
    {
        // Converts each row in order and returns null at the first invalid row, so a caller gets
        // either every row or none.
        var sonuc = new List<OzellikSatiri>(Satirlar.Count);
        foreach (var s in Satirlar)
        {
            var ekFiyat = string.IsNullOrWhiteSpace(s.EkFiyatMetni) ? 0L : Bicim.TutarCoz(s.EkFiyatMetni);
            if (ekFiyat is null)
            {
                Hata = $"'{s.Ad}' ek fiyatı geçersiz (ör. 25,00 ya da 0).";
                return null;
            }

            // Blank portion text is stored as 0.
            var porsiyonKatsayisi = 0;
            if (!string.IsNullOrWhiteSpace(s.PorsiyonMetni))
            {
                if (!decimal.TryParse(s.PorsiyonMetni.Trim(), System.Globalization.NumberStyles.Number, Bicim.Tr, out var porsiyon) || porsiyon <= 0)
                {
                    Hata = $"'{s.Ad}' porsiyon katsayısı geçersiz (ör. 0,5 ya da 1,5).";
                    return null;
                }

                // The factor is stored scaled by 1000 and rounded. For example, "0,5" gives 500
                // and "1,5" gives 1500.
                porsiyonKatsayisi = (int)Math.Round(porsiyon * 1000m);
            }

            sonuc.Add(new OzellikSatiri(s.Id, s.GrupAdi ?? string.Empty, s.Ad ?? string.Empty, ekFiyat.Value, s.Aktif)
            {
                Malzemesiz = s.Malzemesiz,
                PorsiyonKatsayisi = porsiyonKatsayisi,
            });
        }

        // Clears any message left over from an earlier failed read.
        Hata = null;
        return sonuc;
    }

    /// <summary>Grup kurallarının güncel hâli; geçersiz sayıda null + Hata.</summary>
    public IReadOnlyList<OzellikGrubuKurali>? OkuGruplar()
    {
        // Refreshes the rules first, so the result matches the groups that the current rows use.
        GrupKurallariniTazele();
        var sonuc = new List<OzellikGrubuKurali>();
        foreach (var g in GrupKurallari)
        {
            // A null limit counts as 0. Any other text that is not an integer stops the read with
            // Hata set.
            if (!int.TryParse((g.EnAzMetni ?? "0").Trim(), out var enAz)
                || !int.TryParse((g.EnCokMetni ?? "0").Trim(), out var enCok))
            {
                Hata = $"'{g.GrupAdi}': en az / en çok sayı olmalıdır.";
                return null;
            }

            sonuc.Add(new OzellikGrubuKurali(g.GrupAdi, enAz, enCok));
        }

        return sonuc;
    }

    private void Satirlar_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (e.NewItems is not null)
        {
            foreach (OzellikDuzenSatiri satir in e.NewItems)
            {
                satir.PropertyChanged += Satir_PropertyChanged;
            }
        }

        if (e.OldItems is not null)
        {
            foreach (OzellikDuzenSatiri satir in e.OldItems)
            {
                satir.PropertyChanged -= Satir_PropertyChanged;
            }
        }

        // Collection changes made during Yukle do not count as user edits.
        if (!_yukleniyor)
        {
            Degisti = true;
        }

        OnPropertyChanged(nameof(OzetMetni));
    }

    private void Satir_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (!_yukleniyor)
        {
            Degisti = true;
        }

        OnPropertyChanged(nameof(OzetMetni));
    }

    /// <summary>Büyük/küçük harfe duyarsız, Türkçe kültürle küçültülmüş anahtar (grup/ad çakışma denetimi için).</summary>
    private static string Anahtar(string? grup, string? ad)
        => (grup ?? string.Empty).Trim().ToLower(Bicim.Tr) + "\u001F" + (ad ?? string.Empty).Trim().ToLower(Bicim.Tr);

    partial void OnAktifMiChanged(bool value)
    {
        if (!_yukleniyor)
        {
            Degisti = true;
        }

        // Turning the card off also turns off the required flag. That change re-enters
        // OnZorunluMuChanged with false, which does nothing further.
        if (!value)
        {
            ZorunluMu = false;
        }
    }

    partial void OnZorunluMuChanged(bool value)
    {
        if (!_yukleniyor)
        {
            Degisti = true;
        }

        // Requiring a selection turns the card on. This does not loop, because AktifMi becoming
        // true leaves ZorunluMu alone.
        if (value && !AktifMi)
        {
            AktifMi = true;
        }
    }
}
