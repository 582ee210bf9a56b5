/*
 * Immutable records carry a sales receipt: its header totals, its lines with their option extras,
 * and its payments, with every amount held as a long.
 */
namespace VelnoZo.Ortak.Sozlesmeler;

public sealed record SatisSatiriDto(
    Guid UrunId,
    string UrunAdi,
    long Miktar,
    long BirimFiyat,
    long Indirim,
    long Tutar,
    int KdvOrani,
    long KdvTutari)
{
    /// <summary>
    /// Defaults to an empty list, so a line created without an initializer has no options rather
    /// than null.
    /// </summary>
    public IReadOnlyList<SatirOzellikDto> Ozellikler { get; init; } = [];
}

public sealed record SatirOzellikDto(string GrupAdi, string Ad, long EkFiyat);

public sealed record OdemeDto(string Tur, long Tutar);

public sealed record SatisFisiDto(
    Guid Id,
    string FisNo,
    string KasaKodu,
    FisTuru Tur,
    DateTime TarihUtc,
    string PersonelAdi,
    Guid? MusteriId,
    Guid? IadeKaynakSatisId,
    long AraToplam,
    long IndirimToplam,
    long KdvToplam,
    long GenelToplam,
    IReadOnlyList<SatisSatiriDto> Satirlar,
    IReadOnlyList<OdemeDto> Odemeler)
{
    /// <summary>
    /// Not a constructor parameter, so it stays null unless set in an object initializer.
    /// </summary>
    public int? CagriNo { get; init; }
}
