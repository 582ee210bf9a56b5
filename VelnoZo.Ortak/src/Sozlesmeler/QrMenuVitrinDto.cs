/*
 * Web-side menu settings as a positional record with non-nullable text fields and no business id,
 * slug or category order.
 */
namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Web tarafındaki QR menü ayarları.
/// </summary>
public sealed record QrMenuVitrinDto(
    string Baslik,
    string Slogan,
    string TemaRengi,
    string ArkaPlanModu,
    string LogoUrl,
    string KapakGorselUrl,
    string WifiAdi,
    string WifiSifresi,
    string InstagramAdresi,
    string TelefonNumarasi,
    string AcilisKapanisSaati,
    string DuyuruBanneri,
    bool FiyatlariGoster,
    bool OzellikleriGoster)
{
    /// <summary>
    /// This sits outside the constructor and defaults to true when a caller does not set it.
    /// </summary>
    public bool MasadanCagriAcik { get; init; } = true;
}
