using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Raporlar;

/// <summary>
/// Tek bir fişin adisyon düzeyindeki tüm içeriği: kalemleri,
/// ödemeleri ve tutar dökümü.
/// </summary>
public sealed record FisDetayi(
  FisOzeti Ozet,
  string KaynakFisNo,
  long AraToplam,
  long IndirimToplam,
  long KdvToplam,
  IReadOnlyList<FisDetaySatiri> Satirlar,
  IReadOnlyList<FisDetayOdemesi> Odemeler,
  string? Aciklama);
