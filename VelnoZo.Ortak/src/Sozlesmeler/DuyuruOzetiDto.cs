namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Kurucunun gönderdiği duyurunun tarihçe satırı.
/// </summary>
public sealed record DuyuruOzetiDto(Guid Id, string Hedef, string Tur, string Baslik, string Mesaj, DateTime OlusturmaUtc, DateTime BitisUtc, int OkuyanKasa);
