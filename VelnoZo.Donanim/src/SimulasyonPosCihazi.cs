namespace VelnoZo.Donanim;

/// <summary>
/// Geliştirme için POS simülasyonu. Tutar sıfırdan büyük değilse başarısız sonuç döner;
/// aksi halde bekleme süresinden sonra işlemi onaylar.
/// </summary>
public sealed class SimulasyonPosCihazi : IPosCihazi
{
    private TimeSpan? _gecikme;
    private int _sira;

    /// <param name="gecikme">
    /// Onay öncesi bekleme süresi. Null ise 400 ms.
    /// </param>
    public SimulasyonPosCihazi(TimeSpan? gecikme = null) => _gecikme = gecikme;

    public string Ad => "Simülasyon POS";

    public async Task<PosSonucu> OdemeAlAsync(long tutar, CancellationToken ct = default)
    {
        if (tutar <= 0)
            return new PosSonucu(false, null, "Tutar sıfırdan büyük olmalıdır.");

        // Cancellation during the delay throws rather than returning a failed result.
        await Task.Delay(_gecikme ?? TimeSpan.FromMilliseconds(400), ct);
        // The counter is shared across concurrent calls; Interlocked keeps each reference number
        // unique.
        int sira = Interlocked.Increment(ref _sira);
        // D4 pads to four digits, e.g. 7 gives "SIM-142530-0007"; past 9999 it simply grows wider.
        string referans = $"SIM-{DateTime.UtcNow:HHmmss}-{sira:D4}";
        return new PosSonucu(true, referans, "Onaylandı (simülasyon)");
    }
}
