/*
 * Holds SQL condition text that matches rows whose double-quoted Silindi column is false.
 */
namespace VelnoZo.Data.Yapilandirma;

internal static class IndeksFiltreleri
{
    public const string Silinmemis = "NOT \"Silindi\"";
}
