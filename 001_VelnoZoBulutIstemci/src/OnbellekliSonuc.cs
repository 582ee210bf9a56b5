namespace VelnoZo.BulutIstemci;

/// <summary>Önbellekten veya buluttan gelen bir sonuç.</summary>
public sealed record OnbellekliSonuc<T>(
    T? Veri,

    /// <summary>Veri önbellekten geldiyse true.</summary>
    bool Cevrimdisi,

    /// <summary>Önbellek zamanı; bulut yanıtlarında null.</summary>
    DateTime? ZamanUtc);
