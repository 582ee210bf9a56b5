/*
 * Turns settings into hardware objects: FisYaziciOlustur picks a byte channel by connection type,
 * then wraps it in a printer chosen by command language, with a template carrying the paper width
 * and the cut setting.
 */
namespace VelnoZo.Donanim;

/// <summary>Ayarlardan yapılandırılmış yazıcıyı ve klavye barkod dinleyicisini kurar.</summary>
public static class DonanimFabrikasi
{
    /// <summary>
    /// Bağlantıyı <see cref="YaziciSecenekleri.Tur"/>'den, yazıcıyı <see cref="YaziciSecenekleri.Dil"/>'den
    /// seçer. Bağlantı yoksa ya da hedefi eksikse her çağrıda hata veren yazıcı döner.
    /// </summary>
    public static IFisYazici FisYaziciOlustur(YaziciSecenekleri secenekler)
    {
        ArgumentNullException.ThrowIfNull(secenekler);
        var baglanti = BaglantiOlustur(secenekler);
        if (baglanti is null) return new TanimsizFisYazici();
        var sablon = new FisSablonSecenekleri { KagitGenisligi = secenekler.KagitGenisligi, KesimYap = secenekler.KesimYap };
        // EscPos, and any value outside the named ones, fall through to the ESC/POS printer.
        return secenekler.Dil switch
        {
            YaziciDili.Star => new StarFisYazici(baglanti, sablon),
            YaziciDili.Tspl or YaziciDili.Zpl => new EtiketYazici(baglanti, secenekler.Dil, sablon),
            _ => new EscPosFisYazici(baglanti, sablon),
        };
    }

    public static IKlavyeBarkodDinleyici KlavyeBarkodDinleyiciOlustur(BarkodOkuyucuSecenekleri secenekler)
        => new KlavyeBarkodDinleyici(secenekler);

    /// <summary>
    /// Each case also checks its target. A blank name or address gives null, and a network port
    /// must lie in 1–65535, so Port 0 or 65536 gives null even when an address is set. Yok always
    /// gives null.
    /// </summary>
    private static IYaziciBaglantisi? BaglantiOlustur(YaziciSecenekleri s) => s.Tur switch
    {
        YaziciBaglantiTuru.Windows when !string.IsNullOrWhiteSpace(s.YaziciAdi) => new WindowsYaziciBaglantisi(s.YaziciAdi),
        YaziciBaglantiTuru.Ag when !string.IsNullOrWhiteSpace(s.Adres) && s.Port is > 0 and < 65536 => new AgYaziciBaglantisi(s.Adres, s.Port),
        YaziciBaglantiTuru.SeriPort when !string.IsNullOrWhiteSpace(s.SeriPortAdi) => new SeriPortYaziciBaglantisi(s.SeriPortAdi),
        _ => null,
    };
}
