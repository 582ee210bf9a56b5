/*
 * Gives typed, read-only access over a key-to-string settings map. Metin is the single lookup that
 * the other members use: a stored value wins, then the catalog default from AyarKatalogu, and
 * otherwise an empty string. Boolean, number and list members parse that text, and they fall back
 * to false, 0, fixed defaults or an empty list instead of throwing.
 */
using System.Globalization;

namespace VelnoZo.Servisler.Ayarlar;

/// <summary>Okunmuş ayar kümesi üstünde tipli erişim.</summary>
public sealed class AyarDegerleri
{
    private readonly IReadOnlyDictionary<string, string> _degerler;
    public AyarDegerleri(IReadOnlyDictionary<string, string> degerler) { _degerler = degerler; }

    public IReadOnlyDictionary<string, string> Sozluk => _degerler;

    public string Metin(string anahtar) => _degerler.TryGetValue(anahtar, out var v) ? v : AyarKatalogu.Bul(anahtar)?.Varsayilan ?? string.Empty;
    /// <summary>
    /// Anything bool.TryParse rejects reads as false, including an empty string.
    /// </summary>
    public bool Mantik(string anahtar) => bool.TryParse(Metin(anahtar), out var b) && b;
    /// <summary>
    /// Unparsable or overflowing text yields 0, so a 0 cannot be told apart from a missing or bad
    /// value.
    /// </summary>
    public long Sayi(string anahtar) => long.TryParse(Metin(anahtar), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : 0;

    // ── Görünüm ──
    public bool KoyuTema => Metin("Gorunum.Tema") != "Acik";
    /// <summary>
    /// Unrecognized values, including an empty one, get the middle setting: 1.00 here and 44 on the
    /// next line.
    /// </summary>
    public double OlcekCarpani => Metin("Gorunum.Olcek") switch { "Buyuk" => 1.15, "EkstraBuyuk" => 1.30, _ => 1.00 };
    public double SatirYuksekligi => Metin("Gorunum.SatirYuksekligi") switch { "Sik" => 36, "Genis" => 56, _ => 44 };
    public (int sutun, int satir) FavoriIzgara
    {
        get
        {
            // Expects columns and rows joined by "x". For example, "6x3" gives (6, 3), while any
            // other shape or a non-numeric part gives (5, 4).
            var p = Metin("Favori.Izgara").Split('x');
            return p.Length == 2 && int.TryParse(p[0], out var s) && int.TryParse(p[1], out var r) ? (s, r) : (5, 4);
        }
    }

    /// <summary>Katalogdaki varsayılan değerlerden oluşan ayar kümesi.</summary>
    public static AyarDegerleri Varsayilanlar { get; } = new(AyarKatalogu.Tumu.ToDictionary(t => t.Anahtar, t => t.Varsayilan, StringComparer.Ordinal));

    // ── Stok/satış kuralları ──
    public string NegatifStokKurali => Metin("Stok.NegatifStokKurali");
    public string SatisSonrasiFis => Metin("Satis.FisYazdirma");

    /// <summary>Hizli nakit banknotlar (kuruş) — virgülle ayrılmış liralık değerlerden. Boş/bozuk
    /// girişler sessizce atlanır.</summary>
    public IReadOnlyList<long> HizliBanknotlar => Metin("Odeme.HizliBanknotlar")
        .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
        .Select(p => long.TryParse(p, NumberStyles.None, CultureInfo.InvariantCulture, out var t) ? t * 100 : 0)
        .Where(t => t > 0)
        .ToList();

    /// <summary>Stok sayfasındaki hızlı miktar düğmeleri. En fazla 6.
    /// Boş/bozuk girişler sessizce atlanır.</summary>
    public IReadOnlyList<long> StokHizliMiktarlar => Metin("Stok.HizliMiktarlar")
        .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
        .Select(p => long.TryParse(p, NumberStyles.None, CultureInfo.InvariantCulture, out var t) ? t : 0)
        .Where(t => t > 0 && t <= 100000)
        .Take(6)
        .ToList();

    /// <summary>Ödeme türü hızlı düğmelerde gösterilsin mi? İlgili ayardan okunur.</summary>
    public bool OdemeTuruAcik(Data.Varliklar.OdemeTuru tur) => tur switch
    {
        Data.Varliklar.OdemeTuru.Nakit => Mantik("Odeme.Nakit"),
        Data.Varliklar.OdemeTuru.Kart => Mantik("Odeme.Kart"),
        Data.Varliklar.OdemeTuru.Veresiye => Mantik("Odeme.Veresiye"),
        Data.Varliklar.OdemeTuru.YemekKarti => Mantik("Odeme.YemekKarti"),
        Data.Varliklar.OdemeTuru.Havale => Mantik("Odeme.Havale"),
        _ => false
    };

    /// <summary>
    /// Only the non-blank lines are kept, in key order, so an empty first line lets the second and
    /// third move up.
    /// </summary>
    public IReadOnlyList<string> UstBilgiSatirlari => Satirlar("Fis.UstBilgi1", "Fis.UstBilgi2", "Fis.UstBilgi3");
    public IReadOnlyList<string> AltBilgiSatirlari => Satirlar("Fis.AltBilgi1", "Fis.AltBilgi2", "Fis.AltBilgi3");

    /// <summary>
    /// Each key goes through Metin, so a key that has no stored value uses its catalog default.
    /// </summary>
    private List<string> Satirlar(params string[] anahtarlar)
        => anahtarlar.Select(Metin).Where(s => !string.IsNullOrWhiteSpace(s)).ToList();
}
