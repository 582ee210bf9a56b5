using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Iadeler;

/// <summary>Bir iadenin sonucu. <see cref="ZatenKayitliydi"/> aynı isteğin daha önce kaydedildiğini belirtir.</summary>
public sealed record IadeSonucu(
    Guid IadeId,
    string FisNo,
    Guid KaynakSatisId,
    long IadeToplami,
    IReadOnlyList<IadeOdemeOzeti> Odemeler,
    bool ZatenKayitliydi);

/// <summary>
/// One payment of the return, per type, with its amount.
/// </summary>
public sealed record IadeOdemeOzeti(OdemeTuru Tur, long Tutar);
