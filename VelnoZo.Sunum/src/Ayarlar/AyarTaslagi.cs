using VelnoZo.Servisler.Ayarlar;
using CommunityToolkit.Mvvm.ComponentModel;

namespace VelnoZo.Sunum.Ayarlar;

/// <summary>Seçenek öğesi — Deger (sözlüğe yazılan) + Ad (ekranda gösterilen).</summary>
public sealed record SecenekOgesi(string Deger, string Ad)
{
    /// <summary>
    /// Lists and combo boxes show the display name, while the stored value stays in Deger.
    /// </summary>
    public override string ToString() => Ad;
}

/// <summary>
/// Ayar taslağı — değişiklikler kaydedilene dek burada tutulur; indeksleyici ayarın türüne göre değeri
/// bool ya da metin olarak verir. Kullanıcı değiştirince <see cref="DegerDegisti"/> tetiklenir.
/// </summary>
public sealed class AyarTaslagi : ObservableObject
{
    /// <summary>
    /// Not readonly because Yukle replaces it wholesale with a fresh ordinal copy instead of
    /// mutating the caller's dictionary.
    /// </summary>
    private Dictionary<string, string> _kayitli = new(StringComparer.Ordinal);
    private readonly Dictionary<string, string> _taslak = new(StringComparer.Ordinal);

    public event EventHandler<string>? DegerDegisti;

    public object? this[string anahtar]
    {
        get
        {
            var metin = Metin(anahtar);
            var tanim = AyarKatalogu.Bul(anahtar);
            // Bool settings always yield a bool; unparsable or empty text reads as false. Other
            // kinds return the raw text.
            return tanim?.Tur == AyarTuru.Mantik ? bool.TryParse(metin, out var b) && b : metin;
        }
        set
        {
            // Everything is stored as invariant text: doubles are rounded to whole numbers (2.5
            // becomes "2" under banker's rounding), null becomes an empty string, and an option
            // stores its Deger.
            var metin = value switch
            {
                bool b => b ? "true" : "false",
                double d => Math.Round(d).ToString(System.Globalization.CultureInfo.InvariantCulture),
                SecenekOgesi so => so.Deger,
                _ => value is null ? string.Empty : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty,
            };
            // Compared against the effective value, so setting back the saved or default value
            // raises no events. An earlier draft entry is only overwritten, never removed.
            if (Metin(anahtar) == metin) return; // değişmedi; atış yok
            _taslak[anahtar] = metin;
            // "Item[]" tells bindings that every indexer value may have changed.
            OnPropertyChanged("Item[]");
            OnPropertyChanged(nameof(DegisiklikVar));
            OnPropertyChanged(nameof(DegisiklikSayisi));
            DegerDegisti?.Invoke(this, anahtar);
        }
    }

    /// <summary>Taslaktaki yeni değeri; yoksa kayıtlı değeri, o da yoksa katalog varsayılanını döndürür.</summary>
    public string Metin(string anahtar) =>
        _taslak.TryGetValue(anahtar, out var t) ? t :
        _kayitli.TryGetValue(anahtar, out var k) ? k :
        AyarKatalogu.Bul(anahtar)?.Varsayilan ?? string.Empty;

    /// <summary>Kayıtlı değerden farklı olan taslak ayarlar.</summary>
    public IReadOnlyDictionary<string, string> Degisenler => _taslak
        .Where(kv => !_kayitli.TryGetValue(kv.Key, out var k) || k != kv.Value)
        .ToDictionary(kv => kv.Key, kv => kv.Value);

    public bool DegisiklikVar => Degisenler.Count > 0;
    /// <summary>
    /// Each read recomputes the whole dictionary, so the count is never cached.
    /// </summary>
    public int DegisiklikSayisi => Degisenler.Count; // taslak değişirse panel otomatik günceller.

    /// <summary>Kayıtlı değerlerle taslağın birleşimi — kaydetmeden anlık tam değer kümesi.</summary>
    public AyarDegerleri Anlik()
    {
        var birlesik = new Dictionary<string, string>(_kayitli, StringComparer.Ordinal);
        // Draft entries override saved ones; keys found in neither are absent, so no catalog
        // defaults are filled in.
        foreach (var kv in _taslak) birlesik[kv.Key] = kv.Value;
        return new AyarDegerleri(birlesik);
    }

    public void Yukle(AyarDegerleri kayitli)
    {
        // Loading discards every unsaved draft change.
        _kayitli = new Dictionary<string, string>(kayitli.Sozluk, StringComparer.Ordinal);
        _taslak.Clear();
        OnPropertyChanged("Item[]");
        OnPropertyChanged(nameof(DegisiklikVar));
        OnPropertyChanged(nameof(DegisiklikSayisi));
        // An empty key signals that all settings may have changed.
        DegerDegisti?.Invoke(this, string.Empty);
    }
}
