namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Istemciye donen aktif kupon ozeti.
/// </summary>
public sealed record KuponOzetDto(
    string Kod,
    int Tur,
    long Deger,
    long AzamiIndirim,
    long AsgariSepet,
    DateTime? GecerlilikBaslangic,
    DateTime? GecerlilikBitis,
    bool MusteriBasinaTek,
    bool Aktif);
