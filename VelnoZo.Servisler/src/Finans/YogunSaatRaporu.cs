namespace VelnoZo.Servisler.Finans;

/// <summary>Yoğun Saat heat map hücresi — gün × saat kesişimi.</summary>
public sealed record YogunSaatHucresi(int Gun, int Saat, int FisSayisi, long Ciro);

/// <summary>
/// Yoğun Saat heat map raporu. <see cref="Hucreler"/> gün × saat kırılımları.
/// <see cref="GunToplamlari"/> ve <see cref="SaatToplamlari"/> satır/sütun ek özet
/// değerleri (heat map'in altında / yanında toplam olarak gösterilir).
/// </summary>
public sealed record YogunSaatRaporu(
    IReadOnlyList<YogunSaatHucresi> Hucreler,
    IReadOnlyList<(int Saat, int FisSayisi, long Ciro)> SaatToplamlari,
    IReadOnlyList<(int Gun, int FisSayisi, long Ciro)> GunToplamlari)
{
    /// <summary>En yoğun saat dilimi (0-23). Hiç satış yoksa <c>null</c>.</summary>
    public int? EnYogunSaat => SaatToplamlari
        .Where(s => s.FisSayisi > 0)
        .OrderByDescending(s => s.FisSayisi)
        .ThenByDescending(s => s.Ciro)
        .Select(s => (int?)s.Saat)
        .FirstOrDefault();

    /// <summary>En yoğun gün (en yüksek fiş adetli gün). Hiç satış yoksa
    /// <c>null</c>.</summary>
    public int? EnYogunGun => GunToplamlari
        .Where(g => g.FisSayisi > 0)
        .OrderByDescending(g => g.FisSayisi)
        .ThenByDescending(g => g.Ciro)
        .Select(g => (int?)g.Gun)
        .FirstOrDefault();
}
