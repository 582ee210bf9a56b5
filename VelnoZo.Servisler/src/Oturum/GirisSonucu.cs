/*
 * Login outcome record holding a GirisDurumu status, an optional user and error, plus optional
 * lockout time and remaining attempts.
 */
namespace VelnoZo.Servisler.Oturum;

public sealed record GirisSonucu(
    GirisDurumu Durum,
    GirisBilgisi? Kullanici,
    string? Hata,
    TimeSpan? KalanKilitSuresi = null,
    int? KalanDeneme = null) {
    /// <summary>
    /// Requires both a Basarili status and a non-null Kullanici.
    /// </summary>
    public bool Basarili => Durum == GirisDurumu.Basarili && Kullanici is not null;
}

public enum GirisDurumu
{
    Basarili,
    KullaniciBulunamadi,
    Kilitli,
    PersonelPasif,
    YetkiYok,
}
