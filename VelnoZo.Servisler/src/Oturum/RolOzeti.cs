/*
 * Immutable role summary with discount cap, permission list, staff count and a long Surum value.
 */
namespace VelnoZo.Servisler.Oturum;

public sealed record RolOzeti(
    Guid RolId,
    string Ad,
    string? Aciklama,
    int MaksIndirimOrani,
    IReadOnlyList<VelnoZo.Data.Varliklar.Yetki> Yetkiler,
    int PersonelSayisi,
    long Surum);
