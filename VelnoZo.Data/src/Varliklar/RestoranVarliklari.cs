/*
 * Holds table areas, each with its list of tables, and table reservations.
 */
using VelnoZo.Data.Ortak;

namespace VelnoZo.Data.Varliklar;

/// <summary>Masa alanı/lokasyonu (Bahçe, İç Bölüm, Sigara Bölgesi).</summary>
public class MasaAlani : BaseEntity
{
    public string Ad { get; set; } = string.Empty;
    public int SiraNo { get; set; }
    public bool Aktif { get; set; } = true;
    public ICollection<Masa> Masalar { get; set; } = new List<Masa>();
}

/// <summary>Masa rezervasyonu.</summary>
public class Rezervasyon : BaseEntity
{
    /// <summary>
    /// Nullable, so a reservation can be recorded before a table is assigned to it.
    /// </summary>
    public Guid? MasaId { get; set; }
    public Masa? Masa { get; set; }
    public string MusteriAdi { get; set; } = string.Empty;
    public string? Telefon { get; set; }
    public DateTime Zaman { get; set; }
    /// <summary>
    /// A new reservation defaults to two people and the Bekliyor state.
    /// </summary>
    public int KisiSayisi { get; set; } = 2;
    public string? Not { get; set; }
    public RezervasyonDurumu Durum { get; set; } = RezervasyonDurumu.Bekliyor;
}
