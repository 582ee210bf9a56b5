using VelnoZo.Ortak.Platform;
using VelnoZo.Servisler.Satislar;

namespace VelnoZo.Servisler.Platform;

/// <summary>
/// Elle beslenen platform siparişi kaynağı (test). Uzak platform API'si olmadan sipariş akışı bu kaynakla
/// denenebilir: siparişler <i>Kasiyer Ekranı'ndaki</i> butonla elle ya da otomatik testlerden eklenir;
/// çekirdeğin karar ve durum bildirimleri kaydedilir.
/// </summary>
public sealed class ManuelPlatformKaynagi : IPlatformSiparisKaynagi
{
    public const string VarsayilanAd = "Test Platformu";

    private readonly object _kilit = new();
    private readonly List<PlatformSiparisGirdisi> _bekleyen = [];
    private int _sayac;

    public ManuelPlatformKaynagi(string platform = VarsayilanAd)
    {
        Platform = platform;
        Kararlar = [];
        Durumlar = [];
    }

    public string Platform { get; }

    /// <summary>Çekirdeğin karar ve durum bildirimleri — test doğrulamak için kaydeder (gerçek adaptörde burada platforma gidecek).</summary>
    public List<(string DisSiparisNo, bool Kabul, string? Sebep)> Kararlar { get; }
    public List<(string DisSiparisNo, PlatformSiparisAsamasi Asama, string? Sebep)> Durumlar { get; }

    /// <summary>
    /// Kasiyer Ekranı'ndaki test butonunun işi. Çekirdeği <i>elle</i> çalıştırmaya yarar — yoklama zamanlayıcısı ile bekleme yok.
    /// </summary>
    public PlatformSiparisGirdisi TestSiparisiEkle(
        IReadOnlyList<PlatformSiparisKalemi> kalemler,
        string musteri = "Test Müşteri",
        string adres = "Test Mah. 1. Sok. No:1")
    {
        lock (_kilit)
        {
            var siparis = new PlatformSiparisGirdisi(
                DisSiparisNo: $"T-{DateTime.UtcNow:HHmmss}-{++_sayac}",
                MusteriAdi: musteri,
                Adres: adres,
                Not: null,
                Toplam: kalemler.Sum(k => Hesaplama.SatirBrutu(k.Miktar, k.BirimFiyat)),
                kalemler,
                GelisZamani: DateTime.UtcNow);
            _bekleyen.Add(siparis);
            return siparis;
        }
    }

    /// <summary>
    /// Adds the given input as is, with no id or total computed, so callers own uniqueness of
    /// DisSiparisNo.
    /// </summary>
    public void Ekle(PlatformSiparisGirdisi g) { lock (_kilit) _bekleyen.Add(g); }

    public Task<IReadOnlyList<PlatformSiparisGirdisi>> YeniSiparislerAsync(CancellationToken ct = default)
    {
        lock (_kilit)
        {
            // Snapshot then clear under one lock, so each pending order is handed out once; an
            // order added during the call lands in the next poll, never lost or duplicated.
            var sonuc = _bekleyen.ToList();
            _bekleyen.Clear();
            return Task.FromResult<IReadOnlyList<PlatformSiparisGirdisi>>(sonuc);
        }
    }

    public Task KararBildirAsync(string disSiparisNo, bool kabul, string? sebep, CancellationToken ct = default)
    {
        // Lists are plain List, so every write goes through the same lock; tests reading them
        // should do so only after calls finish.
        lock (_kilit) Kararlar.Add((disSiparisNo, kabul, sebep));
        return Task.CompletedTask;
    }

    public Task DurumBildirAsync(string disSiparisNo, PlatformSiparisAsamasi asama, string? sebep, CancellationToken ct = default)
    {
        lock (_kilit) Durumlar.Add((disSiparisNo, asama, sebep));
        return Task.CompletedTask;
    }
}
