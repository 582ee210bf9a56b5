using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Raporlar;

/// <summary>Bir ürünün satış özeti tablosundaki tek bir satırı.</summary>
public sealed record UrunSatisOzetiSatiri(
    Guid UrunId,
    string UrunAdi,
    string KategoriAdi,
    string BirimKisaAd,
    bool OndalikliMi,
    long SatilanMiktar,
    long IadeMiktar,
    long SatisTutari,
    long IadeTutari,
    int FisSayisi,
    DateTime IlkSatis,
    DateTime SonSatis)
{
    /// <summary>Satılan miktar eksi iade miktarı; negatif olabilir.</summary>
    public long NetMiktar => SatilanMiktar - IadeMiktar;

    /// <summary>
    /// Sales amount minus returns amount for the same product row. Like NetMiktar it can be
    /// negative: when returns recorded in the range exceed sales, for example SatisTutari 500 and
    /// IadeTutari 700 give -200. The value is computed on each read from the two stored amounts, so
    /// it always stays consistent with them.
    /// </summary>
    public long NetTutar => SatisTutari - IadeTutari;
}

/// <summary>Bir tarih aralığındaki satışlar + iadeler özeti.</summary>
public sealed record SatisOzetiRaporu(
    DateTime BaslangicUtc,
    DateTime BitisUtc,
    IReadOnlyList<UrunSatisOzetiSatiri> Urunler,
    long SatisTutari,
    long IadeTutari,
    int SatisFisSayisi,
    int IadeFisSayisi,
    DateTime? SonSatis)
{
    /// <summary>Brüt satış - iade = net toplam.</summary>
    public long NetTutar => SatisTutari - IadeTutari;
}

/// <summary>Bir ürünün tarih aralığındaki her satış kalemi.</summary>
public sealed record UrunSatisHareketi(
    Guid SatisId,
    string FisNo,
    DateTime Tarih,
    SatisTuru Tur,
    string? KasaKodu,
    string? PersonelAdi,
    Guid UrunId,
    string UrunAdi,
    string BirimKisaAd,
    bool OndalikliMi,
    long Miktar,
    long BirimFiyat,
    long Tutar);
