namespace VelnoZo.Servisler.Raporlar;

/// <summary>
/// Fişin bir kaleminin satır düzeyi dökümü.
/// </summary>
public sealed record FisDetaySatiri(
  int SiraNo,
  string UrunAdi,
  long Miktar,
  long BirimFiyat,
  long SatirIndirimi,
  long SatirToplami,
  int KdvOrani);
