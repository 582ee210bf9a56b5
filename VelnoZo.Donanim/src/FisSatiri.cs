namespace VelnoZo.Donanim;

/// <summary>
/// Fiş alt satırı. Tüm para alanları kuruş (long), miktar ondalıklıysa bin ile çarpılmış long.
/// KdvOrani 0/1/10/20 tamsayı yüzde.
/// </summary>
public sealed record FisSatiri
{
    /// <summary>
    /// Money is in kuruş. When OndalikliMi is set, Miktar is scaled by 1000, so 1.5 kg is 1500.
    /// </summary>
    public FisSatiri(string UrunAdi, long Miktar, string BirimKisaAd, bool OndalikliMi,
        long BirimFiyat, long Indirim, long Tutar, int KdvOrani)
    {
        this.UrunAdi = UrunAdi;
        this.Miktar = Miktar;
        this.BirimKisaAd = BirimKisaAd;
        this.OndalikliMi = OndalikliMi;
        this.BirimFiyat = BirimFiyat;
        this.Indirim = Indirim;
        this.Tutar = Tutar;
        this.KdvOrani = KdvOrani;
        // Starts empty rather than null, so callers can enumerate features without a check. Equals
        // still treats null as empty, because an init assignment can set null.
        Ozellikler = Array.Empty<FisOzelligi>();
    }

    public string UrunAdi { get; init; }
    public long Miktar { get; init; }
    public string BirimKisaAd { get; init; }
    public bool OndalikliMi { get; init; }
    public long BirimFiyat { get; init; }
    public long Indirim { get; init; }
    public long Tutar { get; init; }
    public int KdvOrani { get; init; }
    public IReadOnlyList<FisOzelligi> Ozellikler { get; init; }

    // Auto-generated record equality would compare Ozellikler by reference,
    // so two lines with the same features would never be equal. Compare the
    // features element by element instead.
    public bool Equals(FisSatiri? other)
        => other is not null
           && UrunAdi == other.UrunAdi
           && Miktar == other.Miktar
           && BirimKisaAd == other.BirimKisaAd
           && OndalikliMi == other.OndalikliMi
           && BirimFiyat == other.BirimFiyat
           && Indirim == other.Indirim
           && Tutar == other.Tutar
           && KdvOrani == other.KdvOrani
           && (Ozellikler ?? Array.Empty<FisOzelligi>())
                .SequenceEqual(other.Ozellikler ?? Array.Empty<FisOzelligi>());

    /// <summary>
    /// Hashes only some fields plus the feature count, a subset of what Equals compares, so lines
    /// that are equal always hash alike. Lines that differ only in unit, discount or feature
    /// contents will collide.
    /// </summary>
    public override int GetHashCode()
        => HashCode.Combine(UrunAdi, Miktar, BirimFiyat, Tutar, KdvOrani,
            Ozellikler?.Count ?? 0);

    /// <summary>
    /// Leaves out Ozellikler, so deconstructing and rebuilding a line through the constructor drops
    /// its features.
    /// </summary>
    public void Deconstruct(out string UrunAdi, out long Miktar, out string BirimKisaAd,
        out bool OndalikliMi, out long BirimFiyat, out long Indirim, out long Tutar, out int KdvOrani)
    {
        UrunAdi = this.UrunAdi;
        Miktar = this.Miktar;
        BirimKisaAd = this.BirimKisaAd;
        OndalikliMi = this.OndalikliMi;
        BirimFiyat = this.BirimFiyat;
        Indirim = this.Indirim;
        Tutar = this.Tutar;
        KdvOrani = this.KdvOrani;
    }
}
