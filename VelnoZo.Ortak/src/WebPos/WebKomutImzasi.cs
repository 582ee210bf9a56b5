/*
 * Builds the exact bytes a web command is signed over, then signs or checks them with ECDSA over
 * SHA-256. Icerik joins the fields with '|' and replaces the payload with the hex SHA-256 of its
 * UTF-8 bytes. Imzala and Dogrula both depend on that string, so any change to field order or
 * formatting breaks existing signatures.
 */
using System.Security.Cryptography;
using System.Text;
using VelnoZo.Ortak.Sozlesmeler;

namespace VelnoZo.Ortak.WebPos;

/// <summary>
/// Web → köprü komutunun imzası. İmza ve anahtar kimliği (<c>Kid</c>) alanları imzaya
/// girmez. Sıra:
/// <c>Etiket|isletmeId|Id|Tur|Kullanici|Rol|Yetkiler|KullaniciId|Ticks|SHA256(Veri)</c>.
/// </summary>
#pragma warning disable S3875
public static class WebKomutImzasi
{
    private const string Etiket = "VelnoZo-WebKomutu/1";

    public static byte[] Icerik(Guid isletmeId, WebKomutuDto k)
    {
        // A null Veri is hashed as an empty string, so null and "" sign identically.
        var veri = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(k.Veri ?? string.Empty)));
        return Encoding.UTF8.GetBytes(
            $"{Etiket}|{isletmeId:N}|{k.Id:N}|{k.Tur}|{k.Kullanici}|{k.Rol}|{k.Yetkiler}|{k.KullaniciId?.ToString("N")}|{k.ZamanUtc.Ticks}|{veri}");
    }

    /// <summary>
    /// Imza and Kid are not part of Icerik, so re-signing a command that already carries them
    /// covers the same bytes.
    /// </summary>
    public static WebKomutuDto Imzala(Guid isletmeId, WebKomutuDto komut, ECDsa ozelAnahtar)
        => komut with
        {
            Imza = Convert.ToBase64String(ozelAnahtar.SignData(Icerik(isletmeId, komut), HashAlgorithmName.SHA256, DSASignatureFormat.IeeeP1363FixedFieldConcatenation)),
            Kid = AnahtarKimligi.Hesapla(ozelAnahtar),
        };

    public static bool Dogrula(Guid isletmeId, WebKomutuDto komut, AnahtarHalkasi anahtarlar, DateTime simdiUtc)
    {
        // A missing signature or an empty business id fails at once, and malformed Base64 returns
        // false instead of throwing.
        if (komut?.Imza is not { Length: > 0 } imza || isletmeId == Guid.Empty) return false;
        try { return anahtarlar.Dogrula(Icerik(isletmeId, komut), Convert.FromBase64String(imza), komut.Kid, simdiUtc); }
        catch (FormatException) { return false; }
    }
}
#pragma warning restore S3875
