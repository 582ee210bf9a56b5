using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Raporlar;

/// <summary>
/// Fişin bir ödeme satırı. Para üstü yoksa NULL kalır.
/// </summary>
public sealed record FisDetayOdemesi(
  OdemeTuru Tur,
  long Tutar,
  long? ParaUstu);
