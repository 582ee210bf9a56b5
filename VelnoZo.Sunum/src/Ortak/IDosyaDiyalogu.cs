/*
 * Async file dialogs: the save call takes a default name, a filter and bytes, and both calls
 * return nullable strings.
 */
namespace VelnoZo.Sunum.Ortak
{
    public interface IDosyaDiyalogu
    {
        Task<string?> KaydetAsync(string varsayilanAd, string filtre, byte[] icerik);
        Task<string?> AcAsync(string filtre);
    }
}
