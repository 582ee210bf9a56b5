/*
 * Declares an awaitable, cancellable save that takes a BolumSiparisi group, a title, a staff name,
 * an optional adisyon id and an optional note.
 */
using VelnoZo.Sunum.Ortak;
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Sunum.MasaSatis
{
    public interface IMutfakEkraniKaydedici
    {
        Task KaydetAsync(BolumSiparisi grup, string baslik, string personelAdi,
                          Guid? adisyonId, string? siparisNotu,
                          CancellationToken ct = default);
    }
}
