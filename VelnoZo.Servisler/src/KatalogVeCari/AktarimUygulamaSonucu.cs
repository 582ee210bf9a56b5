/*
 * Result record for an import run: added count, updated count and error messages.
 */
namespace VelnoZo.Servisler.KatalogVeCari;

public sealed record AktarimUygulamaSonucu(int Eklenen, int Guncellenen, IReadOnlyList<string> Hatalar);
