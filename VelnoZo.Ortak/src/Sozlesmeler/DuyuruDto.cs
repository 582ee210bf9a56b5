namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Kasa hesabının okuduğu duyuru.
/// </summary>
public sealed record DuyuruDto(Guid Id, string Tur, string Baslik, string Mesaj, DateTime OlusturmaUtc);
