using System.Linq;
using VelnoZo.Ortak.Denetim;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Yapılanlar ekranının bir satırı — SRP: kaydın sunum görünümü. Tür adı kayıttan türetilir.
/// </summary>
public sealed record YapilanSatiri(YapilanKaydi Kayit)
{
    /// <summary>Kaydın zamanı (okunur biçim).</summary>
    public string ZamanMetni => YonetimBicim.Tarih(Kayit.ZamanUtc);

    /// <summary>Yapan personel; onaylayan varsa o da gösterilir (dört göz).</summary>
    public string PersonelAdi => Kayit.OnaylayanAdi is null
        ? Kayit.PersonelAdi
        : $"{Kayit.PersonelAdi} (onay: {Kayit.OnaylayanAdi})";

    /// <summary>Türün Türkçe adı.</summary>
    public string IslemAdi => Kayit.TurAdi;

    /// <summary>Ana özet (vardiya, kasa, vb.).</summary>
    public string Ozet => Kayit.Ozet;

    /// <summary>İkinci satır ayrıntı; yoksa boş.</summary>
    public string Ayrinti => Kayit.Ayrinti ?? string.Empty;

    /// <summary>Tutar (yoksa «—»).</summary>
    public string TutarMetni => Kayit.Tutar is { } t ? Bicim.Para(t) : "—";

    /// <summary>Kaydın şüpheli olarak işaretlenip işaretlenmediği.</summary>
    public bool SupheliMi => Kayit.SupheliMi;

    /// <summary>Şüpheli işareti ve varsa nedeni; temiz kayıtta boş.</summary>
    public string UyariMetni => Kayit.SupheliMi
        ? "Şüpheli: " + string.Join(" · ", Kayit.Supheler.Select(s => YapilanAdlari.KuralAdi(s.Kural)))
        : string.Empty;

    /// <summary>Şüphe işaretinin açıklaması.</summary>
    public string UyariAyrintisi => Kayit.SupheMetni;

    /// <summary>
    /// Satırın bir gerçek satışına/kaleme bağlı olup olmadığı — satış ayrıntı penceresi yalnız bunlar
    /// için açılır.
    /// </summary>
    public bool AyrintiVar => Kayit.SatisId.HasValue
        || Kayit.AdisyonId.HasValue
        || Kayit.VarlikTuru == "AdisyonKalemi";
}
