using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.EBelge;

/// <summary>Entegratöre gönderilecek belgenin bilgileri.</summary>
public sealed record EBelgeIstegi(
    Guid SatisId,
    string FisNo,
    EBelgeTuru BelgeTuru,
    Guid Ettn,
    DateTime TarihUtc,
    long GenelToplam,
    long KdvToplam,
    string? MusteriVknTckn);

/// <summary>Entegratörün gönderim sonucu.</summary>
public sealed record EBelgeSonucu(bool Basarili, string? Yanit);
