/*
 * Async approval request given a reason and a required Yetki, returning a nullable Guid.
 */
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Sunum.Ortak
{
    public interface IYoneticiOnayiSaglayici
    {
        Task<Guid?> OnayIsteAsync(string neden, Yetki gerekenYetki, CancellationToken ct = default);
    }
}
