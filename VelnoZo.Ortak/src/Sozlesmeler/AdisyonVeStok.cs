/*
 * Declares two immutable positional records; nullable members may be null, and value equality
 * compares every field.
 */
namespace VelnoZo.Ortak.Sozlesmeler;

public sealed record AdisyonOdemesiAnlikDto(string Tur, long Tutar, DateTime ZamanUtc, string? PersonelAdi, string? Aciklama);
public sealed record StokDuzeltmeDto(Guid Id, Guid UrunId, long Miktar, long? HedefStok, string? Aciklama, string Kullanici, DateTime ZamanUtc);
