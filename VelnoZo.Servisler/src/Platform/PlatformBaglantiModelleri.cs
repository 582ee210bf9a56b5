using VelnoZo.Ortak.Platform;

namespace VelnoZo.Servisler.Platform;

/// <summary>
/// Panele döndürülen hassas-değer içermeyen bağlantı özeti.
/// </summary>
public sealed record PlatformBaglantiOzeti(
    string Platform,
    string Ad,
    bool Aktif,
    bool TestModu,
    bool OtomatikKabul,
    int HazirlikDakika,
    string? TabanAdres,
    IReadOnlyDictionary<string, string> AcikAlanlar,
    IReadOnlyDictionary<string, string> GizliMaskeler,
    DateTime? SonTemasZamani,
    string? SonTestSonucu,
    DateTime? SonTestZamani,
    string? WebhookAdresi,
    bool BulutaGonderilecek)
{
    /// <summary>Platform katalog tanımı.</summary>
    public PlatformTanimi Tanim => PlatformKatalogu.Bul(Platform);
}

/// <summary>
/// Platform bağlantısı için girdi modeli.
/// </summary>
public sealed class PlatformBaglantiGirdisi
{
    /// <summary>Platform kodu.</summary>
    public string Platform { get; init; } = string.Empty;

    /// <summary>Sistem aktifliği.</summary>
    public bool Aktif { get; init; }

    /// <summary>Otomatik kabul.</summary>
    public bool OtomatikKabul { get; init; }

    /// <summary>Hazırlık süresi (dak.).</summary>
    public int HazirlikDakika { get; init; } = 20;

    /// <summary>İsteğe özel taban adres.</summary>
    public string? TabanAdres { get; init; }

    /// <summary>Test modu.</summary>
    public bool TestModu { get; init; } = true;

    /// <summary>Yalnızca ilgili platformun adaptör ayarları.</summary>
    public Dictionary<string, string?> Alanlar { get; init; } = new(StringComparer.Ordinal);

    /// <inheritdoc />
    public override string ToString()
    {
        // Only the platform code goes into the text form; Alanlar may hold secret adapter
        // settings, so its values are left out of logs and debug output.
        return "PlatformBaglantiGirdisi(" + Platform + ")";
    }
}

/// <summary>
/// Çözümlenmiş adaptör ayarı (alan değerleri metin gösterimine katılmaz).
/// </summary>
public sealed class PlatformAdaptorAyari
{
    /// <summary>Platform kodu.</summary>
    public string Platform { get; init; } = string.Empty;

    /// <summary>Aktiflik.</summary>
    public bool Aktif { get; init; }

    /// <summary>Test modu.</summary>
    public bool TestModu { get; init; } = true;

    /// <summary>Otomatik kabul.</summary>
    public bool OtomatikKabul { get; init; }

    /// <summary>Hazırlık dakikası.</summary>
    public int HazirlikDakika { get; init; } = 20;

    /// <summary>Taban adres.</summary>
    public string? TabanAdres { get; init; }

    /// <summary>Platforma özel alanlar.</summary>
    public IReadOnlyDictionary<string, string?> Alanlar { get; init; } = new Dictionary<string, string?>();

    /// <summary>Alan okur (boş/whitespace=null).</summary>
    /// <param name="anahtar">Alan adı.</param>
    public string? Alan(string anahtar)
    {
        // Returns null both when the key is absent and when its value is null, empty or
        // whitespace, so callers test one case. Lookup uses the dictionary's own comparer; the
        // default here is ordinal, so "ApiKey" and "apikey" are different fields.
        return Alanlar.TryGetValue(anahtar, out string? deger) && !string.IsNullOrWhiteSpace(deger) ? deger : null;
    }

    /// <inheritdoc />
    public override string ToString()
    {
        // Like the input model, only the platform code and test flag are shown, never field
        // values, so logging this object does not expose credentials.
        return $"PlatformAdaptorAyari({Platform}, test={TestModu})";
    }
}
