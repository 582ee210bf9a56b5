namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Bir ürüne atanabilir ortak özellik (v1.11.10). Örn. "Yoğurt: Katık (+20 ₺)" —
/// grup adı + özellik adı + ek fiyat üç ayrı serbest metin olarak saklanır (sabit sözlük
/// yok). Sipariş kaleminde seçilen özelliklerin snapshot'ı <c>SiparisKalemi.OzellikSnapshot</c> alanında tutulur.
/// İstemci <c>GrupAdi</c>/<c>Ad</c>/<c>EkFiyat</c>/<c>SiraNo</c> alanlarını gönderir; <c>IsletmeId</c>
/// sunucu tarafından bağlamdan türetilir.
/// </summary>
public sealed record UrunOzellikDto(
    Guid Id,
    string GrupAdi,
    string Ad,
    long EkFiyat,
    int SiraNo,
    bool Aktif)
{
    /// <summary>
    /// v1.12.33 — Bu özellik <c>Porsiyon</c> grubundaysa bu varyantın porsiyon
    /// miktarını tam-sayı katsayı olarak verir. Örn. Yarım Porsiyon = 1, Normal
    /// Porsiyon = 2, Büyük Porsiyon = 3. Porsiyonlu ürünlerde malzeme tüketim
    /// çarpanı bu değere göre uygulanır.
    /// Porsiyon grubu dışında null.
    /// </summary>
    public int? PorsiyonKatsayisi { get; init; }

    /// <summary>
    /// v1.12.33 — Ürünün malzemesiz hazırlanacağını belirtir; böylece hangi
    /// malzemelerin konmayacağı mutfağa bildirilir.
    /// </summary>
    public bool? Malzemesiz { get; init; }
}
