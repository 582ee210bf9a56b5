namespace VelnoZo.Ortak;

/// <summary>
/// Lisans mührü doğrulamasında bulunan sorun; <see cref="Yok"/> mührün geçerli olduğunu söyler.
/// </summary>
public enum MuhurSorunu
{
    Yok,
    Bozuk,
    ImzaGecersiz,
    BaskaCihaz,
    /// <summary>Lisansın bitiş tarihi geçti.</summary>
    SuresiDoldu,
    /// <summary>Çevrimdışı çalışma penceresi kapandı.</summary>
    CevrimdisiSureDoldu,
}
