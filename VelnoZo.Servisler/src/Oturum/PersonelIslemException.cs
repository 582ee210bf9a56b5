/*
 * Defines an exception for staff and role operations that carries a PersonelHataKodu beside its
 * message, so a catch can branch on the code instead of the text.
 */
namespace VelnoZo.Servisler.Oturum;

public sealed class PersonelIslemException : Exception
{
    public PersonelIslemException(PersonelHataKodu kod, string mesaj) : base(mesaj)
    {
        Kod = kod;
    }

    public PersonelHataKodu Kod { get; }
}

/// <summary>
/// Members have no explicit values, so reordering or inserting members changes their underlying
/// integers.
/// </summary>
public enum PersonelHataKodu
{
    GecersizIstek,
    PersonelBulunamadi,
    RolBulunamadi,
    RolKullaniliyor,
    RolAdiKullaniliyor,
    KullaniciKoduKullaniliyor,
    PinKuralinaUymuyor,
    KendiniPasifYapamaz,
    SonYoneticiKorumasi,
    YetkiYok,
    EszamanliDegisiklik,
}
