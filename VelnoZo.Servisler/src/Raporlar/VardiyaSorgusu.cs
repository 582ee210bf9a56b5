using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Raporlar;

/// <summary>
/// Vardiya geçmişi raporunda listeyi daraltan seçimler. Hepsi
/// isteğe bağlı: verilmeyen ölçüt atlanır, böylece tüm vardiya
/// sicili görülebilir.
/// </summary>
public sealed class VardiyaSorgusu
{
  /// <summary>
  /// Yalnız bu kasaya ait vardiyalar; verilmezse işletmenin hepsi.
  /// </summary>
  public Guid? KasaId { get; init; }

  /// <summary>
  /// Yalnız belirtilen yaşam döngüsü aşamasındaki vardiyalar.
  /// </summary>
  public VardiyaDurumu? Durum { get; init; }

  /// <summary>
  /// Bu tarih aralığında açılmış vardiyalar; sınırsız için NULL.
  /// </summary>
  public DateTime? Baslangic { get; init; }
  /// <summary>
  /// Upper end of the opening-date range started by Baslangic; null leaves that end open. Each
  /// bound may be set alone, so a query can ask only "opened before" or only "opened after".
  /// </summary>
  public DateTime? Bitis { get; init; }

  /// <summary>
  /// Listelenecek en çok kayıt sayısı.
  /// </summary>
  public int AzamiKayit { get; init; } = 200;
}
