using System.Text.Json;

namespace VelnoZo.Ortak.Platform;

/// <summary>
/// Bir teslimat platformunun sipariş JSON'unu projenin sipariş biçimine çevirir ve durum
/// bildirimlerinin kodunu ve gövdesini verir.
/// </summary>
public interface IPlatformEsleyici
{
    string Platform { get; }
    PlatformSiparisDto Siparis(JsonElement y);
    IReadOnlyList<PlatformSiparisDto> Liste(JsonElement yanit);
    string? DurumKodu(PlatformSiparisAsamasi a);
    Dictionary<string, object?> DurumGovdesi(string no, PlatformSiparisAsamasi a, string? sebep, int hazirlik, DateTime simdi);
}

/// <summary>Webhook imzası doğrulamasının sonucu.</summary>
public enum ImzaSonucu
{
    Gecerli,
    Hatali,
    Bicimsiz,
    ZamanAsimi,
}
