using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.MasaSatis;

/// <summary>
/// Tek bir ödeme satırının istemci isteği (kısmi ödeme).
/// </summary>
public sealed class AdisyonOdemeIstegi
{
    /// <summary>
    /// İstemci tarafında üretilen ödeme isteği anahtarı; tekrar denemeler aynı kodla gelir.
    /// </summary>
    public Guid IstekId { get; init; }

    /// <summary>
    /// For cash, Tutar excludes change. With Tutar 850 and AlinanNakit 1,000, ParaUstu in the
    /// result is 150.
    /// </summary>
    public Guid AdisyonId { get; init; }

    public Guid KasaId { get; init; }

    public Guid PersonelId { get; init; }
    /// <summary>
    /// AlinanNakit applies only when this type is cash.
    /// </summary>
    public OdemeTuru Tur { get; init; }

    /// <summary>Ödeme tutarı; nakitte para üstü dahil değildir.</summary>
    public long Tutar { get; init; }

    /// <summary>Yalnız nakitte, müşteriden alınan fiilî nakit.</summary>
    public long? AlinanNakit { get; init; }

    /// <summary>
    /// No initializer here, unlike the move request, so this stays null unless the client sets it.
    /// </summary>
    public IReadOnlyList<KalemOdemesi> Kalemler { get; init; }

    public string? Aciklama { get; init; }
}

/// <summary>
/// Ödeme işleminden sonraki güncel adisyon durumu.
/// </summary>
/// <param name="Adisyon">Güncel adisyon.</param>
/// <param name="OdenenTutar">Bu istekte kaydedilen ödeme tutarı.</param>
/// <param name="ParaUstu">Nakitte tutarı aşan kısım.</param>
/// <param name="ZatenKayitliydi">Aynı istek daha önce işlenmişse <c>true</c>.</param>
public sealed record AdisyonOdemeSonucu(
    AdisyonDetayi Adisyon,
    long OdenenTutar,
    long ParaUstu,
    bool ZatenKayitliydi)
{
    /// <summary>Kalan tutar sıfırsa adisyon kapatılabilir.</summary>
    public bool KapanabilirMi => Adisyon.Kalan == 0;
}
