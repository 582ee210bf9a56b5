using VelnoZo.BulutIstemci;

namespace VelnoZo.Sunum.Bulut;

/// <summary>Açılışta gösterilen bulut duyurularını bu cihaz için okundu olarak bildirir.</summary>
public sealed class DuyuruDenetcisi(IBulutApi api, LisansKapisi kapi)
{
    /// <summary>Cihaz kimliği yoksa bildirilmez.</summary>
    public async Task OnaylaAsync(Guid duyuruId, CancellationToken ct = default)
    {
        if (await kapi.CihazKimligiAsync(ct) is not { } kimlik) return;
        await api.DuyuruOkunduAsync(duyuruId, kimlik.CihazAnahtari, kimlik.Hwid, ct);
    }
}
