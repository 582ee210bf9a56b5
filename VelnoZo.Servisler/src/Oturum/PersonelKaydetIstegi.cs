namespace VelnoZo.Servisler.Oturum;

/// <summary>
/// JS arayüzünün doldurduğu personel kayıt isteği. <see cref="PersonelId"/>
/// verilirse mevcut kayıt güncellenir. <see cref="Pin"/> yalnızca yeni PIN
/// belirlendiğinde doldurulur; boş kalırsa mevcut PIN korunur.
/// </summary>
public sealed class PersonelKaydetIstegi
{
    /// <summary>Çift gönderim koruması için kliyentin ürettiği benzersiz kimlik.</summary>
    public Guid IstekId { get; init; }

    /// <summary>
    /// When null, a new staff record is created and BeklenenSurum is left empty.
    /// </summary>
    public Guid? PersonelId { get; init; }
    public string AdSoyad { get; init; } = string.Empty;
    public string KullaniciKodu { get; init; } = string.Empty;
    /// <summary>
    /// Defaults to true, so a request that omits this field saves the staff member as active.
    /// </summary>
    public bool Aktif { get; init; } = true;
    /// <summary>
    /// Not nullable, so an unset value arrives as Guid.Empty rather than null.
    /// </summary>
    public Guid RolId { get; init; }
    /// <summary>
    /// Null or empty keeps the stored PIN; only a newly chosen PIN is sent.
    /// </summary>
    public string? Pin { get; init; }

    /// <summary>Eşzamanlı düzenleme kaybını önlemek için istemcinin son gördüğü sürüm. Yeni kayıtta boş bırakılmalı.</summary>
    public long? BeklenenSurum { get; init; }

    /// <summary>İşlemi yapan personel kimliği (denetim kaydı için).</summary>
    public Guid YapanPersonelId { get; init; }

    /// <summary>Çok kasalı kurulumlarda bağlı kasa; tek kasalı kurulumlarda boş kalır.</summary>
    public Guid? KasaId { get; init; }
}
