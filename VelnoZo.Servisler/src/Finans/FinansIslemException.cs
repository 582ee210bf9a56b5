
namespace VelnoZo.Servisler.Finans;

/// <summary>
/// Finans işlemi sırasında fırlatılan istisna.
/// </summary>
public sealed class FinansIslemException(FinansHataKodu kod, string mesaj) : Exception(mesaj)
{
    /// <summary>
    /// Error code given at construction, so callers can branch on the failure kind without parsing
    /// the message.
    /// </summary>
    public FinansHataKodu Kod { get; } = kod;
}

public enum FinansHataKodu
{
    GecersizIstek,
    YetkiYok,
    AdZatenVar,
    KayitBulunamadi,
    KurAlinamadi,
}
