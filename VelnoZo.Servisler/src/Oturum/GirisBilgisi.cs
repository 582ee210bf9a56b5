/*
 * Immutable record bundling a user's identity, role, discount limit and permission set;
 * PinDegistirilmeli defaults to false.
 */
namespace VelnoZo.Servisler.Oturum;

public sealed record GirisBilgisi(
    Guid PersonelId,
    string KullaniciKodu,
    string AdSoyad,
    string RolAdi,
    int MaksIndirimOrani,
    IReadOnlySet<VelnoZo.Data.Varliklar.Yetki> Yetkiler,
    bool PinDegistirilmeli = false);
