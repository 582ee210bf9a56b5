using VelnoZo.BulutIstemci;
using VelnoZo.Ortak;

namespace VelnoZo.Sunum.Ortak;

/// <summary>Etkin lisans durumundan <see cref="IModulYetkisi"/> üretir.</summary>
public sealed class LisansModulYetkisi : IModulYetkisi
{
    private readonly LisansKapisi _kapi;

    /// <summary>
    /// The license gate is held by reference, so a license change is seen by later AcikMi calls
    /// without rebuilding this object.
    /// </summary>
    public LisansModulYetkisi(LisansKapisi kapi) => _kapi = kapi;

    /// <summary>
    /// The decision is delegated to Moduller.AcikMi with both the enabled and the disabled module
    /// lists from the license gate, read on every call rather than cached.
    /// </summary>
    public bool AcikMi(string modul) => Moduller.AcikMi(modul, _kapi.EtkinModuller, _kapi.KapaliModuller);
}

/// <summary>Ekranı, açılabilmesi için gereken modülün adına çevirir.</summary>
public static class ModulKapisi
{
    /// <summary>Ekran bir modüle bağlıysa o modülün adı; serbest/yönetim ekranlarında null.</summary>
    public static string? EkranModulu(Ekran ekran) => ekran switch
    {
        Ekran.HizliSatis => "BarkodSatis",
        Ekran.MasaSatis => "MasaSatis",
        Ekran.KafeModu => "KafeModu",
        Ekran.MutfakEkrani => "MasaSatis",
        _ => null,
    };

    /// <summary>Paket dışındaki modül için kullanıcıya gösterilecek mesaj.</summary>
    public static string KapaliMesaji(string modul) =>
        $"{Moduller.Ad(modul)} modülü paketinizde yok. Paket yükseltmek ya da deneme (demo) istemek için web panelinden bizimle iletişime geçin.";
}
