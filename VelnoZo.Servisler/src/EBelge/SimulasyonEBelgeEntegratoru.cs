namespace VelnoZo.Servisler.EBelge;

/// <summary>
/// Demo/MVP simülasyonu: gönderilen belgeyi kabul edilmiş sayar ve sahte bir yanıt döndürür.
/// </summary>
public sealed class SimulasyonEBelgeEntegratoru : IEBelgeEntegratoru
{
    /// <summary>
    /// Provider name.
    /// </summary>
    public string Ad => "Simülasyon";

    /// <summary>Kuyruk/yeniden deneme altyapısını uçtan uca test etmek için.</summary>
    public bool HataVer { get; set; }

    /// <summary>
    /// Completes synchronously. When HataVer is set it returns failure, to exercise retries;
    /// otherwise it returns success with the response "SIM-{BelgeTuru}-{FisNo}", so the same
    /// receipt always gets the same response.
    /// </summary>
    public Task<EBelgeSonucu> GonderAsync(EBelgeIstegi istek, CancellationToken ct = default) =>
        Task.FromResult(HataVer
            ? new EBelgeSonucu(false, "Simülasyon: entegratöre ulaşılamadı.")
            : new EBelgeSonucu(true, $"SIM-{istek.BelgeTuru}-{istek.FisNo}"));
}
