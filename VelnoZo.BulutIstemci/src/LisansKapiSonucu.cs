using VelnoZo.Ortak.Sozlesmeler;

namespace VelnoZo.BulutIstemci;

/// <summary>Lisans kapısının sonucu: geçerli mi, gösterilecek mesaj ve mühür içeriği.</summary>
public sealed record LisansKapiSonucu(bool Gecerli, string? Mesaj, LisansMuhurIcerigi? Icerik)
{
    /// <summary>
    /// Opening also carries the seal contents; closing carries only the message.
    /// </summary>
    public static LisansKapiSonucu Acik(LisansMuhurIcerigi icerik) => new(true, null, icerik);

    public static LisansKapiSonucu Kapali(string mesaj) => new(false, mesaj, null);
}
