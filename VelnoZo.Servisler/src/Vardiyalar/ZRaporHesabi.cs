using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Vardiyalar;

/// <summary>Z raporundaki KDV oran kırılımının bir satırı.</summary>
/// <param name="Matrah">Oran dilimine ait matrah (KDV hariç).</param>
/// <param name="Kdv">O dilime ait KDV tutarı.</param>
/// <param name="Toplam">Matrah + KDV.</param>
public sealed record ZKdvSatiri(int Oran, long Matrah, long Kdv, long Toplam);

/// <summary>Z raporundaki kasa hareketi türü kırılımının bir satırı.</summary>
public sealed record ZKasaHareketSatiri(KasaHareketTuru Tur, int Adet, long Toplam);

/// <summary>Z raporundaki tahsilat (ödeme türü) kırılımının bir satırı.</summary>
public sealed record ZTahsilatSatiri(OdemeTuru Tur, int Adet, long Toplam);

/// <summary>
/// Z raporunun nakit denetim özeti.
/// </summary>
public sealed record ZNakitOzeti(
    long AcilisNakdi,
    long NakitSatis,
    long NakitIade,
    long KasaGirisleri,
    long KasaCikislari,
    long NakitTahsilat,
    long HesaplananBeklenen,
    long BeklenenNakit,
    bool Tutarli,
    long? SayilanNakit,
    long? Fark);
