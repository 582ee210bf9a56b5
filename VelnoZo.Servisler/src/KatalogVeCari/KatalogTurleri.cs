namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>Okutulan barkodun türü: ürünün kayıtlı barkodu ya da terazi etiketi.</summary>
public enum BarkodTuru
{
    Normal,
    TeraziAgirlik,
    TeraziFiyat
}

/// <summary>Terazi etiketinin taşıdığı değer: ağırlık (gram) ya da tutar (kuruş).</summary>
public enum TeraziBarkodTuru
{
    Agirlik,
    Fiyat
}

/// <summary>Stok seviyesi: yok (≤ 0), kritik (≤ kritik stok), yeterli.</summary>
public enum StokDurumu
{
    Yok,
    Kritik,
    Yeterli
}

/// <summary>Kafe menüsünde ürünlerin sırası.</summary>
public enum KafeSiralama
{
    Alfabetik,
    EnCokSatan,
    OzelSira
}

/// <summary>Favori döşemesinin resmine yapılacak iş; Koru mevcut resmi bırakır.</summary>
public enum DosemeResimIslemi
{
    Koru,
    Ayarla,
    Kaldir
}

/// <summary>Toplu fiyat değişiminin yöntemi: yüzde artır / azalt; Sabitle verilen TL tutarını fiyat yapar.</summary>
public enum TopluFiyatYontemi
{
    Artir,
    Azalt,
    Sabitle
}

/// <summary>Excel / CSV ürün aktarımının tek satırı (dışa ve içe aktarım).</summary>
public sealed record UrunAktarimSatiri(
    Guid? Id, string Ad, string? Barkod, string? Sku, string? Kategori, string? Marka,
    string Birim, int KdvYuzdeYuz, long SatisFiyati, long AlisFiyati, long Stok, long KritikStok,
    bool Aktif);
