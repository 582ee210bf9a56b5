namespace VelnoZo.Ortak.Platform;

/// <summary>Kayitli terminal cihazinin ozeti.</summary>
public sealed record TerminalDto(Guid CihazId, string Ad, string KasaKodu, DateTime SonGorulmeUtc);

/// <summary>Platform webhook cagrisinin yaniti (kabul, olusan siparis, tekrar bayragi, mesaj).</summary>
public sealed record PlatformWebhookYaniti(bool Kabul, Guid? SiparisId, bool Tekrar, string Mesaj);

/// <summary>Platform siparisinin asamasi, asama adi ve sebebi.</summary>
public sealed record PlatformDurumYaniti(string DisSiparisNo, PlatformSiparisAsamasi Asama, string AsamaAdi, string? Sebep, DateTime GuncellemeUtc);
