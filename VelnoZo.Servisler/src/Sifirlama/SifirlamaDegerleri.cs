/*
 * Holds the types for a reset operation: the request, the result with per-key deletion counts, the
 * scopes and the error codes, which travel in a dedicated exception.
 */
namespace VelnoZo.Servisler.Sifirlama;

public sealed class SifirlamaIslemException : Exception
{
    /// <summary>
    /// The error code sits beside the message, and an optional inner exception keeps the underlying
    /// cause.
    /// </summary>
    public SifirlamaIslemException(SifirlamaHataKodu kod, string mesaj, Exception? ic = null)
        : base(mesaj, ic)
    {
        Kod = kod;
    }

    public SifirlamaHataKodu Kod { get; }
}

public sealed record SifirlamaIstegi(
    SifirlamaKapsami Kapsam,
    string KullaniciKodu,
    string Pin,
    Guid OturumPersonelId,
    Guid? KasaId = null);

public sealed record SifirlamaSonucu(
    SifirlamaKapsami Kapsam,
    string? YedekYolu,
    IReadOnlyDictionary<string, int> Silinenler)
{
    /// <summary>
    /// Adds up every count, so {"a":3,"b":2} gives 5, and an empty dictionary gives 0.
    /// </summary>
    public int ToplamSilinen => Silinenler.Values.Sum();
}

public enum SifirlamaHataKodu
{
    YoneticiDegil,
    KimlikHatali,
    BaskaKullanici,
    YedekAlinamadi,
    SilmeBasarisiz,
}

public enum SifirlamaKapsami
{
    ParasalIslemler,
    SatisGecmisi,
    StokVeUrun,
}

/// <summary>Sıfırlamadan önce yerel yedek alır; yedeğin yolunu döner.</summary>
public interface IYerelYedekleyici
{
    /// <summary>
    /// The returned path is nullable.
    /// </summary>
    Task<string?> YedekAlAsync(string etiket, CancellationToken ct = default);
}
