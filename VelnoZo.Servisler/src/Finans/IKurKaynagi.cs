namespace VelnoZo.Servisler.Finans;

/// <summary>Döviz kuru kaynağı: para birimi kodu → kur (kuruş).</summary>
public interface IKurKaynagi
{
    string Ad { get; }
    Task<IReadOnlyDictionary<string, long>> GetirAsync(CancellationToken ct = default);
}
