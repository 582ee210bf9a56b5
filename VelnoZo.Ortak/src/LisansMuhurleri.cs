using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using VelnoZo.Ortak.Sozlesmeler;

namespace VelnoZo.Ortak;

/// <summary>
/// Lisans mühürlerinin üretimi, çözümlemesi ve doğrulaması (portal üretir, kasa doğrular).
/// </summary>
public static class LisansMuhurleri
{
    /// <summary>Her iki tarafın kullandığı JSON biçimi (web varsayılanları).</summary>
    public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    /// <summary>Mühür içeriğini özel anahtarla imzalar.</summary>
    public static LisansMuhuru Imzala(LisansMuhurIcerigi icerik, ECDsa ozelAnahtar)
    {
        // The exact serialized bytes are signed and sent in Base64, so the verifier checks those
        // bytes and never re-serializes them.
        var icerikBaytlari = JsonSerializer.SerializeToUtf8Bytes(icerik, Json);
        var imza = ozelAnahtar.SignData(
            icerikBaytlari, HashAlgorithmName.SHA256, DSASignatureFormat.IeeeP1363FixedFieldConcatenation);

        return new LisansMuhuru(
            Convert.ToBase64String(icerikBaytlari),
            Convert.ToBase64String(imza),
            AnahtarKimligi.Hesapla(ozelAnahtar));
    }

    /// <summary>
    /// Mührün imzasını, cihaz kimliğini ve tarihlerini denetler.
    /// Denetim sırası: bozuk → imza → cihaz → lisans süresi → çevrimdışı pencere.
    /// </summary>
    public static MuhurDogrulamaSonucu Dogrula(LisansMuhuru muhur, string acikAnahtarPem, string hwid, DateTime simdiUtc) =>
        Dogrula(muhur, AnahtarHalkasi.Tek(acikAnahtarPem), hwid, simdiUtc);

    /// <summary>
    /// Mührü anahtar halkasıyla doğrular; imzalayan anahtar `kid` ile seçilir (bkz.
    /// <see cref="AnahtarHalkasi.Dogrula(byte[], byte[], string?, DateTime)"/>).
    /// </summary>
    public static MuhurDogrulamaSonucu Dogrula(LisansMuhuru muhur, AnahtarHalkasi anahtarlar, string hwid, DateTime simdiUtc)
    {
        if (muhur is null)
        {
            return new MuhurDogrulamaSonucu(MuhurSorunu.Bozuk, null);
        }

        LisansMuhurIcerigi? icerik;
        try
        {
            // Invalid Base64 in either field is reported as Bozuk, not as a signature failure.
            var icerikBaytlari = Convert.FromBase64String(muhur.Icerik);
            var imza = Convert.FromBase64String(muhur.Imza);
            if (!anahtarlar.Dogrula(icerikBaytlari, imza, muhur.Kid, simdiUtc))
            {
                return new MuhurDogrulamaSonucu(MuhurSorunu.ImzaGecersiz, null);
            }

            // Deserializing only after the signature passes means unsigned JSON is never parsed.
            icerik = JsonSerializer.Deserialize<LisansMuhurIcerigi>(icerikBaytlari, Json);
        }
        catch (Exception ex) when (ex is FormatException or CryptographicException or JsonException or ArgumentException)
        {
            return new MuhurDogrulamaSonucu(MuhurSorunu.Bozuk, null);
        }

        if (icerik is null)
        {
            return new MuhurDogrulamaSonucu(MuhurSorunu.Bozuk, null);
        }

        // An exact, case-sensitive match is required; the content is still returned so the caller
        // can show which device it was issued to.
        if (!string.Equals(icerik.Hwid, hwid, StringComparison.Ordinal))
        {
            return new MuhurDogrulamaSonucu(MuhurSorunu.BaskaCihaz, icerik);
        }

        // The licence expiry is checked before the offline window, so an expired licence reports
        // expiry even when the window has also closed.
        if (simdiUtc >= icerik.LisansBitisUtc)
        {
            return new MuhurDogrulamaSonucu(MuhurSorunu.SuresiDoldu, icerik);
        }

        if (simdiUtc >= icerik.CevrimdisiSonUtc)
        {
            return new MuhurDogrulamaSonucu(MuhurSorunu.CevrimdisiSureDoldu, icerik);
        }

        return new MuhurDogrulamaSonucu(MuhurSorunu.Yok, icerik);
    }

    /// <summary>Mührü JSON metnine çevirir.</summary>
    public static string Serilestir(LisansMuhuru muhur) => JsonSerializer.Serialize(muhur, Json);

    /// <summary>JSON metninden mührü çözer; boş ya da bozuk metinde <c>null</c> döner.</summary>
    public static LisansMuhuru? Coz(string? metin)
    {
        if (string.IsNullOrWhiteSpace(metin))
        {
            return null;
        }

        try
        {
            return JsonSerializer.Deserialize<LisansMuhuru>(metin, Json);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>
    /// 32 rastgele bayttan URL-güvenli Base64 (dolgusuz) bir cihaz anahtarı üretir.
    /// </summary>
    public static string CihazAnahtariUret() =>
        Convert.ToBase64String(RandomNumberGenerator.GetBytes(32))
            .TrimEnd('=').Replace('+', '-').Replace('/', '_');

    /// <summary>Cihaz anahtarının SHA-256 özeti, küçük harfli hex olarak.</summary>
    public static string CihazAnahtariOzeti(string cihazAnahtari) =>
        Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(cihazAnahtari))).ToLowerInvariant();
}
