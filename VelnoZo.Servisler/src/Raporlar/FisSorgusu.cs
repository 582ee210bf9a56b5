namespace VelnoZo.Servisler.Raporlar;

/// <summary>
/// Fiş araması sorgu parametreleri.
/// </summary>
public sealed class FisSorgusu
{
    /// <summary>Sorgu başlangıç tarihi.</summary>
    public DateTime? Baslangic { get; init; }

    /// <summary>Sorgu bitiş tarihi.</summary>
    public DateTime? Bitis { get; init; }

    /// <summary>Aranan fiş no.</summary>
    public string? FisNo { get; init; }

    /// <summary>Kasa filtresi.</summary>
    public Guid? KasaId { get; init; }

    /// <summary>Sayfa no. Varsayılan 1.</summary>
    public int Sayfa { get; init; } = 1;

    /// <summary>Sayfa başına kayıt sayısı. Varsayılan 50.</summary>
    public int SayfaBoyutu { get; init; } = 50;
}
