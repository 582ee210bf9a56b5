/*
 * Immutable value-equality record holding an id, two strings, two flags and an optional second id.
 */
namespace VelnoZo.Servisler.MasaSatis;

public sealed record MutfakHazirSonucu(
    Guid FisId,
    string Baslik,
    string Bolum,
    bool FisTamamlandi,
    bool SiparisHazir,
    Guid? AdisyonId);
