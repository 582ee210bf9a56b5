namespace VelnoZo.Servisler.Raporlar;

/// <summary>Tek bir fire kaydı satırı.</summary>
public sealed record FireSatiri(
    DateTime Tarih,
    Guid UrunId,
    string UrunAdi,
    bool OndalikliMi,
    long Miktar,
    long BirimMaliyet,
    long Zarar,
    string? Sebep,
    string PersonelAdi,
    string? Aciklama);

/// <summary>Ürün ya da sebep bazında gruplanmış bir kırılım.</summary>
public sealed record FireKirilimi(string Ad, int Kayit, long Miktar, long Zarar);

/// <summary>
/// Holds the report period, its rows and the two breakdowns. The total is computed from Satirlar on
/// each read, so it stays in step with the rows and is zero when there are none.
/// </summary>
public sealed record FireZararRaporuSonucu(
    DateTime BaslangicUtc,
    DateTime BitisUtc,
    IReadOnlyList<FireSatiri> Satirlar,
    IReadOnlyList<FireKirilimi> UrunBazinda,
    IReadOnlyList<FireKirilimi> SebepBazinda)
{
    /// <summary>Dönemdeki satırların zararlarının toplamı.</summary>
    public long ToplamZarar => Satirlar.Sum(r => r.Zarar);
}
