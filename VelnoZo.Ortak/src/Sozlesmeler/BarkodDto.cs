/*
 * Record holding one barcode string with a long Carpan and an optional long OzelFiyat.
 */
namespace VelnoZo.Ortak.Sozlesmeler;

public sealed record BarkodDto(string Barkod, long Carpan, long? OzelFiyat);
