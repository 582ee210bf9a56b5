using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace VelnoZo.Ortak.Platform;

/// <summary>
/// Platformdan gelen siparişin işletme içindeki aşaması. Tutarlar kuruş, miktarlar binde bir birimle tutulur.
/// </summary>
public enum PlatformSiparisAsamasi
{
    /// <summary>Platformda var, işletme henüz hiçbir şey yapmadı.</summary>
    Yeni,
    /// <summary>İşletme kabul etti.</summary>
    Onaylandi,
    /// <summary>İşletme reddetti.</summary>
    Reddedildi,
    /// <summary>
    /// These four form the forward chain ranked 2 to 5 in Sira. Only Kuryede may step back, to
    /// Hazir.
    /// </summary>
    Hazirlaniyor,
    Hazir,
    Kuryede,
    TeslimEdildi,
    /// <summary>Müşteri ya da platform iptal etti.</summary>
    Iptal,
}

/// <summary>
/// Shown to staff through OdemeAdi.
/// </summary>
public enum PlatformOdemeTuru
{
    /// <summary>Sipariş anı karttan çekildi.</summary>
    Online,
    /// <summary>Kurye tutarı nakit aldı.</summary>
    KapidaNakit,
    /// <summary>Kurye POS'tan aldı.</summary>
    KapidaKart,
}

/// <summary>
/// Shown to staff through TeslimatAdi.
/// </summary>
public enum PlatformTeslimatTuru
{
    /// <summary>Platformun kendi kuryesi alır.</summary>
    PlatformKuryesi,
    /// <summary>İşletmenin kendi kuryesi.</summary>
    RestoranKuryesi,
    GelAl,
}

/// <summary>
/// Display names and transition rules for the order stage enum. The rules assume the stage order
/// listed in Sira, not the enum's declaration order.
/// </summary>
public static class PlatformAsamalari
{
    /// <summary>
    /// Undefined numeric enum values fall through to the raw ToString text rather than throwing.
    /// </summary>
    public static string Ad(PlatformSiparisAsamasi a) => a switch
    {
        PlatformSiparisAsamasi.Yeni => "Yeni",
        PlatformSiparisAsamasi.Onaylandi => "Onaylandı",
        PlatformSiparisAsamasi.Reddedildi => "Reddedildi",
        PlatformSiparisAsamasi.Hazirlaniyor => "Hazırlanıyor",
        PlatformSiparisAsamasi.Hazir => "Hazır",
        PlatformSiparisAsamasi.Kuryede => "Kuryede",
        PlatformSiparisAsamasi.TeslimEdildi => "Teslim Edildi",
        PlatformSiparisAsamasi.Iptal => "İptal",
        _ => a.ToString(),
    };

    /// <summary>Reddedilen, iptal edilen ya da teslim edilen sipariş başka adım almaz.</summary>
    public static bool SonMu(PlatformSiparisAsamasi a) =>
        a is PlatformSiparisAsamasi.Reddedildi
            or PlatformSiparisAsamasi.Iptal or PlatformSiparisAsamasi.TeslimEdildi;

    /// <summary>
    /// Platformdan gelen aşama geçişini denetler; aynı değere ya da geriye doğru geçiş izinsizdir.
    /// </summary>
    public static bool GecisIzinli(PlatformSiparisAsamasi eski, PlatformSiparisAsamasi yeni)
    {
        // Terminal stages are rejected before the cancel check, so a rejected, delivered or
        // already cancelled order can never be cancelled again.
        if (eski == yeni || SonMu(eski)) return false;
        // Cancel is accepted from every non-terminal stage, including Yeni.
        if (yeni == PlatformSiparisAsamasi.Iptal) return true;
        // A new order can only be accepted or rejected. It cannot jump straight to preparation or
        // delivery.
        if (eski == PlatformSiparisAsamasi.Yeni)
            return yeni is PlatformSiparisAsamasi.Onaylandi or PlatformSiparisAsamasi.Reddedildi;
        // Once past Yeni, an order cannot return to Yeni or Onaylandi, and rejection is no longer
        // possible, only cancellation.
        if (yeni is PlatformSiparisAsamasi.Yeni or PlatformSiparisAsamasi.Onaylandi or PlatformSiparisAsamasi.Reddedildi)
            return false;
        // Forward jumps may skip steps (Onaylandi 1 to TeslimEdildi 5 is allowed). The one
        // backward move allowed is Kuryede to Hazir.
        return Sira(yeni) > Sira(eski)
            || (eski == PlatformSiparisAsamasi.Kuryede && yeni == PlatformSiparisAsamasi.Hazir);
    }

    /// <summary>
    /// Yeni, Reddedildi and Iptal fall to 0. GecisIzinli settles those cases before comparing, so 0
    /// is never compared against a real step. A new stage added to the enum also gets 0 until it is
    /// listed here.
    /// </summary>
    private static int Sira(PlatformSiparisAsamasi a) => a switch
    {
        PlatformSiparisAsamasi.Onaylandi => 1,
        PlatformSiparisAsamasi.Hazirlaniyor => 2,
        PlatformSiparisAsamasi.Hazir => 3,
        PlatformSiparisAsamasi.Kuryede => 4,
        PlatformSiparisAsamasi.TeslimEdildi => 5,
        _ => 0,
    };

    /// <summary>
    /// Like Ad, an undefined value shows as its ToString text.
    /// </summary>
    public static string OdemeAdi(PlatformOdemeTuru o) => o switch
    {
        PlatformOdemeTuru.Online => "Online ödendi",
        PlatformOdemeTuru.KapidaNakit => "Kapıda nakit",
        PlatformOdemeTuru.KapidaKart => "Kapıda kart",
        _ => o.ToString(),
    };

    /// <summary>
    /// Like Ad, an undefined value shows as its ToString text.
    /// </summary>
    public static string TeslimatAdi(PlatformTeslimatTuru t) => t switch
    {
        PlatformTeslimatTuru.PlatformKuryesi => "Platform kuryesi",
        PlatformTeslimatTuru.RestoranKuryesi => "Restoran kuryesi",
        PlatformTeslimatTuru.GelAl => "Gel-al",
        _ => t.ToString(),
    };
}

/// <summary>
/// <param name="Grup">Seçenek grubu (ör. "Sos", "Malzemeler", "Yanına"): aynı gruptan birden çok gelebilir.</param>
/// <param name="DisId">Platformca verilen seçenek kimliği.</param>
/// </summary>
public sealed record PlatformSecenekDto(string Grup, string Ad, long EkFiyat = 0, string? DisId = null);

/// <summary>
/// <param name="DisUrunId">Platformca verilen ürün kimliği; işletmedeki ürünle eşleme buna göre yapılır.</param>
/// <param name="Miktar">Binde bir birimle tam sayı (1000 = bir birim).</param>
/// <param name="BirimFiyat">Seçeneksiz birim fiyat, <b>kuruş</b>.</param>
/// </summary>
public sealed record PlatformKalemDto(string DisUrunId, string Ad, long Miktar, long BirimFiyat,
    IReadOnlyList<PlatformSecenekDto> Secenekler, string? Not = null)
{
    /// <summary>
    /// Derived from the other fields, so it is not serialised and is recomputed on every read.
    /// </summary>
    [JsonIgnore]
    public long SatirToplami => checked((long)Math.Round(
        (decimal)Miktar * (BirimFiyat + Secenekler.Sum(s => s.EkFiyat)) / 1000m,
        MidpointRounding.AwayFromZero));
}
