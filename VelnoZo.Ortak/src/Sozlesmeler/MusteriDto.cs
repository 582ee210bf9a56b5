namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Restoranın yönettiği bir müşterinin veri sözleşmesi (v1.9.31). Tablet veya web'den
/// yapılan siparişte <c>Telefon</c> eşleşmesiyle isim/adres/veresiye bilgileri dolar; yeni
/// numara ise otomatik oluşturulur. Müşteri bağımsız olarak da tahsilat/veresiye defteri
/// yönetebilsin diye dolgular <b>isteğe bağlı</b>.
/// </summary>
/// <param name="Telefon">Boşluksuz, sadece rakam ya da rakam+&apos;+&apos;.</param>
/// <param name="VknTckn">11 hane TCKN ya da 10 hane VKN; opsiyonel.</param>
/// <param name="VeresiyeLimiti">Bu müşteri için özel veresiye üst sınırı (kuruş). 0 = varsayılan limit.</param>
/// <param name="Bakiye">Veresiyeden kalan borç (kuruş). Tahsilat / manuel ayarlamayla değişir.</param>
public sealed record MusteriDto(
    Guid Id,
    string Ad,
    string? Telefon,
    string? VknTckn,
    string? Adres,
    long VeresiyeLimiti,
    long Bakiye,
    bool Aktif,
    DateTime GuncellemeZamaniUtc);
