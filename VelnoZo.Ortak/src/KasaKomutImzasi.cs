using System.Security.Cryptography;
using System.Text;
using VelnoZo.Ortak.Sozlesmeler;

namespace VelnoZo.Ortak;

/// <summary>
/// Lisans Sunucusunun yayınladığı kasa sıfırlama komutlarının imzalanması ve kasada açık
/// anahtarla denetlenmesi. İmza işletme kimliğini, komut kimliğini, zamanı ve açıklamayı kapsar.
/// </summary>
public static class KasaKomutImzasi
{
    /// <summary>
    /// The versioned label separates these bytes from any other signed content, so the same key's
    /// signature cannot be reused across formats.
    /// </summary>
    private const string Etiket = "VelnoZo-KasaSifirlama/1";

    /// <summary>İmzalanan baytlar.</summary>
    public static byte[] Icerik(Guid isletmeId, KasaSifirlamaKomutuDto komut)
    {
        // The business id is part of the signed text, so a command signed for one business fails
        // for another. Ticks keep full time precision. Changing field order or format invalidates
        // all existing signatures.
        var metin = $"{Etiket}|{isletmeId:N}|{komut.KomutId:N}|{komut.ZamanUtc.Ticks}|{komut.Aciklama}";
        return Encoding.UTF8.GetBytes(metin);
    }

    public static KasaSifirlamaKomutuDto Imzala(Guid isletmeId, KasaSifirlamaKomutuDto komut, ECDsa ozelAnahtar) =>
        komut with
        {
            Imza = Convert.ToBase64String(
                ozelAnahtar.SignData(Icerik(isletmeId, komut), HashAlgorithmName.SHA256, DSASignatureFormat.IeeeP1363FixedFieldConcatenation)),
            Kid = AnahtarKimligi.Hesapla(ozelAnahtar),
        };

    /// <summary>Tek açık anahtarla, şimdiki zamana göre doğrular.</summary>
    public static bool Dogrula(Guid isletmeId, KasaSifirlamaKomutuDto komut, string acikAnahtarPem) =>
        Dogrula(isletmeId, komut, AnahtarHalkasi.Tek(acikAnahtarPem), DateTime.UtcNow);

    /// <summary>
    /// Komutun imzasını anahtar halkasıyla doğrular; imzasız komut ya da boş işletme kimliği reddedilir.
    /// </summary>
    public static bool Dogrula(Guid isletmeId, KasaSifirlamaKomutuDto komut, AnahtarHalkasi anahtarlar, DateTime simdiUtc)
    {
        var imza = komut?.Imza;
        // An empty business id is rejected before any verification, and a missing signature never
        // reaches the ring.
        if (imza is not { Length: > 0 } || isletmeId == Guid.Empty)
        {
            return false;
        }

        try
        {
            return anahtarlar.Dogrula(Icerik(isletmeId, komut!), Convert.FromBase64String(imza), komut!.Kid, simdiUtc);
        }
        catch (FormatException)
        {
            return false;
        }
    }
}
