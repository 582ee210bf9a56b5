/*
 * Builds a hardware list from settings: a printer entry chosen by "Yazici.Tur", one barcode reader
 * entry, and a scale entry only when "Terazi.Baglanti" is "COM". The instance method reads
 * _ayarlar.Guncel, while the static overload works on any AyarDegerleri.
 */
using VelnoZo.BulutIstemci;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Servisler.Ayarlar;

namespace VelnoZo.Sunum.Bulut;

/// <summary>Ayarlardaki yazıcı, barkod okuyucu ve terazi bilgilerinden donanım listesi çıkarır.</summary>
public sealed class DonanimEnvanteri : IDonanimEnvanteri
{
    private readonly AyarYayini _ayarlar;
    public DonanimEnvanteri(AyarYayini ayarlar) { _ayarlar = ayarlar; }

    public IReadOnlyList<DonanimBilgisiDto> Listele() => Listele(_ayarlar.Guncel);

    public static IReadOnlyList<DonanimBilgisiDto> Listele(AyarDegerleri d)
    {
        var liste = new List<DonanimBilgisiDto>();
        // Matching is exact and case-sensitive, so any other value, including empty, adds no
        // printer entry.
        switch (d.Metin("Yazici.Tur"))
        {
            case "Windows":
                // A blank printer name falls back to the generic label; otherwise the trimmed name
                // is used.
                liste.Add(new DonanimBilgisiDto("Yazici", Bos(d.Metin("Yazici.Ad")) ?? "Windows yazıcısı", "Windows yazıcısı"));
                break;
            case "Ag":
                liste.Add(new DonanimBilgisiDto("Yazici", "Ağ fiş yazıcısı", "Ağ " + d.Metin("Yazici.Adres")));
                break;
            case "SeriPort":
                liste.Add(new DonanimBilgisiDto("Yazici", "Seri port fiş yazıcısı", d.Metin("Yazici.Adres")));
                break;
        }
        // Any reader type other than exactly "COM" counts as a keyboard-emulating reader, so this
        // entry is always added.
        liste.Add(d.Metin("Barkod.OkuyucuTuru") == "COM"
            ? new DonanimBilgisiDto("BarkodOkuyucu", "Seri port barkod okuyucu", d.Metin("Barkod.ComPort") + " · " + d.Metin("Barkod.BaudHizi") + " baud")
            : new DonanimBilgisiDto("BarkodOkuyucu", "USB / klavye barkod okuyucu", "Klavye emülasyonu"));
        if (d.Metin("Terazi.Baglanti") == "COM")
        {
            liste.Add(new DonanimBilgisiDto("Terazi", "Seri port terazi", d.Metin("Terazi.ComPort") + " · " + d.Metin("Terazi.BaudHizi") + " baud"));
        }
        return liste;
    }

    /// <summary>
    /// Turns blank input into null so the ?? fallback can apply.
    /// </summary>
    private static string? Bos(string? s) => string.IsNullOrWhiteSpace(s) ? null : s!.Trim();
}
