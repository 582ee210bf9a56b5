using System.Security.Cryptography;

namespace VelnoZo.Ortak;

/// <summary>
/// Birden çok güvenilir açık anahtarı tutan halka; imza doğrulaması `kid`'e göre hangi
/// anahtarla yapılacağını seçer, kimliği halkada olmayan bir anahtarla gelen imza reddedilir.
/// </summary>
public sealed class AnahtarHalkasi
{
    private readonly Dictionary<string, GuvenilirAnahtar> _anahtarlar;

    /// <summary>
    /// Güvenilen açık anahtarlardan halkayı kurar. <paramref name="kidsizAnahtarPem"/> verilirse
    /// halkaya eklenir ve `kid` taşımayan imzalar, <paramref name="kidsizGecerlilikSonuUtc"/>
    /// anına kadar (verilmemişse süresiz) bu anahtarla doğrulanır.
    /// </summary>
    public AnahtarHalkasi(IEnumerable<string> acikAnahtarPemleri, string? kidsizAnahtarPem = null, DateTime? kidsizGecerlilikSonuUtc = null)
    {
        _anahtarlar = new Dictionary<string, GuvenilirAnahtar>(StringComparer.Ordinal);
        // The keyless-signature key joins the ring too, so a kid computed from it always resolves.
        // Null and blank entries are dropped.
        foreach (var pem in acikAnahtarPemleri.Append(kidsizAnahtarPem).OfType<string>().Where(p => !string.IsNullOrWhiteSpace(p)))
        {
            var kid = AnahtarKimligi.Hesapla(pem);
            // TryAdd keeps the first entry, so a PEM listed twice, as in both lists, is stored
            // once.
            _anahtarlar.TryAdd(kid, new GuvenilirAnahtar(kid, pem));
        }

        KidsizAnahtarKid = string.IsNullOrWhiteSpace(kidsizAnahtarPem) ? null : AnahtarKimligi.Hesapla(kidsizAnahtarPem);
        KidsizGecerlilikSonuUtc = kidsizGecerlilikSonuUtc;
    }

    /// <summary>
    /// Tek makes the single key both a kid-selected key and the keyless key with no deadline.
    /// </summary>
    public static AnahtarHalkasi Tek(string acikAnahtarPem) => new([acikAnahtarPem], acikAnahtarPem);

    public IReadOnlyCollection<GuvenilirAnahtar> Anahtarlar => _anahtarlar.Values;

    /// <summary>
    /// `kid` taşımayan imzaların doğrulandığı anahtarın kimliği; <c>null</c> ise kimliksiz imza kabul edilmez.
    /// </summary>
    public string? KidsizAnahtarKid { get; }

    /// <summary>
    /// Kimliksiz imzaların kabul edildiği son an; <c>null</c> = sınır yok.
    /// </summary>
    public DateTime? KidsizGecerlilikSonuUtc { get; }

    public bool GuveniliyorMu(string kid) => _anahtarlar.ContainsKey(kid);

    /// <summary>
    /// İmzayı `kid` ile seçilen anahtarla doğrular; `kid` yoksa yalnız kimliksiz anahtarla ve
    /// onun geçerlilik sınırı geçilmemişse.
    /// </summary>
    public bool Dogrula(byte[] veri, byte[] imza, string? kid, DateTime simdiUtc)
    {
        var anahtar = !string.IsNullOrEmpty(kid)
            ? (_anahtarlar.TryGetValue(kid, out var k) ? k : null)
            : KidsizAnahtarKid is null || (KidsizGecerlilikSonuUtc is { } gecerlilik && simdiUtc >= gecerlilik)
                ? null
                : _anahtarlar[KidsizAnahtarKid];

        if (anahtar is null)
        {
            return false;
        }

        try
        {
            using var acik = ECDsa.Create();
            acik.ImportFromPem(anahtar.AcikAnahtarPem);
            return acik.VerifyData(veri, imza, HashAlgorithmName.SHA256, DSASignatureFormat.IeeeP1363FixedFieldConcatenation);
        }
        catch (Exception ex) when (ex is CryptographicException or ArgumentException)
        {
            return false;
        }
    }
}
