/*
 * Stores a delivery courier's name and optional phone number; a new courier starts active.
 */
using VelnoZo.Data.Ortak;

namespace VelnoZo.Data.Varliklar;

/// <summary>
/// Paket teslimat kuryesi.
/// </summary>
public class Kurye : BaseEntity
{
    public string Ad { get; set; } = string.Empty;
    public string? Telefon { get; set; }
    public bool Aktif { get; set; } = true;
}
