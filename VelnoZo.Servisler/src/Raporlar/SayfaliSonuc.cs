using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Raporlar;

/// <summary>
/// Sayfalı listeleme sonucu. <paramref name="Kayitlar"/> istenen sayfanın öğeleri,
/// <paramref name="ToplamKayit"/> filtreye uyan tüm kayıtların adedi (sayfa büyüklüğünden
/// bağımsız), <paramref name="Sayfa"/>/<paramref name="SayfaBoyutu"/> isteği yansıtır;
/// <see cref="SayfaSayisi"/> türetilmiş değerdir.
/// </summary>
/// <typeparam name="T">Tek kaydın tipi.</typeparam>
/// <param name="Kayitlar">Bu sayfadaki kayıtlar.</param>
/// <param name="ToplamKayit">Filtreye uyan toplam kayıt sayısı.</param>
/// <param name="Sayfa">Sayfa no.</param>
/// <param name="SayfaBoyutu">Sayfa başına kayıt sayısı.</param>
public sealed record SayfaliSonuc<T>(
    IReadOnlyList<T> Kayitlar,
    int ToplamKayit,
    int Sayfa,
    int SayfaBoyutu)
{
    /// <summary>Toplam sayfa sayısı. Kayıt yoksa 0.</summary>
    public int SayfaSayisi => SayfaBoyutu > 0 ? (ToplamKayit + SayfaBoyutu - 1) / SayfaBoyutu : 0;
}

/// <summary>Fiş arama sonucu tek satırı.</summary>
public sealed record FisOzeti(
    Guid SatisId,
    string FisNo,
    SatisTuru Tur,
    SatisDurumu Durum,
    DateTime Tarih,
    string KasaKodu,
    string Personel,
    string Musteri,
    long GenelToplam);
