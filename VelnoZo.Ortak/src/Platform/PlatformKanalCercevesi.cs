/*
 * Immutable records carry a platform order between cash registers over a channel: the flow
 * payload, accept and status requests, accept and record replies, and a register's platform
 * settings. The flow and reply records are keyed by order Guid.
 */
using System;
using System.Collections.Generic;

namespace VelnoZo.Ortak.Platform;

/// <summary>
/// Bir platform siparişinin kasalar arasındaki akışını taşıyan kanal iş yükü.
/// </summary>
public sealed record PlatformAkisDto(Guid SiparisId)
{
    /// <summary>
    /// Every field besides SiparisId is nullable with init-only setters, so one payload can carry
    /// just the parts a given step sets.
    /// </summary>
    public PlatformSiparisDto? Siparis { get; init; }
    public PlatformSiparisAsamasi? Asama { get; init; }
    public Guid? KabulEdenCihazId { get; init; }
    public string? KabulEdenKasa { get; init; }
    public string? Sebep { get; init; }
    public BildirimYonlendirmeDto? Yonlendirme { get; init; }
    public PlatformBaglantiDto? Baglanti { get; init; }
}

public sealed record PlatformKabulIstegi(Guid SiparisId, string KasaAdi);

/// <summary>
/// Kazandi reports whether the requesting register won the accept, alongside the accepting
/// register's name and the resulting stage.
/// </summary>
public sealed record PlatformKabulYaniti(
    bool Kazandi,
    string? KabulEdenKasa,
    PlatformSiparisAsamasi Asama,
    string? Mesaj);

public sealed record PlatformDurumIstegi(Guid SiparisId, PlatformSiparisAsamasi Asama, string? Sebep);

public sealed record PlatformSiparisKaydiIstegi(PlatformSiparisDto Siparis);

public sealed record PlatformSiparisKaydiYaniti(Guid SiparisId, bool Yeni);

/// <summary>
/// Bir kasanın platform bağlantıları, yönlendirme ayarı ve terminalleri.
/// </summary>
public sealed record PlatformKasaAyarlariDto(
    Guid KendiCihazId,
    IReadOnlyList<PlatformBaglantiDto> Baglantilar,
    BildirimYonlendirmeDto? Yonlendirme,
    IReadOnlyList<TerminalDto> Terminaller);
