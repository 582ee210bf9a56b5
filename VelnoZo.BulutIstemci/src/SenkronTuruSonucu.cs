namespace VelnoZo.BulutIstemci;

/// <summary>
/// Bir eşitleme turunun sonucu. Calisti false ise tur yapılmadı; nedeni Not'tadır.
/// </summary>
public sealed record SenkronTuruSonucu(
    bool Calisti,
    int GonderilenFis,
    int GonderilenKart,
    int GonderilenHareket,
    int AlinanDegisiklik,
    string? Not);
