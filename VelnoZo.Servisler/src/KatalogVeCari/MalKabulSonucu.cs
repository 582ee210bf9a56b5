namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Mal kabul kaydının dönüş modeli.
/// </summary>
public sealed record MalKabulSonucu(
    Guid BelgeId,
    int SatirSayisi,
    long AraToplam,
    long KdvToplam,
    long GenelToplam,
    bool ZatenKayitliydi);
