namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// QR menü özelliği.
/// </summary>
public sealed record QrOzellikDto(
    string GrupAdi,
    string Ad,
    long EkFiyat);
