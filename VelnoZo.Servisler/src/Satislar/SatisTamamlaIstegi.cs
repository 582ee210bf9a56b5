using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Satislar;

/// <summary>
/// Ödeme ekranının gönderdiği satış kayıt isteği.
/// </summary>
public sealed class SatisTamamlaIstegi
{
    /// <summary>
    /// Used to recognise a request that was already saved; see ZatenKayitliydi on the result.
    /// </summary>
    public Guid IstekId { get; init; }
    public Guid KasaId { get; init; }
    public Guid PersonelId { get; init; }
    public Guid? OnaylayanPersonelId { get; init; }
    public Guid? MusteriId { get; init; }
    /// <summary>
    /// Defaults to empty arrays so a request without lines or payments is never null.
    /// </summary>
    public IReadOnlyList<SepetSatiri> Satirlar { get; init; } = Array.Empty<SepetSatiri>();

    /// <summary>Fiş genelindeki indirim.</summary>
    public long FisIndirimi { get; init; }

    /// <summary>Müşteri puanıyla yapılan indirim.</summary>
    public long PuanKullanimi { get; init; }
    /// <summary>Fişe girilen kupon kodu.</summary>
    public string? KuponKodu { get; init; }
    public long KuponIndirimi { get; init; }
    public Guid? DamgaKartiId { get; init; }
    public long DamgaIndirimi { get; init; }
    public string? Aciklama { get; init; }
    public bool CagriNoUret { get; init; }
    /// <summary>
    /// When not set, the sale counts as a counter sale.
    /// </summary>
    public VelnoZo.Data.Varliklar.SatisKanali Kanal { get; init; } = VelnoZo.Data.Varliklar.SatisKanali.Tezgah;
    public IReadOnlyList<OdemeGirdisi> Odemeler { get; init; } = Array.Empty<OdemeGirdisi>();
}

public sealed class SepetSatiri
{
    public Guid UrunId { get; init; }
    public long Miktar { get; init; }
    public string? OkutulanBarkod { get; init; }
    /// <summary>Elle ya da teraziden gelen fiyat; verilmezse ürünün fiyatı kullanılır.</summary>
    public long? BirimFiyat { get; init; }
    public long SatirIndirimi { get; init; }
    public IReadOnlyList<Guid> OzellikIdleri { get; init; } = Array.Empty<Guid>();
    public Guid? KampanyaId { get; init; }
    public long KampanyaIndirimi { get; init; }
    /// <summary>
    /// Internal members are not settable from outside the assembly, so callers cannot supply these
    /// copies themselves.
    /// </summary>
    internal string? OnayliKampanyaAdi { get; init; }
    internal IReadOnlyList<SecilenOzellik>? OzellikKopyasi { get; init; }
}

/// <summary>
/// Satır seviyesi ödeme.
/// </summary>
public sealed class OdemeGirdisi
{
    public OdemeTuru Tur { get; init; }
    public long Tutar { get; init; }
    /// <summary>Müşteriden alınan nakit; kart satırlarında null.</summary>
    public long? AlinanNakit { get; init; }
    public string? ReferansNo { get; init; }
    public Guid? OzelOdemeTuruId { get; init; }
}

/// <summary>
/// Tamamlanan satışın sonucu. <c>ZatenKayitliydi</c> true ise istek daha önce
/// kaydedilmişti ve mevcut satış döner.
/// </summary>
public sealed record SatisSonucu(
    Guid SatisId,
    string FisNo,
    long GenelToplam,
    long ParaUstu,
    bool ZatenKayitliydi,
    IReadOnlyList<string> Uyarilar)
{
    /// <summary>Üretilen çağrı numarası; üretilmediyse null.</summary>
    public int? CagriNo { get; init; }
}

/// <summary>
/// Kanalın ekran adı ve gösterim sırası.
/// </summary>
public static class KanalAdlari
{
    /// <summary>
    /// Channels without a case fall back to the enum name, so a new value still shows something.
    /// </summary>
    public static string Ad(VelnoZo.Data.Varliklar.SatisKanali kanal) => kanal switch
    {
        VelnoZo.Data.Varliklar.SatisKanali.Tezgah     => "Tezgâh",
        VelnoZo.Data.Varliklar.SatisKanali.Masa       => "Masa",
        VelnoZo.Data.Varliklar.SatisKanali.GelAl      => "Gel-Al",
        VelnoZo.Data.Varliklar.SatisKanali.Paket      => "Paket",
        _                                                => kanal.ToString(),
    };

    /// <summary>Ekranda gösterim sırası; tezgâh (varsayılan) en sonda.</summary>
    public static int Sira(VelnoZo.Data.Varliklar.SatisKanali kanal) => kanal switch
    {
        VelnoZo.Data.Varliklar.SatisKanali.Masa  => 1,
        VelnoZo.Data.Varliklar.SatisKanali.GelAl => 2,
        VelnoZo.Data.Varliklar.SatisKanali.Paket => 3,
        _                                           => 4,
    };
}
