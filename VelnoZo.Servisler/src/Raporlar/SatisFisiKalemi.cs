namespace VelnoZo.Servisler.Raporlar;

/// <summary>
/// Bir fişin tek satırı; tutarlar tam sayı (kayan nokta yok).
/// </summary>
public sealed record SatisFisiKalemi(
    int SiraNo, Guid UrunId, string UrunAdi, string? BirimKisaAd, bool OndalikliMi,
    long Miktar, long BirimFiyat, long Indirim, long Tutar, long GuncelStok,
    IReadOnlyList<string> Ozellikler);
