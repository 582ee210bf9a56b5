using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Stok;

/// <summary>
/// Stok istek işleme sırasında verilebilecek iş kuralı hataları.
/// </summary>
public sealed class StokIslemException : Exception
{
    /// <summary>
    /// Hata kodunu ve mesajını taşıyan bir istisna oluşturur.
    /// </summary>
    public StokIslemException(StokHataKodu kod, string mesaj) : base(mesaj)
    {
        // The code lets callers branch on the business rule without parsing the message text.
        Kod = kod;
    }

    /// <summary>
    /// Hatanın iş kuralı kodu.
    /// </summary>
    public StokHataKodu Kod { get; }
}

/// <summary>
/// Stok hareketlerini sayfalı ve filtreli okuma isteğini taşır.
/// </summary>
public sealed class StokHareketSorgusu
{
    /// <summary>
    /// Ürün kartındaki "Bu Ürünün Hareketleri" listesi için bir ürünü filtreler.
    /// </summary>
    public Guid? UrunId { get; init; }

    /// <summary>Belirli bir tarih aralığını filtreler.</summary>
    public DateTime? Baslangic { get; init; }

    /// <summary>Tarih aralığının bitişi.</summary>
    public DateTime? Bitis { get; init; }

    /// <summary>Hareket türünü filtreler.</summary>
    public StokHareketTuru? Tur { get; init; }

    /// <summary>
    /// Filtrelenen hareket geçmişindeki en fazla kayıt sayısı.
    /// </summary>
    public int AzamiKayit { get; init; } = 500;
}

/// <summary>
/// Rapor sayfalarında kısa tablo/PDF satırı olarak gösterilen özet stok hareketi.
/// </summary>
public sealed record StokHareketSatiri(
    Guid HareketId,
    DateTime Tarih,
    Guid UrunId,
    string UrunAdi,
    string BirimKisaAd,
    bool OndalikliMi,
    StokHareketTuru Tur,
    long Miktar,
    long? BirimMaliyet,
    string? PersonelAdi,
    string? Aciklama)
{
    /// <summary>
    /// Hareketin kaynağı olan belgenin türü.
    /// </summary>
    public KaynakBelgeTuru? KaynakBelgeTuru { get; init; }

    /// <summary>
    /// Identifies the source document together with KaynakBelgeTuru; either may be null for
    /// movements with no source document.
    /// </summary>
    public Guid? KaynakBelgeId { get; init; }

    /// <summary>
    /// True only for a goods-receipt source that also carries a document id; a goods-receipt type
    /// with a null id still yields false.
    /// </summary>
    public bool MalKabulMu => KaynakBelgeTuru == VelnoZo.Data.Varliklar.KaynakBelgeTuru.AlisBelgesi && KaynakBelgeId.HasValue;
}

/// <summary>
/// Kritik stok panelinde görünen eksik stok satırı.
/// </summary>
public sealed record KritikStokSatiri(
    Guid UrunId,
    string UrunAdi,
    string BirimKisaAd,
    bool OndalikliMi,
    long MevcutStok,
    long KritikStok)
{
    /// <summary>
    /// Kritik stok eşiğine göre eksik miktarını hesaplar.
    /// </summary>
    public long Eksik => Math.Max(0, KritikStok - MevcutStok);

    /// <summary>
    /// Kritik stok uyarısı hızlı sipariş önerisi hesaplanırken kritik seviyenin altı stok için
    /// son dönemdeki ortalama satış miktarını bildirir.
    /// </summary>
    public long GunlukOrtalamaSatis { get; init; }

    /// <summary>
    /// Önerilen sipariş miktarı.
    /// </summary>
    public long OnerilenSiparis { get; init; }
}

/// <summary>
/// Sayım farkı gibi doğrudan stok düzeltmesi isteğini taşır.
/// </summary>
public sealed class StokDuzeltmeIstegi
{
    /// <summary>
    /// İstek için yazılan benzersiz bir tanımlayıcı.
    /// Böylece tekrar deneme durumunda mükerrer hareket üretilmez.
    /// </summary>
    public Guid IstekId { get; init; }

    /// <summary>
    /// Güncellenecek ve hareket üretilecek ürün.
    /// </summary>
    public Guid UrunId { get; init; }

    /// <summary>
    /// Düzeltmeyi isteyen personel kimliği.
    /// </summary>
    public Guid PersonelId { get; init; }

    /// <summary>
    /// Optional second staff id recorded alongside the requester; when null, no approver is
    /// attached to the request.
    /// </summary>
    public Guid? OnaylayanPersonelId { get; init; }

    /// <summary>
    /// Pozitif artış ya da negatif miktar
    /// </summary>
    public long Miktar { get; init; }

    /// <summary>
    /// Sayım sonucu gibi hedef stok doğrudan verildiğinde kullanılır.
    /// </summary>
    public long? HedefStok { get; init; }

    /// <summary>
    /// İstemcinin nedeni hangi sebeple girdiği bilgisini kaydeder.
    /// </summary>
    public string Sebep { get; init; }

    /// <summary>
    /// Hareket geçmişinde tipini belirtmek için atanır.
    /// </summary>
    public StokHareketTuru Tur { get; init; } = StokHareketTuru.Duzeltme;

    /// <summary>
    /// Defaults to an empty string, so readers can skip null checks, unlike Sebep, which has no
    /// default and stays null unless set.
    /// </summary>
    public string Aciklama { get; init; } = string.Empty;
}

/// <summary>
/// Güncel stok hareketini kullanıcıya gösteren sonuçtur.
/// </summary>
public sealed record StokDuzeltmeSonucu(
    Guid HareketId,
    Guid UrunId,
    long Miktar,
    long YeniStok,
    bool ZatenKayitliydi);

public enum StokHataKodu
{
    GecersizIstek,
    TurGecersiz,
    MiktarGecersiz,
    UrunBulunamadi,
    PersonelGecersiz,
    YetkiYok,
}
