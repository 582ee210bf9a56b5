using System.Threading.Tasks;

namespace VelnoZo.Sunum.MasaSatis;

/// <summary>
/// Masa-satış ekranının açtığı pencereler.
/// </summary>
public interface IMasaSatisDiyaloglari
{
    /// <summary>
    /// Implementations must supply this one; unlike the other two windows it has no default body.
    /// </summary>
    Task OdemePenceresiGosterAsync(MasaOdemeViewModel vm);

    /// <summary>Rezervasyon penceresini gösterir; varsayılan uygulama bir şey yapmaz.</summary>
    Task RezervasyonPenceresiGosterAsync(RezervasyonViewModel vm) => Task.CompletedTask;

    /// <summary>Paket servis penceresini gösterir; varsayılan uygulama bir şey yapmaz.</summary>
    Task PaketServisPenceresiGosterAsync(PaketServisViewModel vm) => Task.CompletedTask;
}
