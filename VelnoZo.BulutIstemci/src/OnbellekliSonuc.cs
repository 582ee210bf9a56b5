namespace VelnoZo.BulutIstemci;

/// <summary>Önbellekten veya buluttan gelen bir sonuç.</summary>
public sealed record OnbellekliSonuc<T>(
    T? Veri,

    /// <summary>Veri önbellekten geldiyse true.</summary>
    bool Cevrimdisi,

    /// <summary>Verinin alındığı zaman; önbellekte kayıt yoksa null.</summary>
    DateTime? ZamanUtc);
