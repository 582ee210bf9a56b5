/*
 * Converts between hardware option objects and flat string-keyed settings. Taban turns configured
 * hardware into default setting values. Yazici builds printer options from current settings on top
 * of a base. OkuyucuyuUygula writes barcode reader settings into an existing options object. Key
 * names and value spellings ("58", "COM", "true") must match between Taban and the two readers.
 */
using VelnoZo.Donanim;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.WPF.Kurulum;

namespace VelnoZo.WPF.Altyapi;

/// <summary>Donanım seçenekleri ile ayar değerleri arasındaki iki yönlü eşleme (yazıcı ve barkod okuyucu).</summary>
internal static class DonanimAyarEslemesi
{
    /// <summary>
    /// Network and serial printers share the single "Yazici.Adres" key. An empty barcode port
    /// defaults to COM3. Baud rate uses invariant culture, so the text does not depend on the
    /// machine locale.
    /// </summary>
    public static Dictionary<string, string> Taban(DonanimAyarlari d) => new(StringComparer.Ordinal)
    {
        ["Yazici.Tur"] = d.Yazici.Tur.ToString(), ["Yazici.Dil"] = d.Yazici.Dil.ToString(),
        ["Yazici.Ad"] = d.Yazici.YaziciAdi ?? string.Empty,
        ["Yazici.Adres"] = d.Yazici.Tur == YaziciBaglantiTuru.SeriPort ? d.Yazici.SeriPortAdi : d.Yazici.Adres ?? string.Empty,
        ["Yazici.KagitGenisligi"] = d.Yazici.KagitGenisligi == KagitGenisligi.Mm58 ? "58" : "80",
        ["Yazici.OtomatikKesim"] = d.Yazici.KesimYap ? "true" : "false",
        ["Barkod.OkuyucuTuru"] = d.BarkodOkuyucu.Tur == BarkodKaynakTuru.SeriPort ? "COM" : "Klavye",
        ["Barkod.ComPort"] = string.IsNullOrWhiteSpace(d.BarkodOkuyucu.PortAdi) ? "COM3" : d.BarkodOkuyucu.PortAdi,
        ["Barkod.BaudHizi"] = d.BarkodOkuyucu.BaudRate.ToString(System.Globalization.CultureInfo.InvariantCulture),
    };

    /// <summary>
    /// Unparseable type or language falls back to the base values. With Tur "SeriPort" and Adres
    /// "COM5", SeriPortAdi becomes COM5 and Adres keeps the base value. With Tur "Ag", the address
    /// is taken even if empty. Any width other than "58" gives 80 mm.
    /// </summary>
    public static YaziciSecenekleri Yazici(YaziciSecenekleri taban, AyarDegerleri d)
    {
        var tur = Enum.TryParse<YaziciBaglantiTuru>(d.Metin("Yazici.Tur"), out var okunanTur) ? okunanTur : taban.Tur;
        var adres = d.Metin("Yazici.Adres");
        return taban with
        {
            Tur = tur,
            Dil = Enum.TryParse<VelnoZo.Donanim.YaziciDili>(d.Metin("Yazici.Dil"), out var dil) ? dil : taban.Dil,
            YaziciAdi = d.Metin("Yazici.Ad"),
            // Ağ ve seri port hedefleri adres alanından alınır.
            Adres = tur == YaziciBaglantiTuru.Ag ? adres : taban.Adres,
            SeriPortAdi = tur == YaziciBaglantiTuru.SeriPort && adres.Length > 0 ? adres : taban.SeriPortAdi,
            KagitGenisligi = d.Metin("Yazici.KagitGenisligi") == "58" ? KagitGenisligi.Mm58 : KagitGenisligi.Mm80,
            KesimYap = d.Mantik("Yazici.OtomatikKesim"),
        };
    }

    /// <summary>
    /// Mutates the passed object in place. Any reader type other than "COM" selects keyboard
    /// emulation, and the baud number is truncated to int.
    /// </summary>
    public static void OkuyucuyuUygula(BarkodOkuyucuSecenekleri hedef, AyarDegerleri d)
    {
        hedef.Tur = d.Metin("Barkod.OkuyucuTuru") == "COM" ? BarkodKaynakTuru.SeriPort : BarkodKaynakTuru.KlavyeEmulasyonu;
        hedef.PortAdi = d.Metin("Barkod.ComPort");
        hedef.BaudRate = (int)d.Sayi("Barkod.BaudHizi");
    }
}
