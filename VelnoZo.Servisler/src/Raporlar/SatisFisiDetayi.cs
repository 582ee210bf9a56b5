using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Raporlar;

/// <summary>Tek fişin ayrıntısı: özet, kalemler ve ödemeler.</summary>
public sealed record SatisFisiDetayi(
    SatisFisiOzeti Ozet, IReadOnlyList<SatisFisiKalemi> Kalemler, IReadOnlyList<SatisFisiOdemesi> Odemeler);

/// <summary>Fişin tek ödemesi; özel ödeme türünde adı da taşır.</summary>
public sealed record SatisFisiOdemesi(OdemeTuru Tur, string? OzelAd, long Tutar, long? AlinanNakit, long? ParaUstu);
