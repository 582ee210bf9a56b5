namespace VelnoZo.Servisler.Oturum;

/// <summary>
/// Yönetim ekranının personel listesi satırı. Parola/PIN düz metni hiçbir
/// zaman taşınmaz; yalnızca PIN tanımlı olup olmadığı gösterilir.
/// </summary>
public sealed record PersonelKarti(
    Guid PersonelId,
    string KullaniciKodu,
    string AdSoyad,
    Guid RolId,
    string RolAdi,
    bool Aktif,
    DateTime? SonGirisZamani,
    bool PinTanimli,
    long Surum);
