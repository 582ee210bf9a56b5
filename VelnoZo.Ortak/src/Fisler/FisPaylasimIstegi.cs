namespace VelnoZo.Ortak.Fisler;

/// <summary>Bir satışın fişini paylaşma isteği.</summary>
public sealed record FisPaylasimIstegi(Guid SatisId, PaylasilanFisDto Fis);
