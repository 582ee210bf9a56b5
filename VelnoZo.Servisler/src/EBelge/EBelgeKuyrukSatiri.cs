using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.EBelge;

/// <summary>
/// E-belge gönderim kuyruğundaki bir satır.
/// </summary>
public sealed record EBelgeKuyrukSatiri(
    Guid Id,
    Guid SatisId,
    string FisNo,
    EBelgeTuru BelgeTuru,
    GibDurumu Durum,
    int Deneme,
    string SonHata,
    DateTime OlusturmaZamani,
    long GenelToplam);
