using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Denetim;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Denetim;

/// <summary>"Tüm Yapılanlar" sorgusu: tarih aralığı + süzgeç; sonuç en fazla
/// <see cref="TumYapilanlarSorgusu.AzamiKayit"/> kayıtla sınırlıdır.</summary>
public sealed record TumYapilanlarSorgusu(
    DateTime BaslangicUtc,
    DateTime BitisUtc,
    YapilanSuzgeci Suzgec)
{
    /// <summary>Yüzey sınırı: tüm veri tek seferde belleğe gelmez.</summary>
    public int AzamiKayit { get; init; } = 5_000;
}

/// <summary>"Tüm Yapılanlar" sonucu: kayıtlar, toplam ve şüpheli kayıt sayısı,
/// personel listesi ve kayıt sınırına ulaşılıp kesildiğini belirten bayrak.</summary>
public sealed record TumYapilanlarSonucu(
    IReadOnlyList<YapilanKaydi> Kayitlar,
    int ToplamKayit,
    int SupheliKayit,
    IReadOnlyList<string> Personeller,
    bool Kesildi)
{
    /// <summary>Tüm kayıtlar; varsayılan olarak boş.</summary>
    public IReadOnlyList<YapilanKaydi> Tumu { get; init; } = Array.Empty<YapilanKaydi>();
}

/// <summary>Denetim satırının ayrıntısı (fiş ya da adisyon dökümü).</summary>
public sealed record IslemAyrintisi(string Baslik, IReadOnlyList<string> Satirlar);
