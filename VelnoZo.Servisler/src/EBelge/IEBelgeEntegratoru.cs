using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.EBelge;

/// <summary>
/// E-belge gönderimini yapan entegratörlerin ortak arayüzü.
/// </summary>
public interface IEBelgeEntegratoru
{
    string Ad { get; }
    /// <summary>
    /// Implementations report failure through EBelgeSonucu.Basarili rather than by throwing.
    /// </summary>
    Task<EBelgeSonucu> GonderAsync(EBelgeIstegi istek, CancellationToken ct = default);
}
