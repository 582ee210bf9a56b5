using VelnoZo.Data.Ortak;

namespace VelnoZo.Data.Varliklar;

/// <summary>
/// Satış fişi (veya iade fişi). Açık olmayan satış değiştirilemez; yalnızca e-Belge alanları
/// (<see cref="Ettn"/>, <see cref="GibDurumu"/>) yazılabilir (PosDbContext denetler).
/// </summary>
public class Satis : BaseEntity
{
    public string FisNo { get; set; } = string.Empty;
    public DateTime Tarih { get; set; }
    public DateTime? KapanisZamani { get; set; }
    public SatisTuru Tur { get; set; } = SatisTuru.Satis;
    public SatisDurumu Durum { get; set; } = SatisDurumu.Acik;
    public SatisKanali Kanal { get; set; } = SatisKanali.Tezgah;
    public Guid KasaId { get; set; }
    public Kasa Kasa { get; set; } = null!;
    public Guid VardiyaId { get; set; }
    public Vardiya Vardiya { get; set; } = null!;
    public Guid PersonelId { get; set; }
    public Personel Personel { get; set; } = null!;
    public Guid? MusteriId { get; set; }
    public Musteri? Musteri { get; set; }
    public long AraToplam { get; set; }
    public long IndirimToplam { get; set; }
    public long KdvToplam { get; set; }
    public long GenelToplam { get; set; }
    public string? Aciklama { get; set; }
    /// <summary>Gel-al siparişinde müşteriye verilen çağrı numarası.</summary>
    public int? CagriNo { get; set; }

    /// <summary>İade fişinde kaynak satış.</summary>
    public Guid? IadeKaynakSatisId { get; set; }
    public Satis? IadeKaynakSatis { get; set; }
    /// <summary>Aynı satışın kaçıncı iadesi.</summary>
    public int? IadeSirasi { get; set; }

    public EBelgeTuru BelgeTuru { get; set; } = EBelgeTuru.Yok;
    public Guid? Ettn { get; set; }
    public GibDurumu GibDurumu { get; set; } = GibDurumu.Yok;

    public ICollection<SatisSatiri> Satirlar { get; set; } = new List<SatisSatiri>();
    public ICollection<Odeme> Odemeler { get; set; } = new List<Odeme>();
    public ICollection<Satis> Iadeler { get; set; } = new List<Satis>();
}

/// <summary>Satış satırı; ürün adı ve fiyatlar satış anındaki değerleriyle kopyalanır.</summary>
public class SatisSatiri : BaseEntity
{
    public Guid SatisId { get; set; }
    public Satis Satis { get; set; } = null!;
    public int SiraNo { get; set; }
    public Guid UrunId { get; set; }
    public Urun Urun { get; set; } = null!;
    public string UrunAdi { get; set; } = string.Empty;
    public string? OkutulanBarkod { get; set; }
    public long Miktar { get; set; }
    public long BirimFiyat { get; set; }
    /// <summary>Satış anındaki birim maliyet (kâr raporu için).</summary>
    public long BirimMaliyet { get; set; }
    public int KdvOrani { get; set; }
    public long KdvTutari { get; set; }
    public long SatirIndirimi { get; set; }
    public long KampanyaIndirimi { get; set; }
    public string? KampanyaAdi { get; set; }
    public long SatirToplami { get; set; }
    public string? OzelliklerJson { get; set; }

    /// <summary>İade satırında kaynak satış satırı.</summary>
    public Guid? IadeKaynakSatirId { get; set; }
    public SatisSatiri? IadeKaynakSatir { get; set; }
    public ICollection<SatisSatiri> IadeSatirlari { get; set; } = new List<SatisSatiri>();
}

/// <summary>Satışa alınan ödeme.</summary>
public class Odeme : BaseEntity, IDegismezKayit
{
    public Guid SatisId { get; set; }
    public Satis Satis { get; set; } = null!;
    public OdemeTuru Tur { get; set; }
    /// <summary>Tür "özel ödeme türü" ise onun kaydı.</summary>
    public Guid? OzelOdemeTuruId { get; set; }
    public long Tutar { get; set; }
    /// <summary>Nakitte müşteriden alınan para ve verilen para üstü.</summary>
    public long? AlinanNakit { get; set; }
    public long? ParaUstu { get; set; }
    public string? ReferansNo { get; set; }
}

/// <summary>Beklemeye alınmış fiş (sepet JSON olarak).</summary>
public class BekleyenFis : BaseEntity
{
    public Guid KasaId { get; set; }
    public Kasa Kasa { get; set; } = null!;
    public Guid PersonelId { get; set; }
    public Personel Personel { get; set; } = null!;
    public Guid? MusteriId { get; set; }
    public Musteri? Musteri { get; set; }
    public string SepetJson { get; set; } = string.Empty;
    public long ToplamTutar { get; set; }
    public string? Aciklama { get; set; }
}

/// <summary>Kasanın o anki sepetinin taslağı; çökmeden sonra sepet geri yüklenir.</summary>
public class AktifSepetTaslagi : BaseEntity
{
    public Guid KasaId { get; set; }
    public Kasa Kasa { get; set; } = null!;
    public Guid? PersonelId { get; set; }
    public Personel? Personel { get; set; }
    public string SepetJson { get; set; } = string.Empty;
}

/// <summary>e-Belge entegratör kuyruğu: satış başına en fazla bir kayıt.</summary>
public class EBelgeKuyrugu : BaseEntity
{
    public Guid SatisId { get; set; }
    public Satis Satis { get; set; } = null!;
    public EBelgeTuru BelgeTuru { get; set; }
    public GibDurumu Durum { get; set; } = GibDurumu.Bekliyor;
    public int Deneme { get; set; }
    public DateTime? SonDenemeZamani { get; set; }
    public DateTime? GonderimZamani { get; set; }
    public string? Entegrator { get; set; }
    public string? SonHata { get; set; }
    public string? Yanit { get; set; }
}
