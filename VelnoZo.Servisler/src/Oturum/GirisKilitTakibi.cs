namespace VelnoZo.Servisler.Oturum;

/// <summary>
/// Belleğe dayalı, <b>uygulama-geneli tek paylaşımlı</b> giriş kilidi sayacı.
/// <c>KimlikDogrulamaServisi</c> kullanım başına üretildiğinden, 5 hatalı denemede 5 dk
/// kilit sayacının her seferinde sıfırdan başlamaması için sayaç servis örneklerinden
/// ayrı tutulur — tüm servisler aynı örneği paylaşır. Anahtar: normalize
/// (trim+ToUpperInvariant) kullanıcı kodu. Sunucu yeniden başlatılınca sayaç sıfırlanır.
/// </summary>
public sealed class GirisKilitTakibi
{
    /// <summary>Bu kadar hatalı denemeden sonra hesap kilitlenir.</summary>
    public const int AzamiHataliDeneme = 5;

    /// <summary>Kilit süresi.</summary>
    public static readonly TimeSpan KilitSuresi = TimeSpan.FromMinutes(5);

    /// <summary>
    /// All lock times come from this clock, so tests can move time forward past the five-minute
    /// lock.
    /// </summary>
    private readonly TimeProvider _zaman;
    /// <summary>
    /// Every read and write of the dictionary takes this lock, because one instance serves all
    /// requests at once.
    /// </summary>
    private readonly object _kilit = new();
    /// <summary>
    /// Keys are already trimmed and upper-cased by Anahtar, so an ordinal comparer is enough to
    /// make "ab " and "AB" count together.
    /// </summary>
    private readonly Dictionary<string, Kayit> _kayitlar = new(StringComparer.Ordinal);

    public GirisKilitTakibi(TimeProvider zaman)
    {
        _zaman = zaman ?? throw new ArgumentNullException(nameof(zaman));
    }

    /// <summary>Kilit sürelerinin hesaplandığı saat.</summary>
    public TimeProvider Zaman => _zaman;

    /// <summary>Kullanıcı şu an kilitliyse kalan süre, değilse null (süresi dolduysa sıfırlar).</summary>
    public TimeSpan? KalanKilit(string kullaniciKodu)
    {
        string anahtar = Anahtar(kullaniciKodu);
        lock (_kilit)
        {
            // A key that has failures but no lock end yet is counted as not locked.
            if (!_kayitlar.TryGetValue(anahtar, out Kayit? k) || k.KilitBitis is null)
                return null;
            TimeSpan kalan = k.KilitBitis.Value - _zaman.GetUtcNow();
            if (kalan > TimeSpan.Zero)
                return kalan;
            // An expired lock is removed when it is read, so the next wrong try starts again from
            // 1 rather than 5.
            _kayitlar.Remove(anahtar);
            return null;
        }
    }

    /// <summary>Hatalı denemeyi say; eşiğe ulaşılınca hesabı kilitle. (Kilitlendi, KalanDeneme)</summary>
    public (bool Kilitlendi, int KalanDeneme) HataliDenemeKaydet(string kullaniciKodu)
    {
        string anahtar = Anahtar(kullaniciKodu);
        lock (_kilit)
        {
            if (!_kayitlar.TryGetValue(anahtar, out Kayit? k))
                _kayitlar[anahtar] = k = new Kayit();
            k.HataliDeneme++;
            // The fifth wrong try locks the account and returns 0 tries left. For example, after 3
            // failures the method returns (false, 2).
            if (k.HataliDeneme >= AzamiHataliDeneme)
            {
                // A new failure after an expired entry was removed starts a fresh record, so the
                // lock end is always five minutes from the try that reached the limit.
                k.KilitBitis = _zaman.GetUtcNow() + KilitSuresi;
                return (true, 0);
            }
            return (false, AzamiHataliDeneme - k.HataliDeneme);
        }
    }

    /// <summary>Başarılı girişte sayacı temizle.</summary>
    public void Sifirla(string kullaniciKodu)
    {
        lock (_kilit)
            _kayitlar.Remove(Anahtar(kullaniciKodu));
    }

    /// <summary>
    /// A null code becomes an empty key, so null and whitespace-only codes share one counter.
    /// </summary>
    private static string Anahtar(string kod) => (kod ?? string.Empty).Trim().ToUpperInvariant();

    private sealed class Kayit
    {
        public int HataliDeneme;
        public DateTimeOffset? KilitBitis;
    }
}
