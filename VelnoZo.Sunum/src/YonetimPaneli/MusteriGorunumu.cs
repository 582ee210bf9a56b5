/*
 * Wraps one customer summary as a list row, turning its balance, credit limit and status into
 * display text and flags recomputed from the summary on every read.
 */
using VelnoZo.Servisler.Cariler;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Müşteri listesindeki bir satırın görünümü.</summary>
public sealed record MusteriGorunumu(MusteriOzeti Ozet)
{
    public Guid MusteriId => Ozet.MusteriId;
    public string Ad => Ozet.Ad;
    public string Telefon => Ozet.Telefon ?? string.Empty;
    public string BakiyeMetni => Bicim.Para(Ozet.Bakiye);
    public string LimitMetni => Ozet.VeresiyeLimiti == 0 ? "Kapalı" : Bicim.Para(Ozet.VeresiyeLimiti);
    public string KalanLimitMetni => Bicim.Para(Ozet.KalanLimit);
    public bool BorcluMu => Ozet.Bakiye > 0;
    /// <summary>
    /// With a zero limit (shown as "Kapalı"), any positive balance counts as exceeded: a balance of
    /// 10 against a limit of 0 gives true.
    /// </summary>
    public bool LimitAsildi => Ozet.Bakiye > Ozet.VeresiyeLimiti;
    public string DurumMetni => Ozet.Aktif ? "Aktif" : "Pasif";
}
