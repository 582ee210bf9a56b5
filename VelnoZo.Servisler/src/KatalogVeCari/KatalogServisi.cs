namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Katalog işlemlerinde hata koduyla birlikte fırlatılan istisna.
/// </summary>
public sealed class KatalogIslemException : Exception
{
    /// <summary>
    /// The code travels with the exception so callers can branch on it rather than on the message
    /// text.
    /// </summary>
    public KatalogIslemException(KatalogHataKodu kod, string mesaj) : base(mesaj)
    {
        Kod = kod;
    }

    public KatalogHataKodu Kod { get; }
}

/// <summary>
/// Cari işlemlerinde hata koduyla birlikte fırlatılan istisna.
/// </summary>
public sealed class CariIslemException : Exception
{
    /// <summary>
    /// Mirrors the catalog exception, using the customer-account error codes.
    /// </summary>
    public CariIslemException(CariHataKodu kod, string mesaj) : base(mesaj)
    {
        Kod = kod;
    }

    public CariHataKodu Kod { get; }
}
