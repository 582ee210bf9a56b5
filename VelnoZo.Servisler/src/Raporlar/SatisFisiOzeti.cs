using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Raporlar;

/// <summary>Tek bir satışın fiş/rapor özeti (tarih, toplam, ödeme alt tutarları).</summary>
public sealed record SatisFisiOzeti(
    Guid SatisId, string FisNo, DateTime Tarih, SatisTuru Tur, string KasaKodu,
    string? PersonelAdi, string? GarsonAdi,
    long AraToplam, long IndirimToplam, long GenelToplam,
    long Nakit, long Kart, long Diger, long AlinanNakit, long ParaUstu, int KalemSayisi, long ToplamMiktar)
{
    /// <summary>Fişin E-Belge türü.</summary>
    public EBelgeTuru BelgeTuru { get; init; }

    /// <summary>Fişin GİB durumu. <see cref="BelgeTuru"/> set edilince anlamlıdır.</summary>
    public GibDurumu GibDurumu { get; init; }

    /// <summary>Birden fazla ödeme kullanılıp kullanılmadığı (nakit+kart+diger'den ≥2 sıfırdan büyük).</summary>
    public bool ParcaliMi =>
        new[] { Nakit, Kart, Diger }.Count(t => t > 0) > 1;
}
