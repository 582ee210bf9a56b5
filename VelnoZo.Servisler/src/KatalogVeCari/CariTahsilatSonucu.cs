using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Cari tahsilat girişi sonucu.
/// Tahsilat işlemi sonunda yeni bakiye raporlanır.
/// </summary>
public sealed record CariTahsilatSonucu(
    Guid HareketId,
    Guid MusteriId,
    OdemeTuru Tur,
    long Tutar,
    long YeniBakiye,
    Guid? VardiyaId,
    bool ZatenKayitliydi);
