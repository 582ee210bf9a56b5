namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Yeni işletme kayıt isteği (v1.21.1). Her işletme kendi işletmesini oluşturur.
/// <see cref="Eposta"/> hesap girişinin ta kendisidir (kullanıcı adı yok);
/// <see cref="Telefon"/> sadece iletişim içindir. Rıza onayları
/// <see cref="SozlesmeKabul"/>, <see cref="AydinlatmaOkundu"/> ve
/// <see cref="TicariIletiIzni"/> alanlarında taşınır.
/// </summary>
public sealed record KayitIstegi(
    string IsletmeAdi,
    string AdSoyad,
    string Eposta,
    string Parola,
    string? Telefon = null,
    bool SozlesmeKabul = false,
    bool AydinlatmaOkundu = false,
    bool TicariIletiIzni = false,
    IsletmeSektoru? Sektor = null);
