/*
 * Exception that carries a KimlikHataKodu beside its message, so callers can branch on the code
 * instead of the text.
 */
namespace VelnoZo.Servisler.Oturum;

public sealed class KimlikIslemException : Exception {
    public KimlikHataKodu Kod { get; }
    /// <summary>
    /// The message goes to the base Exception; Kod is set only here.
    /// </summary>
    public KimlikIslemException(KimlikHataKodu kod, string mesaj) : base(mesaj) => Kod = kod;
}

public enum KimlikHataKodu
{
    PersonelBulunamadi,
    Kilitli,
    GecersizKimlik,
    PinKuralinaUymuyor,
    VarsayilanPinKisitli,
    YetkiYok,
}
