using System;
using System.Collections.Generic;
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Stok;

/// <summary>Reçete kalemi: malzeme + tüketilen miktar.</summary>
public sealed record ReceteKalemi(Guid MalzemeUrunId, long Miktar);

/// <summary>Ürünün reçetesi: mod + kalemler. Var yalnız kalem varsa true.</summary>
public sealed record UrunRecetesiTanimi(ReceteStokModu Mod, IReadOnlyList<ReceteKalemi> Kalemler)
{
    /// <summary>
    /// An empty item list counts as no recipe, whatever the mode.
    /// </summary>
    public bool Var { get => Kalemler.Count > 0; }
}

/// <summary>Satış sonrası tek bir stok düşümü: UrunId'nin stoku Miktar kadar düşer.
/// ReceteUrunId, düşümün kaynağı olan reçeteli ürün; yoksa null.</summary>
public sealed record StokDusumu(Guid UrunId, long Miktar, Guid? ReceteUrunId);

/// <summary>Reçete satırı — malzeme adı, birimi ve maliyetiyle.</summary>
public sealed record ReceteSatirDetayi(
    Guid MalzemeUrunId, string MalzemeAdi, string BirimKisaAd,
    bool OndalikliMi, long Miktar, long MalzemeBirimMaliyeti, long Maliyet);

/// <summary>Reçete detayı + ürünün satış fiyatı ve maliyeti.</summary>
public sealed record ReceteDetayi(
    Guid UrunId, ReceteStokModu Mod, IReadOnlyList<ReceteSatirDetayi> Satirlar,
    long SatisFiyati, long Maliyet)
{
    /// <summary>
    /// Kar is negative when cost exceeds the selling price, and MarjYuzde then goes negative too.
    /// </summary>
    public long Kar { get => SatisFiyati - Maliyet; }
    /// <summary>Kar marjı, on binde; satış fiyatı ≤ 0 ise 0.</summary>
    public int MarjYuzde => SatisFiyati <= 0 ? 0
        : (int)System.Math.Round((decimal)Kar * 10000 / SatisFiyati, System.MidpointRounding.AwayFromZero);
}

/// <summary>Reçete kaydetme isteği.</summary>
public sealed class ReceteKaydetIstegi
{
    public Guid UrunId { get; init; }
    public ReceteStokModu Mod { get; init; }
    /// <summary>
    /// Defaults to an empty list, so Kalemler is not null when the initializer omits it.
    /// </summary>
    public IReadOnlyList<ReceteKalemi> Kalemler { get; init; } = System.Array.Empty<ReceteKalemi>();
    public Guid PersonelId { get; init; }
    /// <summary>
    /// Null when no second staff member approved the save.
    /// </summary>
    public Guid? OnaylayanPersonelId { get; init; }
}
