/*
 * Base class whose Id defaults to a fresh UuidV7 value on construction, so new entities get
 * time-ordered keys.
 */
namespace VelnoZo.Data.Ortak;

/// <summary>Tüm varlıkların ortak taban alanları.</summary>
public abstract class BaseEntity
{
    public Guid Id { get; set; } = UuidV7.Yeni();
    public DateTime OlusturmaZamani { get; set; }
    public DateTime GuncellemeZamani { get; set; }
    public bool Silindi { get; set; }
    public long Surum { get; set; }
}
