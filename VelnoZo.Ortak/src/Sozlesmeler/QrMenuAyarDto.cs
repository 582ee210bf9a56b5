/*
 * Holds the full QR menu settings for the business panel as an immutable record whose properties
 * can only be set when it is created. A new instance with nothing set is active, shows prices and
 * features, allows calls from the table, uses the "Koyu" background mode and a hex theme color.
 */
using System;
using System.Collections.Generic;

namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// İşletme paneli için tam QR menü ayarları.
/// </summary>
public sealed record QrMenuAyarDto
{
    /// <summary>
    /// Nullable, so a settings object can exist without a business id.
    /// </summary>
    public Guid? IsletmeId { get; init; }
    public bool AktifMi { get; init; } = true;
    public string MenuSlug { get; init; } = string.Empty;
    public string MenuBaslik { get; init; } = string.Empty;
    public string? Slogan { get; init; }
    public string TemaRengi { get; init; } = "#D97706";
    public string ArkaPlanModu { get; init; } = "Koyu";
    public string? LogoUrl { get; init; }
    public string? KapakGorselUrl { get; init; }
    public string? WifiAdi { get; init; }
    public string? WifiSifresi { get; init; }
    public string? InstagramAdresi { get; init; }
    public string? TelefonNumarasi { get; init; }
    public string? AcilisKapanisSaati { get; init; }
    public string? DuyuruBanneri { get; init; }
    public bool FiyatlariGoster { get; init; } = true;
    public bool OzellikleriGoster { get; init; } = true;
    /// <summary>
    /// Unlike the other display flags, this one defaults to false.
    /// </summary>
    public bool StoktaYoksaTukendi { get; init; }
    public bool MasadanCagriAcik { get; init; } = true;
    /// <summary>
    /// Defaults to an empty list, so it is never null unless a caller sets it to null.
    /// </summary>
    public IReadOnlyList<string> KategoriSirasi { get; init; } = [];
    /// <summary>
    /// Has no default, so it stays DateTime.MinValue unless it is set.
    /// </summary>
    public DateTime GuncellemeZamaniUtc { get; init; }
}
