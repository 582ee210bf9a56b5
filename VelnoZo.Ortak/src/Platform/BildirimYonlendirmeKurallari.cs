/*
 * Answers routing questions about which terminal shows a notification, which owns a platform's
 * orders and which may accept them, all from one routing map. Each query treats a missing map or
 * an unlisted terminal as allowed. SahipMi builds on SiparisSahibi, and KabulEdebilirMi builds on
 * SahipMi. Dogrula checks a map before it is saved and returns the first error message, or null
 * when the map passes.
 */
namespace VelnoZo.Ortak.Platform;

/// <summary>
/// Yönlendirme haritası üzerinde dönen sorular.
/// </summary>
public static class BildirimYonlendirmeKurallari
{
    /// <summary>Bu bildirim bu terminalde gösterilsin mi?</summary>
    public static bool GosterilirMi(
        BildirimYonlendirmeDto? m,
        Guid? cihazId,
        string kaynak)
    {
        // With no defined map or no device id, every notification is shown.
        if (m is null || !m.Tanimli || cihazId is null) return true;

        var t = m.Terminaller.FirstOrDefault(x => x.CihazId == cihazId);
        // A terminal absent from the map sees everything; a listed one also sees notifications
        // whose source matches a platform it owns orders for.
        return t is null
            || t.Kaynaklar.Contains(kaynak)
            || t.SiparisSahibiPlatformlar.Any(p => BildirimKaynaklari.Platform(p) == kaynak);
    }

    /// <summary>Bu platformun siparişini alan terminal hangisi.</summary>
    public static Guid? SiparisSahibi(BildirimYonlendirmeDto? m, string platform)
        => m?.Terminaller.FirstOrDefault(t => t.SiparisSahibiPlatformlar.Contains(platform))?.CihazId;

    /// <summary>Bu terminal bu platformun siparişini alacak mı?</summary>
    public static bool SahipMi(BildirimYonlendirmeDto? m, Guid? cihazId, string platform)
    {
        // Taking the first match depends on Dogrula having rejected duplicate owners.
        var sahip = SiparisSahibi(m, platform);
        // When no terminal owns the platform, every terminal counts as owner.
        return sahip is null || sahip == cihazId;
    }

    /// <summary>
    /// Bu terminal bu platformun siparişini kabul edebilir mi? Sipariş sahibi
    /// değilse terminalin kendi kabul ayarına bakılır.
    /// </summary>
    public static bool KabulEdebilirMi(BildirimYonlendirmeDto? m, Guid? cihazId, string platform)
    {
        // Non-owners fall back to their own KabulEdebilir flag, and unlisted terminals may accept.
        if (SahipMi(m, cihazId, platform)) return true;
        var t = cihazId is null
            ? null
            : m?.Terminaller.FirstOrDefault(x => x.CihazId == cihazId);
        return t is null || t.KabulEdebilir;
    }

    /// <summary>Kaydedilmeden önce denetim.</summary>
    public static string? Dogrula(BildirimYonlendirmeDto m, IReadOnlyCollection<Guid> bilinenCihazlar)
    {
        if (m.Terminaller.Count > 50) return "En çok 50 terminal.";
        if (m.Terminaller.Select(t => t.CihazId).Distinct().Count() != m.Terminaller.Count)
            return "Aynı terminal iki kez yazılmış.";

        foreach (var t in m.Terminaller)
        {
            if (!bilinenCihazlar.Contains(t.CihazId))
                return $"'{t.CihazAdi}' bu işletmenin kayıtlı terminali değil.";
            if (t.Kaynaklar.Any(k => !BildirimKaynaklari.Gecerli(k)))
                return "Geçersiz bildirim kaynağı.";
            // A platform code must already equal the form Coz resolves it to.
            if (t.SiparisSahibiPlatformlar.Any(p => PlatformKodlari.Coz(p) != p))
                return "Geçersiz platform.";
        }

        // Bir platform yalnız tek terminale düşer.
        var cift = m.Terminaller
            .SelectMany(t => t.SiparisSahibiPlatformlar.Select(p => (platform: p, terminal: t.CihazAdi)))
            .GroupBy(x => x.platform)
            .FirstOrDefault(g => g.Count() > 1);
        // The error message names every terminal that claimed the platform.
        if (cift is not null)
            return $"{PlatformKatalogu.Ad(cift.Key)} için yalnız bir terminal sipariş sahibi olabilir " +
                   $"({string.Join(", ", cift.Select(x => x.terminal))}).";

        return null;
    }
}
