namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>Model asistanına bir KDV kategori sorusu gönderirken iletilen girdi.</summary>
/// <param name="UrunAdi">Ürünün adı.</param>
/// <param name="Kategori">Ürünün kategori etiketi.</param>
/// <param name="Barkod">Ham barkod; barkodsuz kayıtlar için <c>null</c>.</param>
/// <param name="Tarih">Oranın sorulduğu gün.</param>
public sealed record KdvSorusuIstegi(string UrunAdi, string Kategori, string? Barkod, DateOnly Tarih);

/// <summary>Bir KDV önerisinin dayandığı kaynak.</summary>
/// <param name="Baslik">Kaynağın başlığı.</param>
/// <param name="Url">Kaynağın bulunduğu sayfa.</param>
public sealed record KdvKaynagiDto(string Baslik, string Url);

/// <summary>Modelin verdiği KDV önerisi.</summary>
/// <param name="OranYuzde">Önerilen KDV oranı (yüzde).</param>
/// <param name="Guven">Modelin önerisine koyduğu güven.</param>
/// <param name="Aciklama">Neden bu oran — insanın okuyacağı açıklama.</param>
/// <param name="Dayanak">Hangi eşya sınıfının, hangi orana bağlandığı.</param>
/// <param name="Kaynaklar">Önerinin dayandığı kaynaklar.</param>
/// <param name="Tarih">Oranın bakıldığı gün.</param>
public sealed record KdvOnerisiDto(int OranYuzde, string Guven, string Aciklama, string Dayanak, IReadOnlyList<KdvKaynagiDto> Kaynaklar, DateOnly Tarih);

/// <summary>Model asistanı uç noktasının yanıtı; iki yükten biri doludur.</summary>
/// <param name="Oneri">Geçen öneri.</param>
/// <param name="Hata">Reddedilen öneri ya da arıza mesajı.</param>
public sealed record KdvAsistaniYaniti(KdvOnerisiDto? Oneri, string? Hata);
