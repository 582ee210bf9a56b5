namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Sistem bakım ve kilit durumu.
/// </summary>
public sealed record SistemDurumuDto(bool BakimModu, bool KilitModu, string Mesaj, DateTime? DegisimUtc)
{
    /// <summary>
    /// Sistemin kapalı olup olmadığını belirler.
    /// </summary>
    public bool Kapali => BakimModu || KilitModu;
}
