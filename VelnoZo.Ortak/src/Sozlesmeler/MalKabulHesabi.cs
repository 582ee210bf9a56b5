using VelnoZo.Ortak.WebPos;

namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Mal kabulün satır hesabı — satır toplamı sepet satır brütüyle aynı kuralla
/// (<c>satir_toplami = miktar * birim_fiyat</c>). KDV yarım yukarı yuvarlanır
/// (<c>(tutar * oran + 5000) / 10_000</c>).
/// </summary>
public static class MalKabulHesabi
{
    /// <summary>Oran ölçeği (10.000 = %100; ör. 2000 → %20).</summary>
    public const int YuzdeYuz = 10_000;

    public static long SatirToplami(long miktar, long birimFiyat) =>
        SepetHesabi.SatirBrutu(miktar, birimFiyat);

    public static long Kdv(long tutar, int oran)
    {
        // Zero or negative amounts or rates yield no VAT.
        if (tutar <= 0 || oran <= 0)
            return 0;
        // Rates at or above 100% cap VAT at the full amount.
        if (oran >= YuzdeYuz)
            return tutar;
        // Int128 keeps tutar*oran from overflowing. Example: 1234 at 2000 → (4936000+10000)/20000
        // = 247 (exact 246.8).
        return (long)(((System.Int128)tutar * oran * 2 + YuzdeYuz) / ((System.Int128)YuzdeYuz * 2));
    }
}
