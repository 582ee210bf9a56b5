/*
 * Immutable record holding a GrupAdi string and two integers, EnAz and EnCok.
 */
namespace VelnoZo.Ortak.Sozlesmeler;

public sealed record OzellikGrubuDto(string GrupAdi, int EnAz, int EnCok);
