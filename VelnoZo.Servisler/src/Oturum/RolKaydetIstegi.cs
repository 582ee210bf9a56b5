using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Oturum;

/// <summary>
/// JS arayüzünün doldurduğu rol kayıt isteği. <see cref="RolId"/> verilirse
/// mevcut kayıt güncellenir, verilmezse yeni kayıt oluşturulur.
/// </summary>
public sealed class RolKaydetIstegi
{
    /// <summary>Çift gönderim koruması için kliyentin ürettiği benzersiz kimlik.</summary>
    public Guid IstekId { get; init; }

    /// <summary>
    /// When null, a new role is created; when set, that role is updated and BeklenenSurum should
    /// carry the last version the client saw.
    /// </summary>
    public Guid? RolId { get; init; }
    public string Ad { get; init; } = string.Empty;
    public string? Aciklama { get; init; }
    public int MaksIndirimOrani { get; init; }
    /// <summary>
    /// Defaults to an empty array, so a request that omits permissions never yields null here.
    /// </summary>
    public IReadOnlyCollection<Yetki> Yetkiler { get; init; } = Array.Empty<Yetki>();

    /// <summary>Eşzamanlı düzenleme kaybını önlemek için istemcinin son gördüğü sürüm. Yeni kayıtta boş bırakılmalı.</summary>
    public long? BeklenenSurum { get; init; }

    /// <summary>İşlemi yapan personel kimliği (denetim kaydı için).</summary>
    public Guid YapanPersonelId { get; init; }

    /// <summary>Çok kasalı kurulumlarda bağlı kasa; tek kasalı kurulumlarda boş kalır.</summary>
    public Guid? KasaId { get; init; }
}
