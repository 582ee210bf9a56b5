namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Tek bir denetim kaydı: kim, ne zaman, hangi varlık üzerinde hangi işlemi yaptı.
/// </summary>
public sealed record DenetimKaydiDto(
    Guid Id,
    DateTime ZamanUtc,
    string Islem,
    string? PersonelAdi,
    string? OnaylayanAdi,
    string? KasaAdi,
    string VarlikTuru,
    Guid? VarlikId,
    string? EskiDeger,
    string? YeniDeger,
    string? Aciklama);
