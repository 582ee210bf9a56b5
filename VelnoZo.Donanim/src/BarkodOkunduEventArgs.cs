namespace VelnoZo.Donanim;

/// <summary>
/// Barkod okundu olayının taşıyıcısı.
/// Okunan barkodun metnini, kaynağını ve zaman damgasını içerir.
/// </summary>
/// <param name="barkod">Okunan barkod metni (temizlenmiş).</param>
/// <param name="kaynak">Barkodun geldiği donanım kanalı.</param>
/// <param name="zaman">Okumanın yapıldığı an (UTC).</param>
public sealed class BarkodOkunduEventArgs(string barkod, BarkodKaynakTuru kaynak, DateTimeOffset zaman) : EventArgs
{
    /// <summary>Okunan barkod metni (temizlenmiş).</summary>
    public string Barkod { get; } = barkod;

    /// <summary>Barkodun geldiği donanım kanalı.</summary>
    public BarkodKaynakTuru Kaynak { get; } = kaynak;

    /// <summary>Okumanın yapıldığı an (UTC).</summary>
    public DateTimeOffset Zaman { get; } = zaman;
}
