using VelnoZo.Data.Ortak;

namespace VelnoZo.Data.Varliklar;

/// <summary>
/// Yazdırma işi: işin kendi içeriği (<see cref="Yuk"/>), hedef yazıcısı,
/// durumu ve deneme geçmişi.
/// </summary>
public class YazdirmaIsi : BaseEntity
{
    public YazdirmaTuru Tur { get; set; }

    /// <summary>Yazdırma ayarlarındaki yazıcı anahtarı. <c>null</c> = varsayılan.</summary>
    public string? Hedef { get; set; }

    /// <summary>
    /// İşin kendi içeriği (JSON).
    /// </summary>
    public string Yuk { get; set; } = string.Empty;

    /// <summary>
    /// Listede okunaksız dökülmesin diye ayrıca tutulan başlık.
    /// </summary>
    public string Baslik { get; set; } = string.Empty;

    public YazdirmaDurumu Durum { get; set; } = YazdirmaDurumu.Bekliyor;

    /// <summary>Şimdiye kadar yapılan deneme (birinci + tekrarlar).</summary>
    public int Deneme { get; set; }

    /// <summary>Son denemede sürücünün söylediği — teşhis için tutulur.</summary>
    public string? SonHata { get; set; }

    /// <summary>En son denendiği an.</summary>
    public DateTime? SonDenemeZamani { get; set; }

    /// <summary>Kağıdın fiilen çıktığı an.</summary>
    public DateTime? BasilmaZamani { get; set; }

    /// <summary>
    /// Otomatik denemeler tükendiğinde yedek yola başvuruldu mu.
    /// </summary>
    public bool YedekKullanildi { get; set; }
}
