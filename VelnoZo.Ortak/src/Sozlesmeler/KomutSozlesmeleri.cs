using System;
using System.Collections.Generic;

namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Web'den POS'a gönderilen imzalı bir komut.
/// </summary>
public sealed record WebKomutuDto(Guid Id, string Tur, string Kullanici, string Rol, DateTime ZamanUtc, string Veri)
{
    /// <summary>Komut sahibi kullanıcı; yoksa null.</summary>
    public Guid? KullaniciId { get; init; }
    /// <summary>WebYetkileri bitmaskı.</summary>
    public int Yetkiler { get; init; }
    /// <summary>Komutun hedeflediği cihaz; yoksa null.</summary>
    public Guid? HedefCihazId { get; init; }
    /// <summary>
    /// Signature carried with the command; Kid names the key it was made with.
    /// </summary>
    public string Imza { get; init; }
    public string Kid { get; init; }
}

/// <summary>
/// Komut yetkileri.
/// </summary>
public static class WebYetkileri
{
    /// <summary>Ödeme alma/iade.</summary>
    public const int Odeme = 0b00001;
    /// <summary>Satır/fiş indirimi.</summary>
    public const int Indirim = 0b00010;
    /// <summary>İkram/sıfır-fiyat satışı ve fiş iptali.</summary>
    public const int IkramIptal = 0b00100;
    /// <summary>Taşıma/düzenleme gibi sepet değiştiren uzaktan işlemler.</summary>
    public const int Tasima = 0b01000;
    /// <summary>Hızlı satış ekranı.</summary>
    public const int HizliSatis = 0b10000;
    /// <summary>
    /// Union of all five single-bit flags, 0b11111 = 31; a new flag must also be added here or
    /// Hepsi will not grant it.
    /// </summary>
    public const int Hepsi = Odeme | Indirim | IkramIptal | Tasima | HizliSatis;

    /// <summary>
    /// True only when every bit of yetki is set in yetkiler, so passing a combined mask such as
    /// Hepsi requires all of its permissions; yetki 0 always yields true.
    /// </summary>
    public static bool Var(int yetkiler, int yetki) => (yetkiler & yetki) == yetki;
}

/// <summary>
/// Web sepetindeki bir satır.
/// </summary>
/// <param name="UrunId">Ürün.</param>
/// <param name="Miktar">Birim cinsinden miktar.</param>
public sealed record WebSepetSatiriDto(Guid UrunId, long Miktar)
{
    public IReadOnlyList<Guid> OzellikIdleri { get; init; } = Array.Empty<Guid>();
    /// <summary>
    /// Amounts here and below are whole kuruş in long, so no fractional currency is representable.
    /// </summary>
    public long SatirIndirimi { get; init; } = 0;                 // kuruş
    public Guid? KampanyaId { get; init; }                         // hangi kampanya seçili?
    /// <summary>
    /// Kuruş amount belonging to the campaign selected in KampanyaId.
    /// </summary>
    public long KampanyaIndirimi { get; init; } = 0;               // o kampanyanın kuruş tutarı
    public string? Barkod { get; init; }
}

/// <summary>
/// Ödeme satırı.
/// </summary>
/// <param name="Tur">"Nakit", "Kart", "Veresiye"</param>
/// <param name="Tutar">Kuruş.</param>
public sealed record WebOdemeDto(string Tur, long Tutar)
{
    /// <summary>Yalnız Nakit: müşterinin verdiği para; null = tam tutar.</summary>
    public long? AlinanNakit { get; init; }
    /// <summary>
    /// Optional reference to a custom payment type, null when none applies.
    /// </summary>
    public Guid? OzelOdemeTuruId { get; init; }
}

/// <summary>
/// Web'den gelen satış komutu: satırlar, ödemeler ve onaylı toplam.
/// </summary>
public sealed record WebSatisKomutuDto(IReadOnlyList<WebSepetSatiriDto> Satirlar, IReadOnlyList<WebOdemeDto> Odemeler, long OnayliToplam)
{
    /// <summary>
    /// Receipt-level discount in kuruş, separate from line, coupon and stamp-card discounts.
    /// </summary>
    public long FisIndirimi { get; init; } = 0;
    public string? KuponKodu { get; init; }
    public long KuponIndirimi { get; init; } = 0;
    public Guid? MusteriId { get; init; }
    public Guid? DamgaKartiId { get; init; }
    public long DamgaIndirimi { get; init; } = 0;
    public string? Aciklama { get; init; }
}
