namespace VelnoZo.Sunum.Ortak
{
    /// <summary>
    /// Members after Giris are numbered implicitly, so inserting a new screen renumbers every
    /// member after it.
    /// </summary>
    /// The shell's names (AnaMenu, Oturum, OnKasa, Adisyon, KafeMod) stand for the same screens.
    public enum Ekran { Giris = 1, EkranSecimi, HizliSatis, YonetimPaneli, MasaSatis, KafeModu, MutfakEkrani,
        AnaMenu = Giris, Oturum = EkranSecimi, OnKasa = HizliSatis, Adisyon = MasaSatis, KafeMod = KafeModu }
}
