using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Satislar;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.HizliSatis;

/// <summary>Satışın bir bölümünün nasıl ödendiği.</summary>
/// <param name="OzelOdemeTuruId">Parçanın ödendiği özel ödeme türü; yoksa boş kalır.</param>
/// <param name="AlinanNakit">Nakit ödemede müşterinin verdiği para; para üstü bundan hesaplanır.</param>
public sealed record OdemeParcasi(OdemeTuru Tur, long Tutar, string Ad,
    Guid? OzelOdemeTuruId = null, long? AlinanNakit = null)
{
    /// <summary>
    /// The amount is in the smallest currency unit as a long; Bicim.Para formats it for display.
    /// </summary>
    public string TutarMetni => Bicim.Para(Tutar);

    /// <summary>Alınan para ve para üstü; alınan tutar ödenen tutarı aşmıyorsa boş.</summary>
    public string AyrintiMetni => AlinanNakit is { } alinan && alinan > Tutar
        ? $"Alınan {Bicim.Para(alinan)} · para üstü {Bicim.Para(alinan - Tutar)}"
        : string.Empty;

    /// <summary>
    /// Received cash is passed on only for cash payments, and the name becomes the reference number
    /// only for the "Diger" type; other types send null for both.
    /// </summary>
    public OdemeGirdisi Girdi() => new()
    {
        Tur = Tur,
        Tutar = Tutar,
        AlinanNakit = Tur == OdemeTuru.Nakit ? AlinanNakit : null,
        OzelOdemeTuruId = OzelOdemeTuruId,
        ReferansNo = Tur == OdemeTuru.Diger ? Ad : null
    };
}
