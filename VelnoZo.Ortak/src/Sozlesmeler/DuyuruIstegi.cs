/*
 * Immutable record that carries one request's target id, type, title, message and optional gift
 * values.
 */
namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Omitted gift fields stay null, and GosterimGun is 30 unless given.
/// </summary>
public sealed record DuyuruIstegi(
    Guid? IsletmeId,
    string Tur,
    string Baslik,
    string Mesaj,
    int? HediyeGun = null,
    string? HediyeModul = null,
    int? HediyeModulGun = null,
    int GosterimGun = 30);
