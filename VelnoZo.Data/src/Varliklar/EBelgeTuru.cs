namespace VelnoZo.Data.Varliklar;

/// <summary>
/// E-belge türü. <c>Yok</c>: e-belge kesilmez.
/// </summary>
public enum EBelgeTuru
{
    /// <summary>
    /// Yok is zero, so a default or unset value means no e-document is issued.
    /// </summary>
    Yok = 0,
    EArsiv = 1,
    EAdisyon = 2,
    Okc = 3
}
