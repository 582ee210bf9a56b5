using VelnoZo.Sunum.Ortak;
using VelnoZo.Servisler.Ayarlar;

namespace VelnoZo.Sunum.Oturum;

/// <summary>Açılış ekranı — saf karar. "Seçim" her açılışta Ekran Seçimi,
/// hızlıları doğrudan açar; "SonEkran" son kullanılan ekrana döner (o açılamazsa işletme türüne göre seçilir).</summary>
public static class AcilisEkrani
{
    public const string IsletmeTuru = "Isletme", Secim = "Secim", HizliSatis = "HizliSatis",
        MasaSatis = "MasaSatis", SonEkran = "SonEkran";

    public static readonly string[] Secenekler = [IsletmeTuru, Secim, HizliSatis, MasaSatis, SonEkran];

    public static Ekran Belirle(AyarDegerleri d, Ekran? sonEkran, bool masaVar, bool masaModuluAcik, bool yonetimGorebilir)
    {
        var ac = d.Metin("Acilis.Ekran");
        var hizli = d.Metin("Satis.AcilisModu") == "Kafe" ? Ekran.KafeModu : Ekran.HizliSatis;
        // The SonEkranaDon flag and the SonEkran choice both enable returning to the last screen;
        // quick and cafe screens are always reachable, table and admin screens only when currently
        // allowed.
        if (d.Mantik("Acilis.SonEkranaDon") || ac == SonEkran)
        {
            // Hangi ekrandan kapanırsa açılışta o açılır; masa/yönetim o anda erişilemezse aşağıdaki karara düşülür.
            if (sonEkran is Ekran.HizliSatis or Ekran.KafeModu
                || (sonEkran == Ekran.MasaSatis && masaModuluAcik)
                || (sonEkran == Ekran.YonetimPaneli && yonetimGorebilir))
            {
                return sonEkran.Value;
            }

            if (ac == SonEkran)
            {
                // Only the explicit SonEkran choice is rewritten; with the flag alone, ac keeps
                // its value and is decided below.
                ac = IsletmeTuru; // son ekran kullanılamıyor → işletme moduna düşüş
            }
        }

        // For the default case, when the flag is on but the last screen was unusable, the screen
        // picker opens; otherwise table sales opens only if tables exist and the module is on.
        return ac switch
        {
            Secim => Ekran.EkranSecimi,
            HizliSatis => hizli,
            MasaSatis => masaModuluAcik ? Ekran.MasaSatis : hizli,
            _ => d.Mantik("Acilis.SonEkranaDon")
                ? Ekran.EkranSecimi
                : (masaVar && masaModuluAcik ? Ekran.MasaSatis : hizli),
        };
    }
}
